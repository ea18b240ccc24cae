/*
 * Works out which files need downloading. It fetches the remote manifest "v.v" and parses it, then
 * checks the install directory tree and the local manifest. Missing folders cause the install tree
 * to be wiped and rebuilt, and everything is downloaded. A missing or unreadable local manifest
 * also causes everything to be downloaded. Otherwise only DELETE entries, missing files and newer
 * versions are selected. Each non-empty result ends with a FORCE entry for "v.v", so the new
 * manifest replaces the local one once the other downloads finish.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Prelauncher
{
    class DskUtil
    {
        /// <summary>
        /// Paths are built by plain string concatenation, so an override must end with a slash.
        /// </summary>
        internal static string DownloadBase = Environment.GetEnvironmentVariable("PRELAUNCHER_DOWNLOAD_BASE") ?? "https://updates.example/launcher/";
        /// <summary>
        /// Recomputed on each access from InstallSuperBase, for example "C:/POS/" gives
        /// "C:/POS/L/".
        /// </summary>
        internal static string InstallBase => InstallSuperBase + "L/";
        internal static string InstallSuperBase = Environment.GetEnvironmentVariable("PRELAUNCHER_INSTALL_BASE") ?? @"C:/POS/";

        /// <summary>
        /// This list is static and shared across calls, and each ChckDsk call in the update branch
        /// adds to it.
        /// </summary>
        private static List<vFile> DownloadList = new List<vFile>();

        /// <summary>
        /// Copies the manifest's entries and appends the "v.v" entry last, so the manifest is only
        /// replaced after every other download has succeeded.
        /// </summary>
        private static List<vFile> AllFiles(Manifest Master)
        {
            List<vFile> returns = new List<vFile>();
            Master.Files.ForEach(x => returns.Add(x));
            //If any errors occur in downloading, just redownload the version file
            returns.Add(new vFile { DownloadState = DownloadStates.FORCE, DownloadDirectory = DownloadBase + "v.v", InstallDirectory = "v.v", CompleteInstallDirectory = InstallBase + "v.v" });
            return returns;
        }
        /// <summary>
        /// If the remote manifest fails to parse, this returns an empty list, so nothing is changed
        /// on disk.
        /// </summary>
        internal static List<vFile> ChckDsk()//Check Disk (files)
        {
            string DownloadedFile = DownloadService.DownloadLauncherVersionFile(DownloadBase + "v.v");
            Manifest DownloadedFileSystem = ManifestParser.Deserialize(DownloadedFile, DownloadBase, InstallBase);
            if (DownloadedFileSystem == null)
                return new List<vFile>();
            // The parser does not set BaseInstallDirectory, and DiskDirectories and
            // CreateDirectories both read it.
            DownloadedFileSystem.BaseInstallDirectory = InstallBase;
            if (!DiskDirectories(DownloadedFileSystem))
            {
                // This removes the whole install tree recursively, but only when InstallSuperBase
                // exists, before the folders are recreated empty.
                DeleteDirectory(DownloadedFileSystem);
                CreateDirectories(DownloadedFileSystem);
                return AllFiles(DownloadedFileSystem);
            }
            else
            {
                // A throwaway entry lets FileStable test InstallBase + "v.v".
                vFile v = new vFile();
                v.InstallDirectory = "v.v";
                //If the version file doesn't exist the system has no idea
                if (!FileStable(v))
                    return AllFiles(DownloadedFileSystem);
                //Since the version file exists, read the local version file
                string LocalFile = DownloadService.ReadLocalLauncherVersionFile(InstallBase + "v.v");
                Manifest LocalFileSystem = ManifestParser.Deserialize(LocalFile, DownloadBase, InstallBase);
                if (LocalFileSystem == null)
                    return AllFiles(DownloadedFileSystem);
                //Check the downloaded file to see what needs changes
                foreach (vFile file in DownloadedFileSystem.Files)
                {
                    // DELETE entries are always queued, and files missing on disk are queued
                    // whatever their version.
                    if (file.DownloadState == DownloadStates.DELETE || !FileStable(file))
                    {
                        DownloadList.Add(file);
                        continue;
                    }
                    // Local entries are matched by DependancyID, not by path. If no local entry
                    // matches, the method receives null and the file is queued. Remote 1.2.0
                    // against local 1.1.5 is queued, while equal versions are not.
                    if (UpdateNeeded(file, LocalFileSystem.getVFileByID(file.DependancyID)))
                    {
                        DownloadList.Add(file);
                    }
                }
                // The selected entries are wrapped in a Manifest only so that AllFiles can append
                // the "v.v" entry.
                return AllFiles(new Manifest(DownloadList));
            }
        }
        private static bool DiskStable(Manifest V)
        {
            if (V == null) return false;
            //Check for directory stability
            if (!DiskDirectories(V)) return false;
            //Everything passed, the disk must be stable
            return true;
        }
        private static bool UpdateNeeded(vFile Newest, vFile Current)
        {
            return Current == null || Newest.FileVersion > Current.FileVersion;
        }
        /// <summary>
        /// Checks the base folder and each entry's parent folder. For example, "bin/x.dll" checks
        /// BaseInstallDirectory + "bin/", and a top-level file checks the base itself.
        /// </summary>
        private static bool DiskDirectories(Manifest V)
        {
            if (V == null) return false;
            if (Directory.Exists(V.BaseInstallDirectory))
            {
                foreach (vFile file in V.Files)
                {
                    if (!Directory.Exists(V.BaseInstallDirectory + file.PartialInstallDirectory))
                    {
                        return false;
                    }
                }
            } else return false;
            return true;
        }
        /// <summary>
        /// Tests InstallBase + InstallDirectory, which matches CompleteInstallDirectory because the
        /// parser is given InstallBase.
        /// </summary>
        private static bool FileStable(vFile file)
        {
            return File.Exists(InstallBase + file.InstallDirectory);
        }
        private static void DeleteDirectory(Manifest V)
        {
            if (Directory.Exists(InstallSuperBase))
                if (Directory.Exists(V.BaseInstallDirectory))
                    Directory.Delete(V.BaseInstallDirectory, true);
        }
        /// <summary>
        /// Directory.CreateDirectory also creates any missing intermediate folders.
        /// </summary>
        private static void CreateDirectories(Manifest V)
        {
            Directory.CreateDirectory(V.BaseInstallDirectory);
            foreach (vFile file in V.Files)
            {
                if (!Directory.Exists(V.BaseInstallDirectory + file.PartialInstallDirectory))
                    Directory.CreateDirectory(V.BaseInstallDirectory + file.PartialInstallDirectory);
            }
        }
    }
}
