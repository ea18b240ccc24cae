/*
 * Fetches or reads manifest text, then applies a file list in order: it deletes entries marked
 * DELETE and downloads every other entry from DownloadDirectory to CompleteInstallDirectory.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Prelauncher
{
    class DownloadService
    {
        internal static string DownloadLauncherVersionFile(string VersionFileDirectory)
        {
            using (WebClient wc = new WebClient())
            {
                return wc.DownloadString(VersionFileDirectory);
            }
        }
        internal static string ReadLocalLauncherVersionFile(string path)
        {
            using (StreamReader sr = new StreamReader(path))
            {
                return sr.ReadToEnd();
            }
        }
        /// <summary>
        /// Each entry that is not DELETE is downloaded, including FORCE entries.
        /// WebClient.DownloadFile overwrites an existing file. The first exception stops
        /// processing, so the entries after it are left untouched.
        /// </summary>
        internal static void DownloadFiles(List<vFile> files)
        {
            foreach (vFile file in files)
            {
                if (file.DownloadState == DownloadStates.DELETE)
                {
                    File.Delete(file.CompleteInstallDirectory);
                    continue;
                }
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(file.DownloadDirectory, file.CompleteInstallDirectory);
                }
            }
        }
    }
}
