namespace TrainStoreFrontEnd
{
    partial class TSFE1
    {
        private void InitializeComponent()
        {
            this.profListBox = new System.Windows.Forms.ListBox();
            this.newNameLabel = new System.Windows.Forms.Label();
            this.newNameBox = new System.Windows.Forms.TextBox();
            this.runButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.quitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // profListBox
            //
            this.profListBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.profListBox.Location = new System.Drawing.Point(12, 12);
            this.profListBox.Name = "profListBox";
            this.profListBox.Size = new System.Drawing.Size(456, 160);
            //
            // newNameLabel
            //
            this.newNameLabel.AutoSize = true;
            this.newNameLabel.Location = new System.Drawing.Point(12, 187);
            this.newNameLabel.Name = "newNameLabel";
            this.newNameLabel.Text = "New profile name:";
            //
            // newNameBox
            //
            this.newNameBox.Location = new System.Drawing.Point(130, 184);
            this.newNameBox.Name = "newNameBox";
            this.newNameBox.Size = new System.Drawing.Size(200, 20);
            //
            // runButton
            //
            this.runButton.Location = new System.Drawing.Point(12, 220);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(90, 26);
            this.runButton.Text = "Run";
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            //
            // addButton
            //
            this.addButton.Location = new System.Drawing.Point(108, 220);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(90, 26);
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            //
            // removeButton
            //
            this.removeButton.Location = new System.Drawing.Point(204, 220);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(90, 26);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            //
            // quitButton
            //
            this.quitButton.Location = new System.Drawing.Point(378, 220);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(90, 26);
            this.quitButton.Text = "Quit";
            this.quitButton.Click += new System.EventHandler(this.quitButton_Click);
            //
            // TSFE1
            //
            this.ClientSize = new System.Drawing.Size(480, 258);
            this.Controls.Add(this.profListBox);
            this.Controls.Add(this.newNameLabel);
            this.Controls.Add(this.newNameBox);
            this.Controls.Add(this.runButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.quitButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TSFE1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox profListBox;
        private System.Windows.Forms.Label newNameLabel;
        private System.Windows.Forms.TextBox newNameBox;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button quitButton;
    }
}
