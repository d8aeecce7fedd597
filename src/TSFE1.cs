using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace TrainStoreFrontEnd
{
    public partial class TSFE1 : Form
    {
        // Define the profile lists and the flags that Program reads after the form closes

        public const string progID = "Train Store Front End";                 // Program title, used in every window and message box header

        public static List<string> profileName = new List<string>() { };     // Profile names, from line 1 of each profile file
        public static List<string> profilePath = new List<string>() { };     // Profile file paths, from line 1 of each profile file
        public static List<string> profileUnstored = new List<string>() { }; // "Everything Unstored" value of each profile
        public static List<string> profileStorage = new List<string>() { };  // "Store Path" value of each profile
        public static List<string> profList = new List<string>() { };        // Rows of the profile list, built by Program
        public static List<string> tsRegName = new List<string>() { };       // Train Store registry value names, as last read
        public static List<string> tsRegValue = new List<string>() { };      // Train Store registry values, as last read

        public static string addFlag = "";                  // "A" when a profile was added
        public static string remFlag = "";                  // "R" when a profile was removed, "Q" when Quit was clicked
        public static string runFlag = "";                  // Name of the profile to run, "" for none
        public static bool exitFlag = true;                 // True unless a button other than Quit closed the form
        public static bool revFlag = false;                 // Review rather than run - for future expansion

        public TSFE1()
        {
            InitializeComponent();
            Text = progID;
            profListBox.Items.AddRange(profList.ToArray());

            addFlag = "";                                   // Each showing starts with no action taken,
            remFlag = "";                                   // so closing with the window's X quits
            runFlag = "";
            exitFlag = true;
            revFlag = false;
        }

        public static void readTSRegistry()
        {
            // Read the current Train Store settings, as postRunUpdate does, and keep a recovery copy of them

            tsRegName.Clear();
            tsRegValue.Clear();

            RegistryKey existReg = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\R.T. Carden\Train Store");
            if (existReg == null) existReg = Registry.LocalMachine.OpenSubKey(@"Software\R.T. Carden\Train Store");
            if (existReg != null)
            {
                tsRegName.Add("");                          // Line 1 of a profile file holds the profile entry, not a registry value
                tsRegValue.Add("");

                foreach (string regEntryName in existReg.GetValueNames())
                {
                    if (regEntryName != "")
                    {
                        tsRegName.Add(regEntryName);
                        tsRegValue.Add(existReg.GetValue(regEntryName).ToString());
                    }
                }
                existReg.Close();

                if (Directory.Exists(Program.regDataPath))
                {
                    writeTSRegFile(tsRegName, tsRegValue, "Recovery", Program.regDataPath + @"\TS_REG_Recovery.txt");
                }
            }
        }

        public static int findRegEntry(List<string> names, string name)
        {
            return names.IndexOf(name);                     // -1 when the entry is not present
        }

        public static void writeTSRegFile(List<string> names, List<string> values, string profName, string savePath)
        {
            List<string> allLines = new List<string>() { profName + "," + savePath };
            for (int i = 1; i < names.Count; i++)           // Entry 0 is the blank pair standing for line 1
            {
                allLines.Add(names[i] + "," + values[i]);
            }
            File.WriteAllLines(savePath, allLines);
        }

        public static void writeNewProfile(string newName)
        {
            // A new profile holds the current Train Store settings
            writeTSRegFile(tsRegName, tsRegValue, newName, Program.regDataPath + @"\TS_" + newName + "_REG.txt");
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            int ix = profListBox.SelectedIndex;
            if (ix == -1)
            {
                MessageBox.Show("Select the profile to run.", progID);
                return;
            }
            // Opened and closed here, rather than set by name, so the values are written out
            // before the Train Store program starts
            RegistryKey tsReg = Registry.LocalMachine.OpenSubKey(Program.regKey.Substring(Registry.LocalMachine.Name.Length + 1), true);
            tsReg.SetValue("Store Path", profileStorage[ix]);
            tsReg.SetValue("Everything Unstored", profileUnstored[ix]);
            tsReg.Close();

            runFlag = profileName[ix];
            exitFlag = false;
            Close();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string newName = newNameBox.Text.Trim();
            if (newName == "" || profileName.Contains(newName))
            {
                MessageBox.Show("Enter a name that is not already listed.", progID);
                return;
            }
            writeNewProfile(newName);
            addFlag = "A";
            exitFlag = false;
            Close();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            int ix = profListBox.SelectedIndex;
            if (ix == -1)
            {
                MessageBox.Show("Select the profile to remove.", progID);
                return;
            }
            File.Delete(profilePath[ix]);
            remFlag = "R";
            exitFlag = false;
            Close();
        }

        private void quitButton_Click(object sender, EventArgs e)
        {
            remFlag = "Q";
            exitFlag = true;
            Close();
        }
    }
}
