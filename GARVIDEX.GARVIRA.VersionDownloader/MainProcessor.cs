/*
 * Carries out one check-download-install step each time Process is called. Pending failure reports
 * come first, then pending completion reports, and only when neither is waiting is a new offer
 * requested; one of these three runs per call. For an offer, the shared extraction folder is
 * emptied, and the core package and then the custom package are each downloaded over FTP, checked
 * against an MD5, extracted and moved. New IDs and versions are recorded and completion is
 * reported only if every step succeeds; any exception becomes a failure report instead. An urgent
 * update waits for its completion reports to go out and then restarts the PC.
 */
namespace GARVIDEX.GARVIRA.VersionDownloader
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Threading;

    using GARVIDEX.GARVIRA.VersionDownloader.Entities;
    using GARVIDEX.GARVIRA.VersionDownloader.Properties;

    using Ionic.Zip;

    using log4net.Ext.GARVIDEX;

    internal class MainProcessor
    {
        #region  Static Fields
        private static readonly IAVTLog _log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// One MD5 object is shared by all instances. Each construction replaces it, and the static
        /// ValidateChecksum uses whichever was created last.
        /// </summary>
        private static MD5 md5;
        #endregion

        private DownloadHandler _downloadHandler;

        private FtpHandler _ftpHandler;

        /// <summary>
        /// Copied from the handler at the end of each Process call, so the caller can see whether a
        /// restart has begun.
        /// </summary>
        private bool _isRebooting;

        #region  Properties
        public bool IsRebooting
        {
            get
            {
                return this._isRebooting;
            }
        }
        #endregion

        #region  Constructors and Destructors

        internal MainProcessor(DownloadHandler pHandler)
        {
            _log.Enter(" ::MainProcessor()");

            InitializeProcessor(pHandler);
            _log.Exit("  ::MainProcessor()");
        }
        #endregion

      

        #region  Methods

        private void InitializeProcessor(DownloadHandler pHandler)
        {
            _log.Enter("     InitializeProcessor()");

            this._downloadHandler = pHandler;
            this._ftpHandler = new FtpHandler();
            // ValidateChecksum relies on this static being set, which holds once any processor has
            // been constructed.
            MainProcessor.md5 = MD5.Create();

            _log.Exit("      InitializeProcessor()");
        }

        internal void Process()
        {
            _log.Enter(" Process()");
            
            // Runs first on every call; the VmsWeb Downloader creates its service proxy here, and
            // the reports and DownloadUpdate below use that proxy.
            this._downloadHandler.ProcessStarting();

            // When a ReportingDownloadFailed was detected, further execution will not proceed...
            if (this._downloadHandler.IsWaitingForReportingDownloadFailed)
            {
                // When failure and completion reports are both pending, the completion reports are
                // sent on a later call at the earliest.
                this._downloadHandler.ReportAllFailedDownloads();
            }
            else if (this._downloadHandler.IsWaitingForReportingDownloadCompleted)
            {
                // Reached only when no failure report is pending; a new update check waits until
                // completion reports are cleared as well.
                this._downloadHandler.ReportAllCompletedDownloads();
            }
            else
            {
                Console.WriteLine();
                Console.WriteLine("-------------------------------------------------------");
                Console.WriteLine(DateTime.Now.ToString() + "    Checking for updates...");
                VersionUpdateEntity updateInfo = this._downloadHandler.DownloadUpdate();

                if (updateInfo != null)
                {
                    Console.WriteLine(DateTime.Now.ToString() + "    Process Started");
                    ProcessUpdate(updateInfo);
                }
                else if (!this._downloadHandler.IsRebooting)
                {
                    // Written only when there was no offer and the handler is not rebooting, so a
                    // restart in progress prints nothing here.
                    _log.Info("     Updates not found");
                    Console.WriteLine(DateTime.Now.ToString() + "    Updates not found");
                    Console.WriteLine("-------------------------------------------------------");
                }
            }

            // Read after every branch, including the report-only ones, so a reboot begun by the
            // handler or by RestartPc shows through IsRebooting.
            this._isRebooting = this._downloadHandler.IsRebooting;

            _log.Exit("  Process()");
        }

        private void ProcessUpdate(VersionUpdateEntity pUpdateInfo)
        {
            _log.Enter("     ProcessUpdate()");

            try
            {
                // PathToExtractFiles (Local) Represents reusable folder for Core and Custom Updates.
                // PathToMoveExtractedFile (Local) Represents Distinctly for Core and Custom Updates.
                // Files need to be Remove/Extract Reusable folder, so move operation can be carry out distincly.
                EmptyFolder(pUpdateInfo.PathToExtractFiles);

                // A package is handled only when its URL is non-empty, and core always goes before
                // custom. Both extract into the same folder, which was emptied once before either.
                if (!string.IsNullOrEmpty(pUpdateInfo.CoreDownloadUrl))
                {
                    _log.Info("         ProcessCoreUpdate");
                    this.ProcessFile(
                        pUpdateInfo.CoreDownloadUrl,
                        pUpdateInfo.CorePathToDownload,
                        pUpdateInfo.PathToExtractFiles,
                        pUpdateInfo.CorePathToMoveExtractedFile,
                        pUpdateInfo.CoreChecksum,
                        pUpdateInfo.FtpUserName,
                        pUpdateInfo.FtpPassword);
                }

                if (!string.IsNullOrEmpty(pUpdateInfo.CustomDownloadUrl))
                {
                    _log.Info("          ProcessCustomUpdate");
                    this.ProcessFile(
                        pUpdateInfo.CustomDownloadUrl,
                        pUpdateInfo.CustomPathToDownload,
                        pUpdateInfo.PathToExtractFiles,
                        pUpdateInfo.CustomPathToMoveExtractedFile,
                        pUpdateInfo.CustomChecksum,
                        pUpdateInfo.FtpUserName,
                        pUpdateInfo.FtpPassword);
                }

                // Reached only if both packages were downloaded, checked, extracted and moved
                // without an exception. If the core package succeeds and the custom package
                // throws, the core archive has already been moved, but nothing is recorded.
                if (pUpdateInfo.VersionUpdateId != null)
                {
                    this._downloadHandler.SetLastVersionUpdateID((int)pUpdateInfo.VersionUpdateId);
                }

                // A version is recorded only for a package that was downloaded, tested by the same
                // URL checks as above.
                if (!string.IsNullOrEmpty(pUpdateInfo.CoreDownloadUrl))
                {
                    this._downloadHandler.SetLastDownloadedCoreVersion(pUpdateInfo.CoreVersion);
                }

                if (!string.IsNullOrEmpty(pUpdateInfo.CustomDownloadUrl))
                {
                    this._downloadHandler.SetLastDownloadedCustomVersion(pUpdateInfo.CustomVersion);
                }

                // Reported before any restart, so RestartPc has a completion report waiting to
                // flush.
                this.ProcessCompleted(pUpdateInfo.VersionUpdateId, pUpdateInfo.UpdateDownloadId);

                // Urgent updates restart the machine at once; other updates leave the files in
                // place without a restart here.
                if (pUpdateInfo.IsUrgentUpdate)
                {
                    this.RestartPc();
                }
            }
            catch (Exception ex)
            {
                _log.Error("         Caught Exception.");
                _log.Error("         Message [" + ex.Message + "]", ex);
                _log.Error("         InnerException [" + ex.InnerException + "]");
                // The exception message becomes the failure text and is passed to the handler with
                // the IDs the offer carried.
                this.ProcessFailed(pUpdateInfo.VersionUpdateId, pUpdateInfo.UpdateDownloadId, ex.Message);
            }
            finally
            {
                _log.Exit("      ProcessUpdate()");
            }
        }

        private void ProcessFile(
            string pFileUrl,
            string pPathToDownload,
            string pPathToExtractFiles,
            string pPathToMoveExtractedFile,
            string pFileChecksum,
            string pFtpUserName,
            string pFtpPassword)
        {
            // The steps run in a fixed order: download, checksum, extract, move. A checksum
            // mismatch throws before anything is extracted, and the move takes the downloaded
            // archive itself, not the extracted files.
            string fileName = this.DownloadFile(pFileUrl, pPathToDownload, pFtpUserName, pFtpPassword);
            // Both folders become full file paths named after the downloaded file; for example,
            // folder Downloads and name core.zip give Downloads\core.zip.
            pPathToDownload = Path.Combine(pPathToDownload, fileName);
            pPathToMoveExtractedFile = Path.Combine(pPathToMoveExtractedFile, fileName);
            
            ValidateChecksum(pPathToDownload, pFileChecksum);  
            ExtractFiles(pPathToDownload, pPathToExtractFiles);
            MoveFile(pPathToDownload, pPathToMoveExtractedFile);
        }

        private void ProcessFailed(int? pVersionUpdateID, int? pUpdateDownloadID, string pMessages)
        {
            Console.WriteLine(DateTime.Now.ToString() + "    Process Failed");
            Console.WriteLine("-------------------------------------------------------");
            this._downloadHandler.ProcessFailed(pVersionUpdateID, pUpdateDownloadID, pMessages);
        }

        private void ProcessCompleted(int? pVersionUpdateID, int? pUpdateDownloadID)
        {
            this._downloadHandler.ProcessCompleted(pVersionUpdateID, pUpdateDownloadID);
            Console.WriteLine(DateTime.Now.ToString() + "    Process Completed");
            Console.WriteLine("-------------------------------------------------------");
        }

        private void RestartPc()
        {
            // Completion reports are retried once a minute until none are waiting, so the restart
            // is requested only after they have all been sent.
            while (this._downloadHandler.IsWaitingForReportingDownloadCompleted)
            {
                this._downloadHandler.ReportAllCompletedDownloads();
                _log.Info("             Sleeping for 1 minute");
                Thread.Sleep(TimeSpan.FromMinutes(1));
            }

            this._downloadHandler.RestartPC();
        }
        #endregion
        #region  Supportive Methods

        private string DownloadFile(string pFileUrl, string pPathToDownload, string pFtpUserName, string pFtpPassword)
        {
            _log.Enter("             DownloadFile()");

            try
            {
                // The name is the URL's last segment, so a URL ending in /updates/core.zip gives
                // core.zip, and the local file gets that same name.
                string fileName = Path.GetFileName(pFileUrl);
                Debug.Assert(fileName != null, "fileName != null");
                pPathToDownload = Path.Combine(pPathToDownload, fileName);

                // Download File
                this._ftpHandler.Download(pFileUrl, pPathToDownload, pFtpUserName, pFtpPassword);

                // Only the name is returned; ProcessFile rebuilds the full paths from it.
                return fileName;
            }
            finally
            {
                _log.Exit("              DownloadFile()");
            }
        }

        /// <summary>
        /// Deletes every top-level file in pPath that matches the search pattern; for example,
        /// "*.zip" removes each archive and leaves subfolders alone.
        /// </summary>
        private static void DeleteExistingFiles(string pPath, string pSearchName)
        {
            _log.Enter("                 DeleteExistingFiles()");

            try
            {
                var downloadFolder = new DirectoryInfo(pPath);
                var previousFiles = downloadFolder.GetFiles(pSearchName).ToList();

                _log.Info("                      [" + previousFiles.Count + "] files found");
                foreach (var file in previousFiles)
                {
                    file.Delete();
                }
            }
            finally
            {
                _log.Exit("                  DeleteExistingFiles()");
            }
        }

        private static void ValidateChecksum(string pFilePath, string pChecksum)
        {
            var stream = new FileStream(pFilePath, FileMode.Open);
            var hashBytes = md5.ComputeHash(stream);
            // The result is upper-case hex without dashes; for example, bytes 0A FF become "0A-FF"
            // and then "0AFF".
            var hash = BitConverter.ToString(hashBytes).Replace("-", string.Empty);
            stream.Close();
            stream.Dispose();

            // The comparison is ordinal and case-sensitive, so the expected checksum has to be
            // upper-case hex to match.
            if (!pChecksum.Equals(hash))
            {
                // Deleted so that the next try downloads the file whole instead of resuming it.
                File.Delete(pFilePath);
                throw new Exception("File [" + pFilePath + "] is possibly corrupt. File checksum doesn't match.");
            }
        }

        private static void EmptyFolder(string pFolderPath)
        {
            _log.Enter("             EmptyFolder()");

            try
            {
                _log.Info("                 FolderPath [" + pFolderPath + "]");
                // Only the folder's contents are removed, first the files and then each subfolder
                // recursively. The folder itself stays, and a missing folder makes GetFiles throw,
                // which ProcessUpdate reports as a failure.
                var path = new DirectoryInfo(pFolderPath);
                path.GetFiles().ToList().ForEach(delegate(FileInfo f) { f.Delete(); });
                path.GetDirectories().ToList().ForEach(delegate(DirectoryInfo f) { f.Delete(true); });
            }
            finally
            {
                _log.Exit("             EmptyFolder()");
            }
        }

        private static void ExtractFiles(string pFilePath, string pExtractToPath)
        {
            _log.Enter("             ExtractFiles()");

            try
            {
                _log.Info("                Files Extracting From [" + pFilePath + "] To [" + pExtractToPath + "]");
                using (var zipFile = ZipFile.Read(pFilePath))
                {
                    _log.Info("using Zip File entries:" + zipFile.Entries.Count);

                    // Every entry is renamed and checked before any is extracted, so one entry
                    // that escapes the target folder stops the package before anything is written.
                    for (int i = 0; i < zipFile.Entries.Count; i++)
                    {
                        _log.Info("B4 Filename:" + zipFile[i].FileName);
                        // Strips the first path segment, so pkg/bin/a.dll becomes bin/a.dll. The
                        // index comes from the name before backslashes are replaced, so a name
                        // with no forward slash gives -1 + 1 = 0 and loses nothing.
                        zipFile[i].FileName = zipFile[i].FileName.Replace('\\', '/').Remove(0, zipFile[i].FileName.IndexOf('/') + 1);
                        _log.Info("AF Filename:" + zipFile[i].FileName);
                        if (!IsInsideFolder(pExtractToPath, zipFile[i].FileName))
                        {
                            throw new InvalidDataException("Entry [" + zipFile[i].FileName + "] in [" + pFilePath + "] points outside of [" + pExtractToPath + "].");
                        }
                    }
                    _log.Info("process of extracting...");

                    foreach (var entry in zipFile)
                    {
                        _log.Info("entry: extract to path:" + pExtractToPath);
                        // Existing files are overwritten without a prompt, which matters because
                        // core and custom share this folder.
                        entry.Extract(pExtractToPath, ExtractExistingFileAction.OverwriteSilently);
                    }

                    _log.Info("command:" + Settings.Default.ApplicationToBeStartedOnExit +" parameters:"+ Settings.Default.ParametersForSetPermissions.Replace("{PATH}", pExtractToPath));
                    // Starts the configured program with {PATH} in its arguments replaced by the
                    // extraction folder; Process.Start returns once the program is launched and
                    // does not wait for it to exit.
                    System.Diagnostics.Process.Start(new ProcessStartInfo(Settings.Default.ApplicationToBeStartedOnExit, Settings.Default.ParametersForSetPermissions.Replace("{PATH}", pExtractToPath)));
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.InnerException + ":" + ex.Message + ":" + ex.Source + ")!!!!!!",ex);
                // Rethrown so that the update is reported failed and not recorded.
                throw;
            }
            finally
            {
                _log.Exit("             ExtractFiles()");
            }
        }

        private static bool IsInsideFolder(string pBaseFolder, string pEntryName)
        {
            // An empty base means the current directory. The trailing separator keeps a sibling
            // folder with a longer name out: base Ext\ rejects Ext2\a.dll, which would match the
            // bare prefix Ext.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(pBaseFolder) ? "." : pBaseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            // GetFullPath resolves ".." segments, so an entry such as ../x.dll lands outside the
            // base and fails the prefix test, which ignores case.
            string targetPath = Path.GetFullPath(Path.Combine(basePath, pEntryName ?? string.Empty));
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static void MoveFile(string pSourceFilePath, string pDestFilePath)
        {
            _log.Enter("             MoveFile()");

            try
            {
                _log.Info("                 Moving File From [" + pSourceFilePath + "] To [" + pDestFilePath + "]");
                // File.Move throws when the destination already exists, so an older copy with the
                // same name is deleted first.
                if (File.Exists(pDestFilePath))
                    File.Delete(pDestFilePath);
                File.Move(pSourceFilePath, pDestFilePath);
            }
            finally
            {
                _log.Exit("             MoveFile()");
            }
        }
        #endregion
    }
}
