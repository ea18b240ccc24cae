/*
 * Checks how ManifestParser turns v.v text into a Manifest: a self version, a start state and
 * bracketed entries, separated by semicolons, with line breaks allowed between parts. A malformed
 * manifest yields null rather than a partial result.
 */
using Xunit;
using Version = Launcher.Version;

namespace Prelauncher.Tests
{
    public class ManifestParserTests
    {
        [Fact]
        public void DeserializeReadsEntriesUnderBothBases()
        {
            // NORMAL entries carry state, ID, download path, install path and version; DELETE
            // entries carry only state, ID and install path.
            string v = "1.2.3;\nHALT;\n[{NORMAL,7,files/app.exe,bin/app.exe,2.0.1},\n{DELETE,8,old/gone.txt}]\n";
            Manifest m = ManifestParser.Deserialize(v, "http://updates/", "POS/L/");
            Assert.False(m.SelfVersion > new Version("1.2.3") || m.SelfVersion < new Version("1.2.3"));
            Assert.Equal(WaitStates.HALT, m.StartState);
            Assert.Equal(2, m.Files.Count);
            vFile normal = m.getVFileByID(7);
            Assert.Equal(DownloadStates.NORMAL, normal.DownloadState);
            // The download path is joined to the first base, and the install path to the second to
            // form CompleteInstallDirectory.
            Assert.Equal("http://updates/files/app.exe", normal.DownloadDirectory);
            Assert.Equal("bin/app.exe", normal.InstallDirectory);
            Assert.Equal("POS/L/bin/app.exe", normal.CompleteInstallDirectory);
            Assert.False(normal.FileVersion > new Version("2.0.1") || normal.FileVersion < new Version("2.0.1"));
            vFile delete = m.getVFileByID(8);
            Assert.Equal(DownloadStates.DELETE, delete.DownloadState);
            Assert.Equal("POS/L/old/gone.txt", delete.CompleteInstallDirectory);
        }

        /// <summary>
        /// Rejected cases: a NORMAL entry with only three fields, install paths that climb out with
        /// ../, and an unknown state.
        /// </summary>
        [Theory]
        [InlineData("1.0.0;CONTINUE;[{NORMAL,1,app.exe}]")]
        [InlineData("1.0.0;CONTINUE;[{NORMAL,1,x,../x,1.0.0}]")]
        [InlineData("1.0.0;CONTINUE;[{DELETE,1,../x}]")]
        [InlineData("1.0.0;CONTINUE;[{FORCE,1,x}]")]
        public void DeserializeRefusesTruncatedEscapingOrUnknownEntries(string v)
        {
            Assert.Null(ManifestParser.Deserialize(v, "http://updates/", "POS/L/"));
        }
    }
}
