/*
 * Launcher entry point. It picks a binaries folder under the application base directory, then
 * starts the updater, starts the studio executable directly, or runs the normal Start check. Start
 * compares update.md5 in the base folder with bin.md5 in the binaries folder; a missing or
 * differing bin.md5 sends control to the updater. After that, VerifyFiles checks each listed
 * executable and shows a localized repair dialog for the first one that is missing. All paths are
 * shared static fields, so UpdateFolders must run before any method that reads them.
 */
using SharedLib;
using System;
using System.IO;

namespace LWLauncher
{
    class Program
    {
        /// <summary>
        /// Paths are built by plain concatenation with no separator added. This depends on
        /// BaseDirectory already ending in a backslash.
        /// </summary>
        public static string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
        public static string binFolder;
        /// <summary>
        /// Set once at type initialization. Unlike the binaries-folder paths, UpdateFolders never
        /// changes it.
        /// </summary>
        public static string updateMd5File = baseFolder + "update.md5";
        public static string binMd5File;
        public static string exstudioFile;

        /// <summary>
        /// Entries are relative to binFolder. Their order decides which missing file VerifyFiles
        /// reports first.
        /// </summary>
        public static string[] exeFiles = new string[] {
            "lwtray.exe",
            "lwservice.exe",
            "lw\\lw.exe",
            "lwui\\lwui.exe",
            "exstudio\\exstudio.exe",
            "facetracker\\facetracker.exe",
        };

        public static string binFolderName;

        [STAThread]
        static void Main(string[] args)
        {
            // A second instance exits silently, with no message.
            if (ProcessUtil.IsAlreadyRunning()) return;

            string mode = null;
            string folderName = null;

            // The first argument is the mode and the second is the folder name. For example,
            // "update beta" gives mode "update" and binFolder base\beta\.
            if (args.Length > 0)
            {
                mode = args[0];
            }
            if (args.Length > 1)
            {
                folderName = args[1];
            }

            if (!string.IsNullOrEmpty(folderName))
            {
                UpdateFolders(folderName);
            }
            else
            {
                UpdateFolders("bin");
            }

            if (mode == "update")
            {
                // Removes the folder's recorded hash. Until it is written again, Start treats the
                // folder as needing an update.
                if (File.Exists(binMd5File)) File.Delete(binMd5File);
                StartUpdater();
            }
            else if (mode == "exstudio")
            {
                // If the studio executable is missing, this falls back to the normal Start path
                // rather than failing.
                if (File.Exists(exstudioFile))
                {
                    System.Diagnostics.Process.Start(exstudioFile);
                }
                else
                {
                    Start();
                }
            }
            else
            {
                Start();
            }
        }

        public static void UpdateFolders(string dir)
        {
            binFolderName = dir;
            // For example, with dir "bin", binMd5File becomes base\bin\bin.md5.
            binFolder = baseFolder + dir + "\\";
            binMd5File = binFolder + "bin.md5";
            exstudioFile = binFolder + "exstudio\\exstudio.exe";
        }

        public static void Start()
        {
            // No update.md5 means there is no expected hash. The app is then launched with no hash
            // or file checks at all.
            if (!File.Exists(updateMd5File))
            {
                StartApp();
            }
            else if (!File.Exists(binMd5File))
            {
                StartUpdater();
            }
            else
            {
                var binMd5 = File.ReadAllText(binMd5File);
                var updateMd5 = File.ReadAllText(updateMd5File);
                // Compares the raw file text, so any difference in whitespace or line endings also
                // counts as a mismatch and triggers the updater.
                if (binMd5 != updateMd5)
                {
                    StartUpdater();
                }
                else
                {
                    string filename;
                    if (!VerifyFiles(out filename))
                    {
                        Locale.Init();
                        // The repair button repeats what update mode does. The exit button has a
                        // null action, so the dialog just closes and nothing is launched.
                        AlertDialog.Show(Locale.dict["text_start_failed"] + Locale.dict["text_file_not_found"] + $" ({filename})", "Live2DViewerEX", Locale.dict["text_repair"], delegate ()
                        {
                            if (File.Exists(binMd5File)) File.Delete(binMd5File);
                            StartUpdater();
                        }, Locale.dict["text_exit"], null, null);
                    }
                    else
                    {
                        StartApp();
                    }
                }
            }
        }

        public static bool VerifyFiles(out string fileName)
        {
            // Stays null on success. On failure it holds the relative exeFiles entry, not the full
            // path.
            fileName = null;
            foreach (var x in exeFiles)
            {
                string path = binFolder + x;
                if (!File.Exists(path))
                {
                    fileName = x;
                    return false;
                }
            }
            return true;
        }

        public static void StartApp()
        {
            System.Diagnostics.Process.Start(binFolder + "lwtray.exe");
        }

        public static void StartUpdater()
        {
            // Passes the folder name so the updater works on the same binaries folder this
            // launcher selected.
            System.Diagnostics.Process.Start(baseFolder + "update.exe", binFolderName);
        }
    }
}
