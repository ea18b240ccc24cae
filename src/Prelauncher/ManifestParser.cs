/*
 * Turns manifest text into a Manifest. It reads a flat token stream made of the manifest version,
 * then the start state, then the file entries. Any failure discards the whole manifest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Version = Launcher.Version;

namespace Prelauncher
{
    internal class ManifestParser
    {
        /// <summary>
        /// Any exception, such as a missing token, an ID outside 0 to 255, an unknown entry state
        /// or a path that leaves the install folder, makes this method return null.
        /// </summary>
        internal static Manifest Deserialize(string v, string baseDownloadDirectory, string baseInstallDirectory)
        {
            try
            {
                Manifest ret = new Manifest();
                // Splitting on braces, brackets, commas, semicolons and newlines throws away all
                // layout, so only the order of the tokens matters.
                List<string> lines = v.Split(new char[] { '{', '}', '[', ']', '\n', ';', ',' }).ToList();
                for (int i = 0; i < lines.Count; i++)
                {
                    // Trimming also strips the '\r' from Windows line endings.
                    lines[i] = lines[i].Trim();
                    if (string.IsNullOrWhiteSpace(lines[i]))
                    {
                        // Setting i to -1 restarts the scan from index 0 after each removal,
                        // because the loop then increments i to 0.
                        lines.RemoveAt(i);
                        i = -1;
                        continue;
                    }
                }
                ret.SelfVersion = new Version(lines[0]);
                lines.RemoveAt(0);
                lines[0] = lines[0].Replace(";", "");
                // An unrecognised start-state token is stored as ERROR rather than causing a
                // failure.
                if (lines[0] == WaitStates.CONTINUE.ToString())
                    ret.StartState = WaitStates.CONTINUE;
                else if (lines[0] == WaitStates.HALT.ToString())
                    ret.StartState = WaitStates.HALT;
                else ret.StartState = WaitStates.ERROR;
                lines.RemoveAt(0);//Remove the WaitState position
                ret.Files = new List<vFile>();
                // Each pass consumes tokens from the front of the list, and i is reset so the loop
                // continues while more than one token remains. A single leftover token at the end
                // is not read.
                for (int i = 0; i < lines.Count; i++)
                {
                    vFile sVFile = new vFile();
                    // A NORMAL entry has five tokens: state, ID, download path, install path and
                    // version, for example "NORMAL,3,app.exe,app.exe,1.2.0".
                    if (lines[0] == DownloadStates.NORMAL.ToString())
                    {
                        sVFile.DownloadState = DownloadStates.NORMAL;
                        sVFile.DependancyID = Convert.ToByte(lines[1]);
                        sVFile.DownloadDirectory = baseDownloadDirectory + lines[2];
                        sVFile.InstallDirectory = lines[3];
                        sVFile.CompleteInstallDirectory = InstallPath(baseInstallDirectory, lines[3]);
                        sVFile.FileVersion = new Version(lines[4]);
                        lines.RemoveRange(0, 5);
                    }
                    else if (lines[0] == DownloadStates.DELETE.ToString())
                    {
                        sVFile.DownloadState = DownloadStates.DELETE;
                        sVFile.DependancyID = Convert.ToByte(lines[1]);
                        sVFile.InstallDirectory = lines[2];
                        sVFile.CompleteInstallDirectory = InstallPath(baseInstallDirectory, lines[2]);
                        lines.RemoveRange(0, 3);
                    }
                    else throw new InvalidDataException("Unknown entry state: " + lines[0]);
                    i = 0;//Reset incrementor
                    ret.Files.Add(sVFile);
                }
                return ret;
            } catch
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the base and the combined path to absolute form and rejects a relative path
        /// that escapes the base. For example, "C:/POS/L/" + "../x.exe" resolves to C:\POS\x.exe,
        /// which is outside C:\POS\L\, so it throws. The unresolved concatenation is what gets
        /// returned.
        /// </summary>
        private static string InstallPath(string baseInstallDirectory, string relative)
        {
            string combined = baseInstallDirectory + relative;
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseInstallDirectory) ? "." : baseInstallDirectory);
            // The trailing separator stops a sibling folder such as "L2" from passing the prefix
            // test.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Install path lies outside the install directory.");
            return combined;
        }
    }
}
