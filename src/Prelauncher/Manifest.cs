/*
 * Holds one parsed manifest: its own version, start state and file entries, plus a base install
 * folder that the caller sets after parsing.
 */
using System;
using System.Collections.Generic;
using Version = Launcher.Version;

namespace Prelauncher
{
    internal class Manifest
    {
        internal Version SelfVersion { get; set; }
        internal WaitStates StartState { get; set; }
        internal List<vFile> Files { get; set; }
        internal string BaseInstallDirectory { get; set; }

        /// <summary>
        /// This is a linear search that returns the first entry with a matching DependancyID, or
        /// null if there is none.
        /// </summary>
        internal vFile getVFileByID(Byte id)
        {
            foreach (vFile vF in Files)
            {
                if (vF.DependancyID == id)
                    return vF;
            }
            return null;
        }

        internal Manifest() { }
        
        /// <summary>
        /// Used for a subset of entries, and SelfVersion and StartState keep their defaults.
        /// </summary>
        internal Manifest(List<vFile> files)
        {
            Files = files;
        }
    }
}
