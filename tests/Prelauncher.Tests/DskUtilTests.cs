/*
 * Tests install and update end to end on real folders: one temporary folder acts as the download
 * server, reached through a file URI, and another receives the install. Each test serves files and
 * a v.v manifest into the server folder, then passes the result of DskUtil.ChckDsk to
 * DownloadService.DownloadFiles and checks the installed files.
 */
using System;
using System.IO;
using Xunit;

namespace Prelauncher.Tests
{
    // DskUtil keeps its state in static fields: every test that goes through it stays in this class.
    public class DskUtilTests : IDisposable
    {
        /// <summary>
        /// Both folders end in a slash, so file names are appended by plain concatenation; xUnit
        /// builds a new instance for each test, so each test gets fresh folders.
        /// </summary>
        private readonly string Served = NewFolder();
        private readonly string Installed = NewFolder();

        public DskUtilTests()
        {
            // DskUtil reads its bases from static fields, so they are set again before every test.
            DskUtil.DownloadBase = new Uri(Served).AbsoluteUri;
            DskUtil.InstallSuperBase = Installed;
        }

        public void Dispose()
        {
            // Recursive delete removes everything a test served or installed, including nested
            // folders.
            Directory.Delete(Served, true);
            Directory.Delete(Installed, true);
        }

        [Fact]
        public void FirstInstallDownloadsEveryListedFileAndTheManifest()
        {
            Install();

            foreach (string name in new[] { "app.exe", "top.txt", "data/sub/f.txt", "v.v" })
                Assert.Equal(File.ReadAllText(Served + name), File.ReadAllText(DskUtil.InstallBase + name));
        }

        [Fact]
        public void UpdateDownloadsRaisedOrUnlistedFilesDeletesDeleteEntriesAndRefreshesTheManifest()
        {
            Install();
            // Compared with the installed manifest, app.exe stays at 1.0.0, top.txt rises to
            // 1.0.1, f.txt and the never-installed never.txt are marked DELETE, and extra.txt is
            // new.
            Serve("v.v", "1.0.1;CONTINUE;[{NORMAL,1,app.exe,app.exe,1.0.0},{NORMAL,2,top.txt,top.txt,1.0.1},{DELETE,3,data/sub/f.txt},{DELETE,4,never.txt},{NORMAL,5,extra.txt,extra.txt,1.0.0}]");
            Serve("app.exe", "launcher, not raised");
            Serve("top.txt", "top, raised");
            Serve("extra.txt", "extra");
            // extra.txt already exists locally but is not listed in the local v.v, so the update
            // is expected to overwrite it.
            File.WriteAllText(DskUtil.InstallBase + "extra.txt", "not in the local v.v");

            DownloadService.DownloadFiles(DskUtil.ChckDsk());

            // The version of app.exe did not rise, so it is not fetched again and the text from
            // the first install remains.
            Assert.Equal("launcher", File.ReadAllText(DskUtil.InstallBase + "app.exe"));
            Assert.Equal("top, raised", File.ReadAllText(DskUtil.InstallBase + "top.txt"));
            Assert.False(File.Exists(DskUtil.InstallBase + "data/sub/f.txt"));
            Assert.Equal("extra", File.ReadAllText(DskUtil.InstallBase + "extra.txt"));
            Assert.Equal(File.ReadAllText(Served + "v.v"), File.ReadAllText(DskUtil.InstallBase + "v.v"));
        }

        private void Install()
        {
            Serve("v.v", "1.0.0;CONTINUE;[{NORMAL,1,app.exe,app.exe,1.0.0},{NORMAL,2,top.txt,top.txt,1.0.0},{NORMAL,3,data/sub/f.txt,data/sub/f.txt,1.0.0}]");
            Serve("app.exe", "launcher");
            Serve("top.txt", "top");
            Serve("data/sub/f.txt", "nested");
            DownloadService.DownloadFiles(DskUtil.ChckDsk());
        }

        private void Serve(string name, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Served + name));
            File.WriteAllText(Served + name, text);
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
