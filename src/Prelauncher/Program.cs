/*
 * Waits two seconds, updates the install folder from the manifest, and then starts app.exe from it
 * with the argument "auto". Any exception ends the run before the start.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Prelauncher
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(2000);
            List<vFile> files = DskUtil.ChckDsk();
            DownloadService.DownloadFiles(files);
            Process.Start(DskUtil.InstallBase + "app.exe", "auto");
        }
    }
}
