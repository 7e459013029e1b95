// Stand-in update server: answers /restapi/checkNew from the --releases folder (packages named
// <app>_V<version>_<kind>.zip) and serves the packages under /releases/.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace StandInServer
{
    public partial class Server
    {
        private static readonly Regex PackageName = new Regex(@"^(?<app>[^_]+)_V(?<version>\d+(\.\d+)*)_(?<kind>[^_.]+)\.zip$", RegexOptions.IgnoreCase);

        private void RegisterUpdate()
        {
            routes["/restapi/checkNew"] = CheckNew;
        }

        /// <summary>The newest package above the asked version, or an empty body when there is none.</summary>
        private object CheckNew(Request r)
        {
            Version.TryParse(r.Query["ver"] ?? "", out var asked);
            var newest = Packages(r.Query["app"]).Where(p => asked == null || p.Version > asked).OrderByDescending(p => p.Version).FirstOrDefault();
            if (newest.Path == null) return new RawReply { Data = new byte[0], ContentType = "application/json" };
            string md5;
            using (var hash = MD5.Create())
            using (var stream = File.OpenRead(newest.Path))
                md5 = BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            string name = Path.GetFileName(newest.Path);
            // versionName goes last and the body ends in "}: UpdateShell reads the version from there by position.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                version = newest.Version.ToString(), fileSize = new FileInfo(newest.Path).Length, fileMD5 = md5, fileDesc = name,
                urls = new[] { BaseUrl + "/releases/" + name }, versionName = newest.Version + "_" + newest.Kind
            });
        }

        private (string Path, Version Version, string Kind)[] Packages(string app)
        {
            if (options.ReleaseFolder == null || !Directory.Exists(options.ReleaseFolder)) return new (string, Version, string)[0];
            return Directory.GetFiles(options.ReleaseFolder)
                .Select(f => (File: f, Match: PackageName.Match(Path.GetFileName(f))))
                .Where(x => x.Match.Success && (app == null || string.Equals(x.Match.Groups["app"].Value, app, StringComparison.OrdinalIgnoreCase)))
                .Select(x => (x.File, Version.Parse(x.Match.Groups["version"].Value), x.Match.Groups["kind"].Value)).ToArray();
        }

        private object ServeRelease(string name)
        {
            string path = options.ReleaseFolder == null ? null : Path.Combine(options.ReleaseFolder, Path.GetFileName(name));
            if (path == null || !File.Exists(path) || !PackageName.IsMatch(Path.GetFileName(name)))
                return NotFound();
            return new RawReply { Data = File.ReadAllBytes(path), ContentType = "application/zip" };
        }
    }
}
