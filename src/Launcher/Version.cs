/*
 * Parses a dotted version string into three short parts and orders two versions by comparing
 * major, then minor, then patch, with the first part that differs deciding the result.
 */
using System;

namespace Launcher
{
    internal struct Version
    {
        private short MajorRevision { get; set; }
        private short MinorRevision { get; set; }
        private short Patch { get; set; }

        internal Version(string version)
        {
            try
            {
                string[] vSections = version.Split('.');
                MajorRevision = Convert.ToInt16(vSections[0]);
                MinorRevision = Convert.ToInt16(vSections[1]);
                Patch = Convert.ToInt16(vSections[2]);
            } catch
            {
                MajorRevision = -100;
                MinorRevision = -100;
                Patch = -100;
            }
        }

        /// <summary>
        /// Returns true when every part is equal. For example, 1.4.0 &gt;= 1.3.9 has equal majors,
        /// and then minor 4 &gt; 3 returns true.
        /// </summary>
        public static bool operator >= (Version v1, Version v2)
        {
            if (v1.MajorRevision > v2.MajorRevision) return true;
            else if (v1.MajorRevision < v2.MajorRevision) return false;
            else
            {
                if (v1.MinorRevision > v2.MinorRevision) return true;
                else if (v1.MinorRevision < v2.MinorRevision) return false;
                else
                {
                    if (v1.Patch > v2.Patch) return true;
                    else if (v1.Patch < v2.Patch) return false;
                    else return true;
                }
            }
        }

        /// <summary>
        /// This mirrors &gt;= with the results swapped at each level, so equal versions also give
        /// true.
        /// </summary>
        public static bool operator <= (Version v1, Version v2)
        {
            if (v1.MajorRevision > v2.MajorRevision) return false;
            else if (v1.MajorRevision < v2.MajorRevision) return true;
            else
            {
                if (v1.MinorRevision > v2.MinorRevision) return false;
                else if (v1.MinorRevision < v2.MinorRevision) return true;
                else
                {
                    if (v1.Patch > v2.Patch) return false;
                    else if (v1.Patch < v2.Patch) return true;
                    else return true;
                }
            }
        }

        /// <summary>
        /// This is the same cascade as &gt;=, except that fully equal versions give false.
        /// UpdateNeeded relies on this, so an unchanged version is not downloaded again.
        /// </summary>
        public static bool operator > (Version v1, Version v2)
        {
            if (v1.MajorRevision > v2.MajorRevision) return true;
            else if (v1.MajorRevision < v2.MajorRevision) return false;
            else
            {
                if (v1.MinorRevision > v2.MinorRevision) return true;
                else if (v1.MinorRevision < v2.MinorRevision) return false;
                else
                {
                    if (v1.Patch > v2.Patch) return true;
                    else if (v1.Patch < v2.Patch) return false;
                    else return false;
                }
            }
        }

        /// <summary>
        /// This mirrors &gt;, and equal versions give false.
        /// </summary>
        public static bool operator < (Version v1, Version v2)
        {
            if (v1.MajorRevision > v2.MajorRevision) return false;
            else if (v1.MajorRevision < v2.MajorRevision) return true;
            else
            {
                if (v1.MinorRevision > v2.MinorRevision) return false;
                else if (v1.MinorRevision < v2.MinorRevision) return true;
                else
                {
                    if (v1.Patch > v2.Patch) return false;
                    else if (v1.Patch < v2.Patch) return true;
                    else return false;
                }
            }
        }
    }
}
