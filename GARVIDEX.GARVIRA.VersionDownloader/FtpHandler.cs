/*
 * Transfers single files over FTP in binary mode with five-minute timeouts, building a fresh
 * request for each transfer in the shared _ftp field. Download resumes a partial local file by
 * asking the server to start at the local file's length and appending from there, and it logs and
 * rethrows any failure. UploadFile streams a local file to the server in 2048-byte chunks and has
 * no logging or exception handling of its own. Both methods overwrite _ftp, so one instance must
 * not run two transfers at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.VersionDownloader
{
    
    internal class FtpHandler
    {
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private FtpWebRequest _ftp;

        /// <summary>
        /// A new request is built for each transfer because an FtpWebRequest serves only one
        /// operation. 300000 ms is five minutes, for both the overall timeout and the read/write
        /// timeout.
        /// </summary>
        private void SetFtpUri(string pFtpPath, string pFtpUserName, string pFtpPassword)
        {
            _ftp = (FtpWebRequest) WebRequest.Create(new Uri(pFtpPath));
            _ftp.UseBinary = true;
            _ftp.Credentials = new NetworkCredential(pFtpUserName, pFtpPassword);
            _ftp.ReadWriteTimeout = 300000;
            _ftp.Timeout = 300000;
        }

        internal void Download(string pFtpPath, string pLocalPath, string pFtpUserName, string pFtpPassword)
        {
            Log.Enter("                Download()");
            try
            {
                var fileInfo = new FileInfo(pLocalPath);
                long offset;
                FileMode fileMode;

                // Resume example: a 10240-byte partial file gives offset 10240 and append mode, so
                // only the remaining bytes are fetched and added to its end.
                if (!fileInfo.Exists)
                {
                    fileMode = FileMode.Create;
                    offset = 0;
                    Log.Info("                     Downloading From [" + pFtpPath + "] To [" + pLocalPath + "]");
                }
                else
                {
                    offset = fileInfo.Length;
                    fileMode = FileMode.Append;
                    Log.Info("                     Resuming Download From [" + pFtpPath + "] To [" + pLocalPath + "] at offset " + offset);
                }

                const int bufferSize = 2048;
                var buffer = new byte[bufferSize];

                // The local file is opened before the request, so a new target is created empty
                // even if the connection then fails, and the next call resumes at offset 0.
                using (FileStream localFileStream = new FileStream(pLocalPath, fileMode, FileAccess.Write))
                {
                    SetFtpUri(pFtpPath,pFtpUserName,pFtpPassword);
                    _ftp.Method = WebRequestMethods.Ftp.DownloadFile;
                    _ftp.ContentOffset = offset;
                    
                    using (var response = (FtpWebResponse) _ftp.GetResponse())
                    {
                        using (Stream remoteFileStream = response.GetResponseStream())
                        {
                            Debug.Assert(remoteFileStream != null, "reader != null");
                            int bytesRead = remoteFileStream.Read(buffer, 0, bufferSize);
                            while (bytesRead > 0)
                            {
                                localFileStream.Write(buffer, 0, bytesRead);
                                bytesRead = remoteFileStream.Read(buffer, 0, bufferSize);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("                Caught Exception: [" + ex.Message + "]", ex);
                Log.Error("                Inner Exception: [" + ex.InnerException + "]");
                // Rethrown so the caller sees the failure, and the partial file is kept so a later
                // call can resume.
                throw;
            }
            finally
            {
                Log.Exit("                Download()");
            }
        }

        internal void UploadFile(string pFtpPath, string pLocalPath, string pFtpUserName, string pFtpPassword)
        {
            var file = new FileInfo(pLocalPath); //path of the file
            SetFtpUri(pFtpPath, pFtpUserName, pFtpPassword);

            // With KeepAlive false, the control connection closes once the upload finishes.
            _ftp.KeepAlive = false;
            _ftp.Method = WebRequestMethods.Ftp.UploadFile;
            _ftp.ContentLength = file.Length;

            const int bufferSize = 2048;
            var buffer = new byte[bufferSize];

            using (FileStream fileStream = file.OpenRead())
            using (Stream ftpStream = _ftp.GetRequestStream())
            {
                int bytesRead = fileStream.Read(buffer, 0, bufferSize);
                while (bytesRead > 0)
                {
                    ftpStream.Write(buffer, 0, bytesRead);
                    bytesRead = fileStream.Read(buffer, 0, bufferSize);
                }
                fileStream.Close();
                ftpStream.Close();
            }
        }
    }
}
