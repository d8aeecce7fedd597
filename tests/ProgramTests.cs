/*
 * Exercises Program and the two forms through their shared static fields, under Mono's registry
 * and a fresh temporary data folder per test. The constructor wipes the registry and resets every
 * static the tests read, then starts a timer that shuts message boxes so clicks that show one can
 * return. Tests seed the store key with setStoreKey or addProfile, show a form, press its buttons
 * by name, then check the flags, the profile files and the registry. Parallel runs are switched
 * off because all of this state is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TrainStoreFrontEnd.Tests
{
    // Each test gets an empty registry and a new data folder; Program's and the forms' static state is reset.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test instance gets its own
        /// folder name.
        /// </summary>
        string dataPath = Path.Combine(Path.GetTempPath(), "tsfe-" + Guid.NewGuid().ToString("N"));
        string startPath = Environment.CurrentDirectory;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread; MessageBox.Show runs its own message loop,
        /// so ticks still arrive while a box is open and the blocked click can finish.
        /// </summary>
        Timer boxCloser = new Timer() { Interval = 100 };
        int boxesClosed = 0;

        /// <summary>
        /// A static constructor runs before the first instance, so the variable is set before
        /// anything touches the registry.
        /// </summary>
        static ProgramTests()
        {
            // Mono fixes the registry's folder on first use, so one registry serves the run and is emptied per test
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
        }

        public ProgramTests()
        {
            // Passing false means no exception when SOFTWARE is already absent; both the MSTS key
            // and the store key live under it.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Program.regDataPath = dataPath;
            Program.regExportPath = dataPath + @"\TS_REG_EXPORT";
            Program.regKey = Program.regKey32;
            Program.errorMsg = "";
            Program.dataError = 0;
            // tsRegName and tsRegValue are not cleared here because readTSRegistry clears them
            // itself.
            foreach (List<string> list in new[] { TSFE1.profileName, TSFE1.profilePath, TSFE1.profileUnstored, TSFE1.profileStorage, TSFE1.profList })
            {
                list.Clear();
            }
            TSFE2.dataError = 0;
            TSFE2.notClosed = false;
            boxCloser.Tick += (sender, e) =>
            {
                // OpenForms is copied first, because closing a form while iterating it would
                // change the collection; the test's own TSFE1 or TSFE2 forms do not match the name
                // test and stay open.
                foreach (Form box in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (box.GetType().Name.Contains("MessageBox"))
                    {
                        box.Close();
                        boxesClosed++;
                    }
                }
            };
            boxCloser.Start();
        }

        public void Dispose()
        {
            boxCloser.Dispose();
            Environment.CurrentDirectory = startPath;
            // The recursive delete also removes profile files, the recovery copy and the export
            // folder.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        /// <summary>
        /// Only non-public static methods of Program are found this way; arguments go through as an
        /// object array, and Main is called with none.
        /// </summary>
        static object callProgram(string method, params object[] args)
        {
            return typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        // The store tool's key with the values the tests read back, then read as Main reads it
        static void setStoreKey(string storePath, string unstored)
        {
            Registry.SetValue(Program.regKey, "Store Path", storePath);
            Registry.SetValue(Program.regKey, "Everything Unstored", unstored);
            // The recovery copy is written only when regDataPath already exists, so a call before
            // the folder is made leaves no recovery file.
            TSFE1.readTSRegistry();
        }

        static void addProfile(string name, string storePath, string unstored)
        {
            Directory.CreateDirectory(Program.regExportPath);
            setStoreKey(storePath, unstored);
            TSFE1.writeNewProfile(name);
        }

        // The profile list, as Main's loop builds it before showing the window
        static TSFE1 showProfiles()
        {
            callProgram("readAllTSRegFiles", Program.regDataPath);
            // Rows here are the bare names, so a list index matches the same index in
            // profileStorage, profileUnstored and profilePath, which Run and Remove rely on.
            TSFE1.profList.AddRange(TSFE1.profileName);
            TSFE1 form = new TSFE1();
            form.Show();
            return form;
        }

        /// <summary>
        /// Forms are shown before clicking, as PerformClick raises Click only for a control that
        /// can be selected.
        /// </summary>
        static void click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        [Fact]
        public void StartupChecksReportEachMissingInstall()
        {
            // With an empty registry both installation checks fail and one message box reports
            // them.
            callProgram("Main");

            Assert.Equal("  - MSTS is not, or not correctly, installed\n  - Train Store is not installed, or not set to run as admin.", Program.errorMsg);
            Assert.Equal(1, boxesClosed);

            Program.errorMsg = "";
            Program.dataError = 0;
            // The MSTS path points at a folder that does not exist, and the store key gets only
            // Store Path.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft Games\Train Simulator\1.0", "Path", dataPath + "-missing");
            Registry.SetValue(Program.regKey, "Store Path", dataPath);
            callProgram("Main");

            Assert.Equal(" - Folder shown in MSTS Registry entry doesn't exist.\n  - Train Store is not correctly installed", Program.errorMsg);
        }

        [Fact]
        public void SetupMakesDataFoldersAndFirstProfileFromCurrentSettings()
        {
            setStoreKey("/stores/first", "0");
            TSFE2 setup = new TSFE2();
            setup.Show();

            click(setup, "okButton");                       // No name: refused, nothing made
            Assert.Equal(1, boxesClosed);
            Assert.False(Directory.Exists(dataPath));
            Assert.False(TSFE2.notClosed);

            setup.Controls["firstNameBox"].Text = "First";
            // A plain file where the folder should go makes CreateDirectory throw, so the catch
            // counts a fault and the dialog still closes.
            File.WriteAllText(dataPath, "");                // A file where the folder goes: a fault, and the dialog closes
            click(setup, "okButton");
            Assert.Equal(2, boxesClosed);
            Assert.Equal(1, TSFE2.dataError);
            Assert.False(TSFE2.notClosed);

            File.Delete(dataPath);
            TSFE2.dataError = 0;
            // The earlier dialog closed, so a new one is shown.
            setup = new TSFE2();
            setup.Show();
            setup.Controls["firstNameBox"].Text = "First";
            click(setup, "okButton");
            string profileFile = dataPath + @"\TS_First_REG.txt";
            Assert.True(Directory.Exists(Program.regExportPath));
            Assert.Equal("First," + profileFile, File.ReadAllLines(profileFile)[0]);
            Assert.Contains("Store Path,/stores/first", File.ReadAllLines(profileFile));
            Assert.True(TSFE2.notClosed);
            Assert.Equal(0, TSFE2.dataError);
        }

        [Fact]
        public void ListingReadsEachProfileFileAndLeavesOutRecoveryCopy()
        {
            addProfile("A", "/stores/a", "0");
            addProfile("B", "/stores/b", "1");
            Assert.True(File.Exists(dataPath + @"\TS_REG_Recovery.txt"));

            // Three files exist, but only A and B are listed; the recovery copy is left out.
            callProgram("readAllTSRegFiles", dataPath);

            Assert.Equal(2, TSFE1.profileName.Count);
            int ix = TSFE1.profileName.IndexOf("B");
            Assert.Equal(dataPath + @"\TS_B_REG.txt", TSFE1.profilePath[ix]);
            Assert.Equal("/stores/b", TSFE1.profileStorage[ix]);
            Assert.Equal("1", TSFE1.profileUnstored[ix]);
        }

        [Fact]
        public void RunPutsProfileIntoKeyThenPostRunSavesAndExportsKey()
        {
            addProfile("A", "/stores/a", "1");
            // The current settings differ from profile A's, so what Run writes into the key can be
            // seen.
            setStoreKey("/stores/now", "0");
            TSFE1 form = showProfiles();
            ((ListBox)form.Controls["profListBox"]).SelectedIndex = 0;

            click(form, "runButton");

            Assert.Equal("A", TSFE1.runFlag);
            Assert.False(TSFE1.exitFlag);
            Assert.Equal("/stores/a", Registry.GetValue(Program.regKey, "Store Path", null));
            Assert.Equal("1", Registry.GetValue(Program.regKey, "Everything Unstored", null));

            // The store tool changes its settings, then the save and the export (a regedit that records its arguments)
            Registry.SetValue(Program.regKey, "Store Path", "/stores/changed");
            // The export's regedit.exe is taken from this working folder; Dispose restores the
            // original one.
            Environment.CurrentDirectory = dataPath;
            File.WriteAllText("regedit.exe", "#!/bin/sh\necho \"$@\" > regedit-args.txt\n");
            // WaitForExit makes sure the script is executable before postRunUpdate calls it.
            System.Diagnostics.Process.Start("chmod", "+x regedit.exe").WaitForExit();
            callProgram("postRunUpdate", "A");

            Assert.Contains("Store Path,/stores/changed", File.ReadAllLines(dataPath + @"\TS_A_REG.txt"));
            string exportArgs = File.ReadAllText("regedit-args.txt").Trim();
            // The script echoes its arguments: "/e", the .reg file inside the export folder, then
            // the full key name.
            Assert.StartsWith("/e " + Program.regExportPath + @"\", exportArgs);
            Assert.EndsWith(@"\TS_A_REG.reg " + Program.regKey32, exportArgs);
        }

        [Fact]
        public void AddWritesNewProfileAndRefusesEmptyOrListedName()
        {
            addProfile("A", "/stores/a", "0");
            TSFE1 form = showProfiles();

            click(form, "addButton");                       // No name
            form.Controls["newNameBox"].Text = "A";
            click(form, "addButton");                       // Already listed
            // Both refusals show a box, and exitFlag keeps the true value set by the constructor.
            Assert.Equal(2, boxesClosed);
            Assert.True(TSFE1.exitFlag);
            // Only TS_A_REG.txt and the recovery copy exist, so neither refused name wrote a file.
            Assert.Equal(2, Directory.GetFiles(dataPath).Length);    // A, the recovery copy and nothing else

            form.Controls["newNameBox"].Text = "B";
            click(form, "addButton");
            Assert.Equal("B," + dataPath + @"\TS_B_REG.txt", File.ReadAllLines(dataPath + @"\TS_B_REG.txt")[0]);
            Assert.Equal("A", TSFE1.addFlag);
            Assert.False(TSFE1.exitFlag);
        }

        [Fact]
        public void RemoveDeletesChosenProfileFile()
        {
            addProfile("A", "/stores/a", "0");
            TSFE1 form = showProfiles();

            // With no row selected, a box is shown and the file stays.
            click(form, "removeButton");                    // No row chosen
            Assert.Equal(1, boxesClosed);
            Assert.True(File.Exists(dataPath + @"\TS_A_REG.txt"));

            ((ListBox)form.Controls["profListBox"]).SelectedIndex = 0;
            click(form, "removeButton");
            Assert.False(File.Exists(dataPath + @"\TS_A_REG.txt"));
            Assert.Equal("R", TSFE1.remFlag);
            Assert.False(TSFE1.exitFlag);
        }

        [Fact]
        public void ClosingOrQuitEndsTheRun()
        {
            // The constructor resets these flags, so values left from an earlier showing do not
            // carry over into a close with no button.
            TSFE1.runFlag = "A";                            // Left from an earlier showing
            TSFE1.exitFlag = false;
            TSFE1 form = new TSFE1();
            form.Show();
            form.Close();                                   // As the window's X
            Assert.Equal("", TSFE1.runFlag);
            Assert.True(TSFE1.exitFlag);

            form = new TSFE1();
            form.Show();
            click(form, "quitButton");
            Assert.Equal("Q", TSFE1.remFlag);
            Assert.True(TSFE1.exitFlag);
        }
    }
}
