// Stand-in for the outside VFUpdater library. The update server (VFUPDATER_SERVER, default
// http://127.0.0.1:8765/) serves version.txt: the newest version on the first line and, optionally,
// the installer file name on the second. Any folder of static files will do, e.g.
//   python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/VFUpdater/server
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace VFUpdater
{
    public static class UpdateManager
    {
        public static event Action OnNewVersionAvailable;

        private static string installerName;
        private static string downloadedPath;

        private static string Server => (Environment.GetEnvironmentVariable("VFUPDATER_SERVER") ?? "http://127.0.0.1:8765/").TrimEnd('/') + "/";

        /// <summary>Raises OnNewVersionAvailable when the server offers a newer version; any failure is ignored.</summary>
        public static void checkNewVersion(string currentVersion)
        {
            try
            {
                string[] lines;
                using (var client = new WebClient())
                    lines = client.DownloadString(Server + "version.txt").Split('\n').Select(l => l.Trim()).ToArray();
                if (new Version(lines[0]) <= new Version(currentVersion)) return;
                installerName = lines.Length > 1 && lines[1] != "" ? lines[1] : "setup.exe";
            }
            catch (Exception)
            {
                return;
            }
            OnNewVersionAvailable?.Invoke();
        }

        /// <summary>Downloads the offered installer into a temp folder.</summary>
        public static void downloadNewVersion()
        {
            string folder = Path.Combine(Path.GetTempPath(), "VFUpdater");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(installerName));
            using (var client = new WebClient())
                client.DownloadFile(Server + Uri.EscapeDataString(installerName), path);
            downloadedPath = path;
        }

        /// <summary>Reports the downloaded installer as ready; running it is left out on this platform.</summary>
        public static void PrepareInstallUpdate()
        {
            if (downloadedPath != null && File.Exists(downloadedPath))
                Console.WriteLine("Update ready; the installer would run now: " + downloadedPath);
            else
                Console.WriteLine("No downloaded update to install.");
        }
    }
}
