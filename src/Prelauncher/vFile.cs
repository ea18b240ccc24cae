/*
 * Describes one manifest entry: its download and install paths, version, ID and state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Version = Launcher.Version;

namespace Prelauncher
{
    /// <summary>
    /// The parser produces only NORMAL and DELETE, and AllFiles adds FORCE. DownloadFiles treats
    /// every state except DELETE as a download.
    /// </summary>
    enum DownloadStates
    {
        NORMAL  = 0,
        DELETE  = 1,
        FORCE   = 2,
        SKIP    = 3
    }

    internal class vFile
    {
        internal string InstallDirectory { get; set; }
        internal string CompleteInstallDirectory { get; set; }
        internal string DownloadDirectory { get; set; }
        internal DownloadStates DownloadState { get; set; }
        internal Version FileVersion { get; set; }
        internal byte DependancyID { get; set; }

        /// <summary>
        /// Returns the folder part of InstallDirectory with a trailing slash, so "bin/lib/a.dll"
        /// gives "bin/lib/" and "a.dll" gives "".
        /// </summary>
        internal string PartialInstallDirectory
        {
            get
            {
                List<string> sections = InstallDirectory.Split('/').ToList();
                sections.RemoveAt(sections.Count - 1);
                string returns = "";
                sections.ForEach(x => returns += x + "/");
                return returns;
            }
        }
    }
}
