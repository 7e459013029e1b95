using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using StandInServer;

namespace IxlaRix.Tests
{
    /// <summary>One stand-in server for the whole test run, on a free loopback port.</summary>
    public static class StandIn
    {
        private static readonly Lazy<Server> server = new Lazy<Server>(() =>
        {
            string data = TempFolder();
            // The main program keeps its files under the user's application data: a folder of the test run's own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(data, "appdata")).FullName);
            File.WriteAllText(Path.Combine(data, "org.json"), "{\"companies\":[{\"code\":\"ACME\",\"name\":\"Acme Ltd\",\"admins\":[\"13700000001\"],"
                + "\"root\":{\"name\":\"Acme Ltd\",\"members\":[\"13700000001\"],\"children\":[{\"name\":\"Sales\",\"members\":[\"13700000002\",\"13700000003\"]}]}}]}");
            var s = new Server(new ServerOptions
            {
                OrganizationFile = Path.Combine(data, "org.json"), ClientVersion = "2.1.0",
                AdFolder = Directory.CreateDirectory(Path.Combine(data, "ads")).FullName,
                ReleaseFolder = Directory.CreateDirectory(Path.Combine(data, "releases")).FullName
            });
            s.Start();
            // As the login window does (no Version.xml: the official address) before the main program's services are made.
            Environment.SetEnvironmentVariable("IXLARIX_SERVER_URL", s.BaseUrl);
            IxlaRix.Global.PathHelper.IxlaRixServerUrl = IxlaRix.Global.PathHelper.GetOfficialUrl();
            Environment.SetEnvironmentVariable("IXLARIX_BAIDU_HOST", s.BaseUrl);
            Environment.SetEnvironmentVariable("IXLARIX_TENCENT_ENDPOINT", s.BaseUrl);
            Environment.SetEnvironmentVariable("IXLARIX_UPDATE_URL", s.BaseUrl);
            return s;
        });

        public static Server Server => server.Value;

        /// <summary>The banner pictures and release packages the stand-in serves; empty at start.</summary>
        public static string AdFolder => Server.Options.AdFolder;

        public static string ReleaseFolder => Server.Options.ReleaseFolder;

        public static string Url => Server.BaseUrl;

        public static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "ixlarix-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A white card image with one line of black text per argument.</summary>
        public static string CardImage(params string[] lines)
        {
            string path = Path.Combine(TempFolder(), "card.png");
            using (var bitmap = new Bitmap(1400, 120 + 90 * lines.Length))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font("DejaVu Sans", 36))
            {
                g.Clear(Color.White);
                for (int i = 0; i < lines.Length; i++)
                    g.DrawString(lines[i], font, Brushes.Black, 60, 60 + 90 * i);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }
    }
}
