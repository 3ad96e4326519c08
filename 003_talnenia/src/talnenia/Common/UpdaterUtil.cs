/*
 * Static helpers that fetch update files over HTTP, check them against an expected size and
 * SHA-256 hash, and do small file chores for the updater. Every download goes through
 * DownloadClientFile, which sends a HEAD request and fetches only when the server's Last-Modified
 * time is newer than the local file's. The DownloadFile overloads decide whether the local file is
 * deleted first, which forces a fetch. ValidateFile deletes any existing file that fails its
 * checks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Management;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using talnenia.Controller;
using Newtonsoft.Json.Linq;

namespace talnenia.Common
{
    public static class UpdaterUtil
    {
        private static readonly object _locker = new object();
        static bool _bUpdated = false;
        static string sError = "";
        public static bool Updated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _bUpdated; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _bUpdated = value; }
        }
        public static string Error
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return sError; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { sError = value; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownloadUpdate(string updateUrl)
        {
            // The target path is built even for an empty URL; with a URL, the existing updater
            // file is deleted and fetched again through the two-argument DownloadFile.
            string updaterFile = Path.Combine(TalneniaFolderPaths.UpdaterFolder, SmartUpdaterConstants.talneniaUpdaterFile);
            if (string.IsNullOrEmpty(updateUrl))
            { 
            Error = "No update required";
                return false;
            }
            return DownloadFile(updateUrl, updaterFile);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownloadFile(string updateUrl, string updaterFile)
        {
            if (!string.IsNullOrEmpty(updateUrl))
            { 
                // Deleting first makes GetLastWriteTime in DownloadClientFile return the earliest
                // file time for a missing file, so the HEAD comparison always chooses to download.
                CommonUtil.DeleteFile(updaterFile);
                return DownloadClientFile(updateUrl, updaterFile);
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownloadFile(string updateUrl, string FileName, bool delete = false)
        {
            if (!string.IsNullOrEmpty(updateUrl))
            {
                if (delete)
                {
                    CommonUtil.DeleteFile(FileName);
                }
                return DownloadClientFile(updateUrl, FileName);
            }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyFile(string source, string destination, string fileName)
        {
            source = Path.Combine(source, fileName);
            destination = Path.Combine(destination, fileName);
            // File.Copy without overwrite throws when the destination exists, hence the delete
            // first; a copy error is swallowed, leaving the destination deleted.
            CommonUtil.DeleteFile(destination);

            try
            {
                File.Copy(source, destination);
            }
            catch { }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveReadOnlyAttribute(string file)
        {
            try
            {
                FileAttributes attributes = File.GetAttributes(file);
                // Clears only the ReadOnly bit and keeps the rest, so ReadOnly | Archive becomes
                // Archive; errors such as a missing file are ignored.
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attributes = attributes & ~FileAttributes.ReadOnly;
                    File.SetAttributes(file, attributes);
                }
            }
            catch { }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownloadAndValidateFile(string updateUrl, string updaterFile, long size, string iniSHA256)
        {
            try
            {
                // A valid existing file is accepted with no network access; an invalid one has
                // already been deleted by ValidateFile, so the download starts clean and is
                // validated again.
                if (ValidateFile(updaterFile, size, iniSHA256))
				{
                	return true;
				}
                else if ( DownloadFile(updateUrl, updaterFile) && ValidateFile(updaterFile, size, iniSHA256))
				{
                	return true;
				}
            }
            catch { }
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ValidateFile(string updaterFile, long size, string iniSHA256)
        {
            bool fileValid = false;

            try
            {
                if (File.Exists(updaterFile))
                {
                    FileInfo fi = new FileInfo(updaterFile);
                    if (fi.Length == size)
                    {
                        SHA256 sha256 = SHA256.Create();
                        using (FileStream fileStream = new FileStream(updaterFile, FileMode.Open))
                        {
                            fileStream.Position = 0;
                            // BitConverter gives uppercase pairs joined by dashes, so bytes 0xAB
                            // 0x01 give "AB-01" and then "AB01"; Equals is ordinal and
                            // case-sensitive, so the expected hash must be uppercase hex.
                            if (BitConverter.ToString(sha256.ComputeHash(fileStream)).Replace("-", string.Empty).Equals(iniSHA256))
                            {
                                fileValid = true;
                            }
                        }
                    }
                    // Runs after the using block has closed the stream, so the delete does not hit
                    // an open file; a missing file returns false with nothing deleted.
                    if (!fileValid)
                    {
                        CommonUtil.DeleteFile(updaterFile);
                    }
                }
            }
            catch { }
            
            return fileValid;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool DownloadClientFile(string URL, string FileName)
        {
            // A missing file gives the earliest file time instead of throwing; this call and
            // Create are outside the try, so an invalid path or URL throws to the caller.
            var OldDateTime = File.GetLastWriteTime(FileName).ToUniversalTime(); // get file's date time
            var req = (HttpWebRequest)HttpWebRequest.Create(URL);
            req.Method = "HEAD";

            try
            {
                using (var resp = (HttpWebResponse)req.GetResponse())
                {
                    // Both times are in UTC; a local file at least as new as the server's returns
                    // true without downloading.
                    if (resp.LastModified.ToUniversalTime() > OldDateTime) // it means we need to download
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                        using (WebClient wb = new WebClient())
                        {
                            // Up to three attempts, with each failure logged; after the third, the
                            // method returns false.
                            for (int retry = 0; retry < 3; retry++)
                            {
                                try
                                {
                                    wb.DownloadFile(URL, FileName);
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    Log("Failed to merge and write " + FileName + ": " + ex.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Log(string message, int category = 0, int priority = 0)
        {
            CommonUtil.Log(message, "", "");

            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Log(string message, Exception ex, int category = 0, int priority = 0)
        {
            return Log(message + ": " + ex.ToString(), category, priority);
        }
    }
}
