/*
 * Runs both update paths against a local release server. The IxlaRix updater shell checks,
 * downloads, unpacks and records the new version. UpdateLib checks status from a settings file and
 * downloads asynchronously, reporting through events. Both tests share one zip package, which is
 * built once under a lock so that parallel tests do not race to create it.
 */
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

namespace IxlaRix.Tests
{
    public class UpdateTests
    {
        private const string Package = "IxlaRix_V2.1.0_full.zip";
        private static readonly object sync = new object();

        /// <summary>A release package on the stand-in update server: a new IxlaRix.exe and a file in a sub-folder.</summary>
        private static string Release()
        {
            lock (sync)
            {
                string path = Path.Combine(StandIn.ReleaseFolder, Package);
                // The package is built only when it is absent, so later calls reuse the same bytes
                // that both tests compare against.
                if (!File.Exists(path))
                    using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                    {
                        using (var writer = new StreamWriter(zip.CreateEntry("IxlaRix.exe").Open())) writer.Write("new build");
                        using (var writer = new StreamWriter(zip.CreateEntry("Lang/en-us.txt").Open())) writer.Write("texts");
                    }
                return path;
            }
        }

        [Fact]
        public void UpdateShellChecksDownloadsAndInstalls()
        {
            string package = Release();
            string program = StandIn.TempFolder();
            File.WriteAllText(Path.Combine(program, "IxlaRix.exe"), "old build");

            string url = IxlaRix.HttpHelper.GetNewSoftWareVersion("1.0.0", 1);
            // The returned URL ends with the package name followed by a quote character, so the
            // quote is part of the string.
            Assert.EndsWith(Package + "\"", url);
            // Splitting on '_' gives "IxlaRix", "V2.1.0" and "full.zip" plus the quote, so element
            // 1 with its leading V removed yields "2.1.0".
            string newVersion = url.Split('_')[1].Remove(0, 1);
            Assert.Equal("2.1.0", newVersion);

            string zip = IxlaRix.HttpHelper.Download(url);
            Assert.Equal(File.ReadAllBytes(package), File.ReadAllBytes(zip));
            // SetPath must come before Decompression, which extracts into the program folder,
            // overwrites the old exe and creates the Lang sub-folder.
            IxlaRix.ZipService.Instance.SetPath(zip, program);
            IxlaRix.ZipService.Instance.Decompression();
            Assert.Equal("new build", File.ReadAllText(Path.Combine(program, "IxlaRix.exe")));
            Assert.Equal("texts", File.ReadAllText(Path.Combine(program, "Lang", "en-us.txt")));

            string versionFile = Path.Combine(program, "Version.xml");
            IxlaRix.XmlHelper.Write(new IxlaRix.SoftwareVersionModel { LocalVersion = newVersion, Scope = 1 }, versionFile);
            // The main program reads the same file with its own model.
            var read = MToolKit.Helper.XmlHelper.Read<IxlaRix.Model.SoftwareVersionModel>(versionFile);
            Assert.Equal("2.1.0", read.LocalVersion);

            // Once the local version equals the released one, the check returns an empty string.
            Assert.Equal("", IxlaRix.HttpHelper.GetNewSoftWareVersion(newVersion, 1));
        }

        [Fact]
        public void UpdateLibChecksAndDownloads()
        {
            string package = Release();
            string program = StandIn.TempFolder();
            File.WriteAllText(program + UpdateLib.UpdateHelper.UpdateSettingPath,
                "<UpdateSetting><UpdateUrl>" + StandIn.Url + "/restapi/checkNew?app=IxlaRix</UpdateUrl><Scope>1</Scope></UpdateSetting>");
            // 2.0.9 is below the released 2.1.0, so an update is reported, while an equal version
            // reports none.
            Assert.True(UpdateLib.UpdateHelper.CheckUpdateStatus("IxlaRix", "2.0.9", program));
            Assert.False(UpdateLib.UpdateHelper.CheckUpdateStatus("IxlaRix", "2.1.0", program));

            // Progress and completion are reported on pool threads, in no fixed order.
            var whole = new ManualResetEventSlim();
            string saved = null;
            var done = new ManualResetEventSlim();
            // The events are static, so these handlers stay attached for both downloads below.
            UpdateLib.HttpHelper.ProgressChanged += (s, e) => { if (e.CurrentValue == 100) whole.Set(); };
            UpdateLib.HttpHelper.DownloadComplete += (s, e) => { saved = e.UpdatePackPath; done.Set(); };
            string target = Path.Combine(program, "package.zip");
            UpdateLib.HttpHelper.DownLoadFile(StandIn.Url + "/releases/" + Package, target);

            Assert.True(done.Wait(30000));
            Assert.Equal(target, saved);
            Assert.True(whole.Wait(30000));
            Assert.Equal(File.ReadAllBytes(package), File.ReadAllBytes(target));

            // A package the server does not have ends the download too, without a path.
            done.Reset();
            UpdateLib.HttpHelper.DownLoadFile(StandIn.Url + "/releases/IxlaRix_V9.9.9_full.zip", target);
            Assert.True(done.Wait(30000));
            Assert.Null(saved);
        }
    }
}
