namespace TrainStoreFrontEnd
{
    partial class TSFE2
    {
        private void InitializeComponent()
        {
            this.folderLabel = new System.Windows.Forms.Label();
            this.firstNameLabel = new System.Windows.Forms.Label();
            this.firstNameBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // folderLabel
            //
            this.folderLabel.Location = new System.Drawing.Point(12, 12);
            this.folderLabel.Name = "folderLabel";
            this.folderLabel.Size = new System.Drawing.Size(456, 110);
            //
            // firstNameLabel
            //
            this.firstNameLabel.AutoSize = true;
            this.firstNameLabel.Location = new System.Drawing.Point(12, 137);
            this.firstNameLabel.Name = "firstNameLabel";
            this.firstNameLabel.Text = "First profile name:";
            //
            // firstNameBox
            //
            this.firstNameBox.Location = new System.Drawing.Point(130, 134);
            this.firstNameBox.Name = "firstNameBox";
            this.firstNameBox.Size = new System.Drawing.Size(200, 20);
            //
            // okButton
            //
            this.okButton.Location = new System.Drawing.Point(378, 170);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // TSFE2
            //
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(480, 208);
            this.Controls.Add(this.folderLabel);
            this.Controls.Add(this.firstNameLabel);
            this.Controls.Add(this.firstNameBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TSFE2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label folderLabel;
        private System.Windows.Forms.Label firstNameLabel;
        private System.Windows.Forms.TextBox firstNameBox;
        private System.Windows.Forms.Button okButton;
    }
}
