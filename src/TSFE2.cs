using System;
using System.Windows.Forms;
using System.IO;

namespace TrainStoreFrontEnd
{
    public partial class TSFE2 : Form
    {
        public static int dataError = 0;                    // Faults met while setting up the data folder
        public static bool notClosed = false;               // True once set up through OK, false if closed with the window's X

        public TSFE2()
        {
            InitializeComponent();
            Text = TSFE1.progID;
            folderLabel.Text = "First run - the profile data folder will be made at:\n" + Program.regDataPath
                + "\n\nwith its registry export folder at:\n" + Program.regExportPath;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string firstName = firstNameBox.Text.Trim();
            if (firstName == "")
            {
                MessageBox.Show("Enter a name for the first profile.", TSFE1.progID);
                return;
            }
            try
            {
                Directory.CreateDirectory(Program.regExportPath);   // Makes regDataPath too, as it holds the export folder
                TSFE1.writeNewProfile(firstName);                   // First profile holds the current Train Store settings
                notClosed = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to set up the data folder - " + ex.Message, TSFE1.progID);
                dataError++;
            }
            Close();
        }
    }
}
