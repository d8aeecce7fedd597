using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace TrainStoreFrontEnd
{
    static class Program
    {
        // Define the application global variables and arrays here

        public static string appPath = Directory.GetCurrentDirectory();    // The run location of this app
        public static string regDataPath = appPath + @"\TS_REG_DATA"; 
        public static string regExportPath = regDataPath + @"\TS_REG_EXPORT";
        public static string DefaultLocation = null;        // Will contain MSTS Install Path - from Registry
        public static string regKey = "";

        public static string regKey32 = @"HKEY_LOCAL_MACHINE\SOFTWARE\R.T. Carden\Train Store";
        public static string regKey64 = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\R.T. Carden\Train Store";

        public static string regNotFound = "Registry entry not found - ";

        public static string errorMsg =  "";                // Message gathers error messages
        /// <summary>
        /// Built when the class first loads, using progID from TSFE1.
        /// </summary>
        public static string prelimHdr = TSFE1.progID + " - Preliminary Checks";    // Standard message box header for preliminary checks

        public static bool procLoop = false;                // Determines if process is to run or re-run
        public static bool runProg = true;                  // Determines if program stays in run loop
        public static bool actionCompleted = false;         // Determines if action was competed successfully, or not    
        /// <summary>
        /// Any nonzero count halts the preliminary checks and ends the run loop.
        /// </summary>
        public static int dataError = 0;                    // Determines if data errors are present

        public static string addFlag = "";                  // TSFE1 code - called "Add" button clicked
        public static string remFlag = "";                  // TSFE1 code - called "Quit"  button clicked  // "R" removal, otherwise also Quit
        public static string runFlag;                       // TSFE1 code - profile selected to run

        public static bool fWriteAccess;


        public static List<string> postRunRegName = new List<string>() { };
        public static List<string> postRunRegValue = new List<string>() { };

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            RegistryKey tsInstallReg = null;
            RegistryKey tsInstallReg32 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft Games\Train Simulator\1.0");
            
/* ************** Preliminary Checks ********************************************************** */   
                        
            if(tsInstallReg32 != null)                      // Establish if using a 32bit app with 32bit OS
            {
                // The native 32-bit path is tried first; the Wow6432Node path below is used only
                // when it is absent.
                tsInstallReg = tsInstallReg32;
            }

            if (tsInstallReg == null)                       // If not, look for 32bit app with 64bit OS
            {
                tsInstallReg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Microsoft Games\Train Simulator\1.0");  // But if MSTS definition has changed, this wont work
            }
                
            if(tsInstallReg != null)	                    // This Registry definition is the starting place for the definition of all other setup data
            {

                // If "Path" is missing, the default (still null) is returned, and
                // Directory.Exists(null) gives false, so this is reported as a missing folder.
                DefaultLocation = (string)tsInstallReg.GetValue("Path", DefaultLocation);
                if (!Directory.Exists(DefaultLocation))     // Check 1 of 4 - Is the MSTS Folder path present, as per the registry value?
                {
                    buildMessage(" - Folder shown in MSTS Registry entry doesn't exist.");
                    dataError++;
                }
                tsInstallReg.Close();
            }
            else
            {
                buildMessage("  - MSTS is not, or not correctly, installed");
                dataError++;
            }

            // Establish if TS is running as a 32bit or 64bit app ********

            RegistryKey existReg = Registry.LocalMachine.OpenSubKey(@"Software\R.T. Carden\Train Store");
            // regKey is set here for the later export; it stays empty when neither Train Store key
            // exists, but that also counts as an error and stops the run.
            if (existReg != null)
            {
                regKey = regKey32;
            }
            else
            {
                existReg = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\R.T. Carden\Train Store");
                if (existReg == null)
                {
                    buildMessage("  - Train Store is not installed, or not set to run as admin.");
                    dataError++;
                }
                else
                {
                    regKey = regKey64;
                }
            }
            
            // Reached only when one of the two Train Store keys opened; otherwise the error was
            // already counted above.
            if (existReg != null)
            {
                object mstsExePath = existReg.GetValue("MSTS EXE Path");
                if (mstsExePath == null)                                    //  Check 2 of 4 - Is the Train Store Registry present?
                {
                    buildMessage("  - Train Store is not correctly installed");
                    dataError++;
                }
                existReg.Close();
            }

            // The write test runs only when the earlier checks passed, so a missing install is not
            // also reported as a permission fault.
            if (dataError == 0)                             // Check 3 of 4 - Exit if Registry entry can't be opened for writing
            {
                try
                {
                    // Opening with true asks for write access; without rights this throws and the
                    // catch below records the fault.
                    RegistryKey writeAccess = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\R.T. Carden\Train Store", true);
                    if (writeAccess == null) writeAccess = Registry.LocalMachine.OpenSubKey(@"Software\R.T. Carden\Train Store", true);
                    if (writeAccess != null)
                    {
                        fWriteAccess = true;
                    }
                    // If neither key opens, writeAccess is null and Close throws, which the catch
                    // also reports as no write access.
                    writeAccess.Close();
                }
                catch
                {
                    fWriteAccess = false;
                    dataError++;
                    buildMessage("  - Registry write access not permitted.");
                }
            }
            
            if (dataError == 0)                                                 // Check 4 of 4 - MSTS Export Registry Reader
            {
                // This reads the Train Store values into TSFE1 before the data folder is checked,
                // since the setup dialog may need them.
                TSFE1.readTSRegistry();                                         // Read registry and write to temp file if valid
                if (!Directory.Exists(regDataPath))                             // Check whether registry source folder is present
                {
                    TSFE2 editExportPath = new TSFE2();
                    try
                    {
                        editExportPath.ShowDialog();
                    }
                    finally
                    {
                        if (editExportPath != null) editExportPath.Dispose();
                    }
                }
                else
                {
                    // With the folder present the setup dialog is skipped, so its flag is set here
                    // as if it had been closed normally.
                    TSFE2.notClosed = true;
                }

/* ************** End of Preliminary Checks  ************************** */   
                
// Preliminary TSFE Profile Form execution **************************   
                                
                if (TSFE2.dataError == 0 && TSFE2.notClosed)
                {
                    // Start of Form One Loop, to allow a rerun if Add is actioned
                    do
                    {
                        // The lists are cleared only on repeat passes, because the first pass
                        // already read the registry before the loop.
                        if (procLoop)
                        {
                            TSFE1.profileName.Clear();      // Prepares for a possible newly added profile
                            TSFE1.profilePath.Clear();      // ditto
                            TSFE1.profileUnstored.Clear();  // ditto
                            TSFE1.profileStorage.Clear();   // ditto
                            TSFE1.profList.Clear();         // ditto
                            TSFE1.readTSRegistry();         // The Train Store registry may have changed, so re-read
                        }
                        // Set after the check so the first pass does not clear what was just read.
                        procLoop = true;
                        readAllTSRegFiles(regDataPath);     // equates to TS_REG_Export Path within regDataPath
                        
                        for(int i = 0; i < TSFE1.profileName.Count; i++)
                        {
                            // Pads the name to 10 characters, left-aligned, and the path to 15,
                            // right-aligned, giving one row per profile.
                            TSFE1.profList.Add(String.Format("{0,-10} {1,15}", TSFE1.profileName[i], TSFE1.profilePath[i]));
                        }
                        
                        TSFE1 tsForm1 = new TSFE1();                // Display the main interface
                        try
                        {
                            tsForm1.ShowDialog();
                            addFlag = TSFE1.addFlag;
                            runFlag = TSFE1.runFlag;
                            remFlag = TSFE1.remFlag;
                            
                            bool exitFlag = TSFE1.exitFlag;            // Closure instead of run
                            bool revFlag = TSFE1.revFlag;              // Review rather than run required

                            // Run or Remove Profile actioned ******************************

                            if (!exitFlag)                             // True means not run or edit
                            {
                              // An empty runFlag with no review leaves runProg true, so the form
                              // shows again, which is how an added profile gets listed.
                              if (runFlag != "")                       // Profile Run has been requested
                              {
                                int nTSreg = TSFE1.findRegEntry(TSFE1.tsRegName, "TS EXE Path");
                                
                                if (nTSreg != -1)
                                {
                                    string TSEXE = TSFE1.tsRegValue[nTSreg];
                                    System.Diagnostics.Process Run = new System.Diagnostics.Process();
                                    Run.StartInfo.FileName = TSEXE;
                                    Run.Start();
                                    // Waits for the simulator to close so the registry is saved
                                    // only after the session ends.
                                    Run.WaitForExit();
                                    Run.Close();
                                }
                                else
                                {
                                    // A missing exe path still goes on to the post-run save, but
                                    // the error count then ends the loop.
                                    MessageBox.Show(regNotFound + "TS EXE Path - Run Terminated", prelimHdr);
                                    dataError++;
                                }
                                // Update the flag associated with the open Registry and any files that have changed ******
                                // Then write out to the local Registry Master File for this TS_REG profile

                                postRunUpdate(runFlag);
                                
                                if (dataError != 0)
                                {
                                    runProg = false;
                                }
                              }
                              else if (revFlag)                       // Mechanism for future expansion
                              {
                                    runProg = false;
                              }
                            }
                            else
                            {
                                runProg = false;
                                MessageBox.Show("Run Terminated.  Press <OK> to close this screen.", TSFE1.progID + " - Exit", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        finally
                        {
                            if (tsForm1 != null) tsForm1.Dispose();
                        }
                    }while(runProg);
                }
            }
            else
            {
                String errHeader = "The following error/s have been found and the run is unable to continue until they are fixed.\n\n";
                String errFooter = "\n\nSee the readme for details.  Press <OK> to remove this message and terminate the run.";
                System.Windows.Forms.MessageBox.Show(errHeader + errorMsg + errFooter, prelimHdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        public static void showMessage(string msg1)
        {
            MessageBox.Show(msg1, prelimHdr);
        }
            
        public static void buildMessage(string addMsg)
        {
                // The first message goes in without a newline so the error list does not start
                // with a blank line.
                if (errorMsg == "")
                {
                    errorMsg = addMsg;
                }
                else
                {
                    errorMsg = errorMsg + "\n" + addMsg;
                }
        }

        private static void readAllTSRegFiles(string path)
        {
            string[] tsRegFile = Directory.GetFiles(path);
            string profName = "";
            string profStoreLocn = "";
            int ix;
            foreach (string s in tsRegFile)
            {
                // Files with "_Recovery" anywhere in the full path are skipped, so recovery copies
                // never show as profiles.
                if (!s.Contains("_Recovery"))
                {

                    string[] allLines = File.ReadAllLines(s);
                    for (int i = 0; i < allLines.Length; i++)
                    {
                        ix = allLines[i].IndexOf(",");
                        // Every line must contain a comma; a line without one gives IndexOf -1 and
                        // Substring throws, ending the run.
                        profName = allLines[i].Substring(0, ix);
                        profStoreLocn = allLines[i].Substring(ix + 1);
                        // Only the first line of each file adds to profileName and profilePath, so
                        // the two lists stay the same length and index-aligned for the listing
                        // loop below.
                        if (i == 0)                         // First entry in file titled "Register Only" is the Registry Key           
                        {
                            TSFE1.profileName.Add(profName);
                            TSFE1.profilePath.Add(profStoreLocn);
                        }
                        if (allLines[i].Contains("Everything Unstored"))
                        {
                            TSFE1.profileUnstored.Add(profStoreLocn);
                        }
                        if (allLines[i].Contains("Store Path"))
                        {
                            TSFE1.profileStorage.Add(profStoreLocn);
                        }
                    }
                }
            }

        }
        
        /// <summary>
        /// Any failure here raises dataError, which skips saving and export and stops the main loop
        /// after this run.
        /// </summary>
        private static void postRunUpdate(string runFlag)
        {
            // When the session closes, export the local registry to a file matching the profile in TS_REG DATA\TS_REG_FILES
            // Filenames starting with TS will export to the \TS_REG_EXPORT folder.  Others will be ignored.

            postRunRegName.Clear();
            postRunRegValue.Clear();
            
            // The Wow6432Node key is tried first here, the reverse of the order used in Main.
            string currentRegKey64 = @"Software\Wow6432Node\R.T. Carden\Train Store";
            string currentRegKey32 = @"Software\R.T. Carden\Train Store";

            RegistryKey existReg = Registry.LocalMachine.OpenSubKey(currentRegKey64);
            if (existReg == null) existReg = Registry.LocalMachine.OpenSubKey(currentRegKey32);
            if (existReg != null)
            {
                // The blank first pair keeps the names and values lists aligned with a profile
                // file, whose first line holds the profile entry rather than a registry value.
                postRunRegName.Add("");       // Don't need a registry entry name for the first line of the profile file
                postRunRegValue.Add("");

                string[] tsSetupNames = existReg.GetValueNames();

                for (int i = 0; i < tsSetupNames.Length; i++)
                {
                    string regEntryName = tsSetupNames[i];
                    // The unnamed default value is left out; the rest are copied as strings in the
                    // order GetValueNames returns them.
                    if (regEntryName != "")
                    {
                        postRunRegName.Add(regEntryName);
                        postRunRegValue.Add(existReg.GetValue(regEntryName).ToString());
                    }

                }
                existReg.Close();
            }
            else
            {
                MessageBox.Show("Post Run Update - Unable to access Registry; run will be abandoned");
                dataError++;
            }
            
            if (dataError == 0)
            {
                // IndexOf gives -1 if runFlag is not a listed profile name, and the indexer then
                // throws.
                int tsIndex = TSFE1.profileName.IndexOf(runFlag);
                string saveSource = TSFE1.profilePath[tsIndex];
                TSFE1.writeTSRegFile(postRunRegName, postRunRegValue, runFlag, saveSource);
                
                // The literal holds two backslashes, so the path gets a doubled separator, which
                // Windows treats as one; for a profile named "A" the file is TS_A_REG.reg inside
                // the export folder.
                string fileSavePath = regExportPath + @"\\TS_" + runFlag + "_REG.reg";
                ExportTSRegistryKey(regKey, fileSavePath);
                
            }
            
        }

        public static void ExportTSRegistryKey(string RegKey, string SavePath)
        {
            string strFileSN = "\"" + SavePath + "\"";
            string strKeySN = "\"" + RegKey + "\"";

            System.Diagnostics.Process p = new System.Diagnostics.Process();
            try
            {
                p.StartInfo.FileName = "regedit.exe";
                p.StartInfo.UseShellExecute = false;
                // Process.Start returns a new Process, so the StartInfo set on the first object
                // above is never used; /e writes the whole key, quoted for spaces, to the .reg
                // file.
                p = System.Diagnostics.Process.Start("regedit.exe", "/e " + strFileSN + " " + strKeySN);

                if (p != null) p.WaitForExit();
            }
            finally
            {
                if (p != null) p.Dispose();
            }
        }
    }
}
