/*
 * Runs one pass of the version updater. It first lets the handler report pending failed or
 * completed updates, and looks for new content in the updates folder only when neither report is
 * waiting. A found update is applied in a fixed order: SQL scripts in the updates tree go to the
 * data manager, the whole updates tree is moved into the default folder, files matching the Pi
 * script search key are run there as external processes, and zip files in the Extracted folders
 * are deleted. An exception from these steps marks the pass failed and its message goes to the
 * handler, while success ends with the handler's ProcessCompleted. Folder paths, the script
 * command, its arguments and the default runtime all come from the NotifyHandler, and a static
 * flag shared with the process Exited handler tracks whether a script is still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using GARVIDEX.GARVIRA.Data.Manager;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.VersionUpdater
{
    internal class MainProcessor
    {
        /// <summary>
        /// One logger per declaring type, used for the Enter/Exit trace around each step.
        /// </summary>
        private static readonly IAVTLog _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public class Misc
        {
            private SecureString securePwd = new SecureString();
            /// <summary>
            /// Copies each character into a new SecureString; an empty string gives an empty
            /// SecureString, and a null string throws NullReferenceException at the Length check.
            /// </summary>
            public SecureString convertToSecureString(string strPassword)
            {
                var secureStr = new SecureString();
                if (strPassword.Length > 0)
                {
                    foreach (var c in strPassword.ToCharArray()) secureStr.AppendChar(c);
                }
                return secureStr;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance and by the static proc_Exited handler:
        /// RunAndroidScripts sets it before each script and proc_Exited clears it when the exit
        /// event fires.
        /// </summary>
        private static bool _isRunning = false;

        /// <summary>
        /// Created once per processor; in this class it is used only to execute the SQL update
        /// scripts.
        /// </summary>
        private readonly DataManagerProxy _dataMgr;
        private readonly NotifyHandler _handler;

        /// <summary>
        /// Set only on the update path: true after a caught exception, and false after success or
        /// when no updates are found; the reporting branches leave it unchanged.
        /// </summary>
        public bool IsProcessFailed { get; set; }

        internal MainProcessor(NotifyHandler pHandler)
        {
            _log.Enter(" ::MainProcessor()");
            _dataMgr = new DataManagerProxy();
            _handler = pHandler;
            _log.Exit("  ::MainProcessor()");
        }

        #region Internal Methods

        internal void Process()
        {
            _log.Enter(" Process()");

            _handler.ProcessStarting();

            // Pending reports take priority, and a pass that reports does no update work, so new
            // updates wait for a later pass with nothing left to report. IsUpdatesAvailable is
            // evaluated outside the try below, so an exception from it leaves Process without
            // calling ProcessFailed.
            if (_handler.IsWaitingForReportingUpdateFailed) _handler.ReportAllFailedUpdates();
            else if (_handler.IsWaitingForReportingUpdateCompleted) _handler.ReportAllCompletedUpdates();
            else if (IsUpdatesAvailable(_handler.UpdatesFolderPath))
            {
                _log.Info("     Updates found");
                Console.WriteLine(DateTime.Now.ToString()+"    Process Started");

                // The order matters: SQL scripts are read from the updates folder before
                // ProcessUpdates empties it into the default folder, and the Pi scripts are looked
                // up in the default folder only after the move, so scripts delivered in the update
                // tree are found there.
                try
                {
                    RunScripts(_handler.UpdatesFolderPath, _handler.ScriptsFolderName);
                    ProcessUpdates(_handler.UpdatesFolderPath, _handler.DefaultFolderPath);
                    /////////RUN AND MOVE INTO ANDROID
                    RunAndroidScripts(_handler.DefaultFolderPath,_handler.PiScriptsFolderName,_handler.PiScriptsSearchKey,_handler.PiScriptsCommand,_handler.PiScriptsArgs);

                    // Runs only after every script succeeded; a failure in an earlier step skips
                    // this cleanup and ProcessCompleted.
                    RemoveExtractedFiles(_handler.UpdatesCoreFolderPath, _handler.UpdatesCustomFolderPath);
                    _handler.ProcessCompleted();
                    Console.WriteLine(DateTime.Now.ToString()+"    Process Completed");
                    Console.WriteLine("-------------------------------------------------------");
                    IsProcessFailed = false;
                }
                catch (Exception e)
                {
                    _log.Error("    Caught Exception: [" + e.Message + "]");
                    _log.Error("    Inner Exception: [" + e.InnerException + "]");
                    _log.Error("    Stack Trace: [" + e.StackTrace + "]");
                    // The handler receives only the exception message; the inner exception and the
                    // stack trace go to the log alone.
                    IsProcessFailed = true;
                    _handler.ProcessFailed(e.Message);
                    Console.WriteLine(DateTime.Now.ToString()+"    Process Failed");
                    Console.WriteLine("-------------------------------------------------------");
                }
            }
            else
            {
                _log.Info("     Updates not found");
                Console.WriteLine(DateTime.Now.ToString()+"    Updates not found");
                Console.WriteLine("-------------------------------------------------------");
                // Finding nothing to install counts as a successful pass.
                IsProcessFailed = false;
            }

            _log.Exit("  Process()");
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Deletes only the .zip files in a folder named exactly Extracted directly under each of
        /// the two paths; the Extracted folders and their other files stay. A path that does not
        /// exist makes GetDirectories throw, which reaches the catch in Process after the update
        /// has already been moved into place.
        /// </summary>
        private void RemoveExtractedFiles(string pUpdatesCoreFolderPath, string pUpdatesCustomFolderPath)
        {
            _log.Info("        RemoveExtractedFiles()");
            try
            {
                var dirs = new DirectoryInfo(pUpdatesCoreFolderPath).GetDirectories("Extracted",
                    SearchOption.TopDirectoryOnly);
                foreach (var di in dirs)
                {
                    var fis = di.GetFiles("*.zip").ToList();
                    _log.Enter("Searching Directory(file pattern:(*.zip)fileCount:(" + fis.Count + "))");
                    foreach (var fi in fis)
                    {
                        fi.Delete();
                    }
                }


                var dirs2 = new DirectoryInfo(pUpdatesCustomFolderPath).GetDirectories("Extracted",
                    SearchOption.TopDirectoryOnly);
                foreach (var di in dirs2)
                {
                    var fis = di.GetFiles("*.zip").ToList();
                    _log.Enter("Searching Directory(file pattern:(*.zip)fileCount:(" + fis.Count + "))");
                    foreach (var fi in fis)
                    {
                        fi.Delete();
                    }
                }

            }
            finally
            {
                _log.Exit("        RemoveExtractedFiles()");
            }
        }

        ///<summary>
        /// Directory hierarchy must be <GARVIRA>\Updates
        ///</summary>
        private bool IsUpdatesAvailable(string pUpdatesFolderPath)
        {
            ///RESET CONSOLE FOR NEXT PROCESS
            Console.WriteLine();
            // The blank line and separator mark the start of each pass in the console output.
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine(DateTime.Now.ToString()+"    Checking for updates...");
            _log.Info("        IsUpdatesAvailable(folder:(" + pUpdatesFolderPath + "))");
            // Any entry directly in the updates folder counts, file or folder; an empty folder
            // gives false, and a missing one makes GetDirectories throw.
            var di = new DirectoryInfo(pUpdatesFolderPath);
            var foundDirs = di.GetDirectories().Any();
            var foundFiles = di.GetFiles().Any();
            _log.Info("        Found directories? (" + foundDirs + ") Found files? (" + foundFiles + ")");

            return foundDirs || foundFiles;
        }

        /// <summary>
        /// Runs each file matching the search key in the Pi scripts folder directly under the
        /// default folder, one at a time, then deletes that folder. Each file is renamed with a
        /// leading underscore, run through the configured command and waited on for at most its
        /// runtime. An exit code other than OK, or a timeout, throws and leaves the remaining files
        /// and the folder in place. The paths are joined by plain concatenation, so
        /// pDefaultFolderPath must end with a separator for them to name the folder GetDirectories
        /// found.
        /// </summary>
        private void RunAndroidScripts(string pDefaultFolderPath, string pPiScriptsFolderName, 
            string pPiScriptsSearchKey, string pPiScriptsCommand, string pPiScriptsArgs)
        {
            _log.Enter("        RunAndroidScripts()");
            try
            {
                var dirs = (new DirectoryInfo(pDefaultFolderPath).GetDirectories(pPiScriptsFolderName,
                    SearchOption.TopDirectoryOnly)).ToList();
                _log.Enter("Directory(" + pDefaultFolderPath + ") folder(" + pPiScriptsFolderName + ")directoryCount:(" + dirs.Count +
                           ")");
                
                // Both flags are read from the handler once and applied to every script process
                // started in this call.
                var bUseShellExecute = _handler.UseShellExecute;
                var bEnableRaisingEvents = _handler.EnableRaisingEvents;
                // With no matching folder, nothing runs and nothing is deleted.
                if (dirs.Count > 0)
                {
                    _log.Info("extracted key/value pairs:->bUseShellExecute(" + bUseShellExecute + "),bEnableRaisingEvents(" +
                              bEnableRaisingEvents + ")");

                    foreach (var di in dirs)
                    {
                        // The search key is a file pattern, and only files directly in the folder
                        // are matched.
                        var fis = di.GetFiles(pPiScriptsSearchKey).ToList();
                        _log.Enter("Searching Directory(file pattern:(" + pPiScriptsSearchKey + ")fileCount:(" + fis.Count + "))");

                        foreach (var fi in fis)
                        {
                            // Set before the start, so the wait further down holds until
                            // proc_Exited clears it for this process.
                            _isRunning = true;
                            _log.Info("Running File(s):");
                            _log.Info("filename:[" + fi.Name + "]");

                            var piProcess = new Process();

                            var directory = pDefaultFolderPath + pPiScriptsFolderName;
                            var sourceFile = pDefaultFolderPath + pPiScriptsFolderName + "/" + fi.Name;
                            // An older file with the underscored name is deleted first, so
                            // File.Move does not fail on an existing target.
                            var tempFileName = "_" + fi.Name;
                            var targetFile = pDefaultFolderPath + pPiScriptsFolderName + "/" + tempFileName;

                            // Use process class to run script and related args.
                            _log.Info("check if file exists...(" + sourceFile + ")");

                            //MOVE in current context prior to execution(run as bash script)
                            if (File.Exists(targetFile))
                            {
                                File.Delete(targetFile);
                            }
                            File.Move(sourceFile, targetFile);

                            if (File.Exists(targetFile))
                            {
                                _log.Info("Exists!!! working directory:" + directory + "/:" + pPiScriptsArgs + tempFileName);
                                piProcess.StartInfo.FileName = pPiScriptsCommand;
                                // The file name is appended directly to the arguments string with
                                // no separator, so any space that is needed must be part of
                                // pPiScriptsArgs.
                                piProcess.StartInfo.Arguments = pPiScriptsArgs + tempFileName;
                                piProcess.StartInfo.CreateNoWindow = true;
                                piProcess.StartInfo.UseShellExecute = bUseShellExecute;
                                piProcess.EnableRaisingEvents = bEnableRaisingEvents;

                                // The script runs with the Pi scripts folder as its working
                                // directory, so the bare renamed file name in the arguments
                                // resolves there.
                                piProcess.StartInfo.WorkingDirectory = directory + "/";

                                // Output is redirected and read in the background after the
                                // start, through the data handlers, so a script that writes a lot
                                // cannot block on a full pipe.
                                piProcess.StartInfo.RedirectStandardOutput = true;
                                piProcess.StartInfo.RedirectStandardError = true;

                                piProcess.Exited += proc_Exited;
                                piProcess.OutputDataReceived += proc_DataReceived;
                                piProcess.ErrorDataReceived += proc_ErrorDataRecived;

                                piProcess.Start();
                                // Reading starts only after Start, as the asynchronous reads need
                                // a started process with redirected streams.
                                piProcess.BeginOutputReadLine();
                                piProcess.BeginErrorReadLine();

                                var waitCount = 1;
                                // runTime is in milliseconds; the handler's default applies unless
                                // the file name overrides it below.
                                var runTime = _handler.PiScriptsDefaultRuntime;
                                const int iterationResolution = 10;

                                #region optional script runtime override
                                /////// SCRIPTRUNTIME is in milliseconds
                                var nameParts = tempFileName.Split('_');

                                _log.Info("pieces "+ nameParts.Length);
                                // The renamed name starts with an underscore, so its first part is
                                // empty, and four parts means the original name had exactly two
                                // underscores. For example, run_db_5000.sh becomes _run_db_5000.sh
                                // and splits into an empty part, run, db and 5000.sh. The text
                                // before the first dot of the last part, 5000, then replaces the
                                // runtime, while a last part that is not an integer keeps the
                                // default.
                                if (nameParts.Length == 4)
                                {
                                    _log.Info("checking pieces");
                                    var subInt = 0;
                                    var pieces = nameParts[3].Split('.');

                                    _log.Info("4 pieces must look for ScriptTime override "+ pieces[0] + " ms?");
                                    var isInt = Int32.TryParse(pieces[0], out subInt);
                                    if (isInt)
                                    {
                                        _log.Info("ScriptRuntime Override! " + Convert.ToString(subInt) + " ms");
                                        runTime = subInt;
                                    }
                                }
                                else
                                {
                                    _log.Info("pieces not enough for override");
                                }
                                #endregion

                                _log.Info("ScriptRuntime " + runTime + " ms");
                                // Waits in up to ten slices of runTime / 10 ms and stops early
                                // once the process exits, so the total wait is about runTime:
                                // 30000 gives ten waits of 3000 ms. The division is integer, so a
                                // runtime under 10 gives waits of 0 ms.
                                do
                                {
                                    _log.Info("Process incomplete. Processing...check " + waitCount);
                                    piProcess.WaitForExit(runTime / iterationResolution);
                                    waitCount++;
                                } while (!piProcess.HasExited && waitCount <= iterationResolution);

                                // Mono can tell a process has exited a moment before it stores
                                // the exit code, and Process keeps that first answer (259, still
                                // active); Refresh makes the checks below ask again.
                                piProcess.Refresh();

                                _log.Info("Checking Process...hasExited:" + piProcess.HasExited);
                                if (piProcess.HasExited)
                                {
                                    // Read only after HasExited is true, since ExitCode is not
                                    // available while the process runs.
                                    var exitCode = piProcess.ExitCode;
                                    _log.Info("Process Responding. exit code:" + exitCode);
                                    // Any exit code other than OK is a failure and aborts the
                                    // update.
                                    switch ((ScriptExitCodes)exitCode)
                                    {
                                        case ScriptExitCodes.OK:
                                            _log.Info("Normal Exit");
                                            break;
                                        case ScriptExitCodes.SCRIPT_TIMEOUT:
                                            _log.Error("Exit with Script Timeout Error");
                                            throw new Exception("Exit with Script Timeout Error");
                                        case ScriptExitCodes.SCRIPT_NOT_FOUND:
                                            _log.Error("Exit with Script Not Found");
                                            throw new Exception("Exit with Script Not Found Error");
                                        default:
                                            _log.Error("Exit with Error Code " + exitCode);
                                            throw new Exception("Exit with Error Code " + exitCode);
                                    }
                                }
                                else
                                {
                                    // A process still running after the last slice is killed, and
                                    // the exception fails the whole update.
                                    _log.Info("Process not Responding. Kill Process...");
                                    piProcess.Kill();
                                    throw new Exception("Exit with Error. Script Exceeded Runtime");

                                }

                                // Blocks until the Exited event clears the flag; with events not
                                // enabled there is no such event, and the exit seen above is enough.
                                while (_isRunning && bEnableRaisingEvents)
                                {
                                    System.Threading.Thread.Sleep(500);
                                }
                                // Left set after each script; the next file sets it again before
                                // its start, and only proc_Exited clears it.
                                _isRunning = true;
                            }
                            else
                            {
                                // Only logs; the loop goes on to the next file.
                                _log.Info("file doesn't Exist!");
                            }

                            _log.Info("Task Completed");
                        }

                    }

                    // Reached only when every matching file ran without an exception, and an empty
                    // folder name is rejected before anything is deleted.
                    if (pPiScriptsFolderName == String.Empty)
                    {
                        throw new Exception("Exit with problem to remove the scripts for folder. Script Folder is empty.");
                    }

                    var diList = (new DirectoryInfo(pDefaultFolderPath).GetDirectories(pPiScriptsFolderName,
                        SearchOption.TopDirectoryOnly)).ToList();

                    // The folder list is read again, and deletion goes ahead only when the name
                    // matches at most one folder, since the name is used as a search pattern; more
                    // than one match throws.
                    if (diList.Count <= 1)
                    {
                        foreach (var di in diList)
                        {
                            var fis = di.GetFiles().ToList();
                            _log.Enter("Searching Directory(file pattern:(" + pPiScriptsSearchKey + ")fileCount:(" + fis.Count + "))");
                            foreach (var fi in fis)
                            {
                                fi.Delete();
                            }
                            // Files are deleted one by one first, then the folder itself
                            // recursively along with any subfolders.
                            di.Delete(true);
                        }
                    }
                    else
                    {
                        throw new Exception("Exit with problem to remove the scripts");
                    }
                }
                else
                {
                    _log.Info("No Directory found for update.");
                }
            }
            finally
            {
                _log.Exit("        RunAndroidScripts()");
            }
        }
        
        ///<summary>
        /// Directory hierarchy must be <GARVIRA>\Updates\Scripts
        ///</summary>
        private void RunScripts(string pUpdatesFolderPath, string pScriptsFolderName)
        {
            _log.Enter("        RunScripts()");
            try
            {
                // Runs each .sql file in the scripts folder directly under the updates folder
                // through the data manager, passing the file's directory and name; subfolders of
                // it are not searched. The files run in the order GetFiles returns them, which is
                // not sorted here, and an exception from any script stops the rest and propagates
                // to Process.
                var dirs = (new DirectoryInfo(pUpdatesFolderPath).GetDirectories(pScriptsFolderName,
                    SearchOption.TopDirectoryOnly)).ToList();
                foreach (var di in dirs)
                {
                    var fis = di.GetFiles("*.sql").ToList();
                    foreach (var fi in fis)
                    {
                        _log.Info("             Running Script [" + fi.Name + "]");
                        _dataMgr.ExecuteScript(fi.DirectoryName, fi.Name);
                    }
                }
            }
            finally
            {
                _log.Exit("        RunScripts()");
            }
        }

        // Updates folder structure is the same as GARVIRA

        private void ProcessUpdates(string pUpdatesFolderPath, string pDefaultFolderPath)
        {
            _log.Enter("        ProcessUpdates()");
            try
            {
                // Moves the content of the updates folder into the default folder with the same
                // relative layout; the updates folder itself stays, emptied.
                MoveDirectories(new DirectoryInfo(pUpdatesFolderPath), pDefaultFolderPath);
            }
            finally
            {
                _log.Exit("        ProcessUpdates()");
            }
        }

        /// <summary>
        /// Recursive: moves the files at this level into pMoveToPath, then creates the matching
        /// target folder for each subfolder if needed and recurses into it. After the recursion
        /// each source subfolder is empty and is removed with the non-recursive Delete, which
        /// throws if anything is left in it. pDirInfo itself is never deleted here, so the top
        /// updates folder survives.
        /// </summary>
        private void MoveDirectories(DirectoryInfo pDirInfo, string pMoveToPath)
        {
            _log.Enter("            MoveDirectories()");
            _log.Info("                 Moving Directory [" + pDirInfo.Name + "]");
            try
            {
                MoveFiles(pDirInfo, pMoveToPath);
                var dirs = pDirInfo.GetDirectories().ToList();
                foreach (var dir in dirs)
                {
                    var moveTo = Path.Combine(pMoveToPath, dir.Name);
                    if (!Directory.Exists(moveTo)) Directory.CreateDirectory(moveTo);
                    MoveDirectories(dir, moveTo);
                }
                // Deleting the children only after all of them were handled means a failure midway
                // leaves the source tree in place.
                dirs.ForEach(p => p.Delete());

            }
            finally
            {
                _log.Exit("            MoveDirectories()");
            }
        }

        private void MoveFiles(DirectoryInfo pDir, string pMoveToPath)
        {
            _log.Enter("                    MoveFiles()");
            try
            {
                var fis = pDir.GetFiles().ToList();
                foreach (var fi in fis)
                {
                    _log.Info("                     Moving File [" + fi.Name + "]");
                    var moveTo = Path.Combine(pMoveToPath, fi.Name);
                    // The existing target is deleted first so the move replaces it; a file from
                    // the update always overwrites the installed one.
                    if (File.Exists(moveTo)) File.Delete(moveTo);
                    File.Move(fi.FullName, moveTo);
                }
            }
            finally
            {
                _log.Exit("                    MoveFiles()");
            }
        }
        #endregion
        /// <summary>
        /// Raised only when EnableRaisingEvents was set from the handler; clearing the flag
        /// releases the sleep loop in RunAndroidScripts.
        /// </summary>
        private static void proc_Exited(object sender, EventArgs e)
        {
            _log.Debug("process exited"+ e);
            _isRunning = false;
        }

        /// <summary>
        /// Script output is written to the debug log only; Data is null once the stream has closed.
        /// </summary>
        private static void proc_DataReceived(object sender, DataReceivedEventArgs outLine)
        {
            _log.Debug("proc_DataReceived:" + outLine.Data);
        }
        
        /// <summary>
        /// Standard error is logged at debug level like standard output and has no effect on
        /// whether the script is judged to have failed.
        /// </summary>
        private static void proc_ErrorDataRecived(object sender, DataReceivedEventArgs outLine)
        {                 
            _log.Debug("proc_ErrorDataRecived:" + outLine.Data);
        }
    }
}
