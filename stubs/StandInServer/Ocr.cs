// Stand-in for the cloud OCR services (Baidu token and business-card calls, Tencent BusinessCardOCR):
// the image is read with Debian's tesseract and its lines are sorted into card fields.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public partial class Server
    {
        private readonly HashSet<string> ocrTokens = new HashSet<string>();

        /// <summary>The card fields in Baidu's names, with the Tencent label of each.</summary>
        private static readonly (string Baidu, string Tencent)[] Fields =
        {
            ("NAME", "姓名"), ("MOBILE", "手机"), ("TEL", "电话"), ("FAX", "传真"), ("EMAIL", "邮箱"),
            ("URL", "网址"), ("TITLE", "职位"), ("COMPANY", "公司"), ("ADDR", "地址"), ("PC", "邮编")
        };

        private void RegisterOcr()
        {
            routes["/oauth/2.0/token"] = BaiduToken;
            routes["/rest/2.0/ocr/v1/business_card"] = BaiduBusinessCard;
            routes["/"] = TencentAction;
        }

        private object BaiduToken(Request request)
        {
            // Only grant_type and a non-empty client_id are checked here, and client_secret is
            // ignored; Baidu rejects an unknown client id or a wrong secret.
            if (request.Query["grant_type"] != "client_credentials" || string.IsNullOrEmpty(request.Query["client_id"]))
                return new { error = "invalid_client", error_description = "unknown client id" };
            string token = Guid.NewGuid().ToString("N");
            ocrTokens.Add(token);
            return new { access_token = token, expires_in = 2592000 };
        }

        private object BaiduBusinessCard(Request request)
        {
            // Tokens stay valid for as long as the process runs, unlike Baidu's, which lapse after
            // expires_in seconds.
            if (!ocrTokens.Contains(request.Query["access_token"] ?? ""))
                return new { error_code = 110, error_msg = "Access token invalid or no longer valid" };
            var image = HttpUtility.ParseQueryString(request.Text)["image"];
            var fields = Recognise(image);
            if (fields == null) return new { error_code = 216201, error_msg = "image format error" };
            var result = new JObject();
            foreach (var field in Fields) result[field.Baidu] = new JArray(fields.Where(f => f.Key == field.Baidu).Select(f => f.Value));
            return new JObject { ["log_id"] = DateTime.Now.Ticks, ["words_result_num"] = fields.Count, ["words_result"] = result };
        }

        private object TencentAction(Request request)
        {
            string requestId = Guid.NewGuid().ToString();
            // No request signature or credentials are checked in this stub, unlike Tencent Cloud,
            // which rejects an unsigned or wrongly signed request.
            if (request.Headers["X-TC-Action"] != "BusinessCardOCR")
                return TencentError(requestId, "InvalidAction", "unknown action");
            var fields = Recognise((string)JObject.Parse(request.Text)["ImageBase64"]);
            if (fields == null) return TencentError(requestId, "FailedOperation.ImageDecodeFailed", "image decode failed");
            // Every ItemCoord is all zeros and Angle is always 0, whereas Tencent reports where
            // each piece of text lies and how far the image is rotated.
            var infos = fields.Select(f => new JObject
            {
                ["Name"] = Fields.First(x => x.Baidu == f.Key).Tencent,
                ["Value"] = f.Value,
                ["ItemCoord"] = new JObject { ["X"] = 0, ["Y"] = 0, ["Width"] = 0, ["Height"] = 0 }
            });
            return new JObject { ["Response"] = new JObject { ["BusinessCardInfos"] = new JArray(infos), ["Angle"] = 0, ["RequestId"] = requestId } };
        }

        private static object TencentError(string requestId, string code, string message)
        {
            return new JObject { ["Response"] = new JObject { ["Error"] = new JObject { ["Code"] = code, ["Message"] = message }, ["RequestId"] = requestId } };
        }

        /// <summary>The recognised fields in reading order, or null when the image cannot be read.</summary>
        private static List<KeyValuePair<string, string>> Recognise(string base64)
        {
            byte[] data;
            try { data = Convert.FromBase64String(base64 ?? ""); }
            catch (FormatException) { return null; }
            if (data.Length == 0) return null;
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, data);
                var start = new ProcessStartInfo("tesseract", "\"" + file + "\" stdout")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
                };
                // One thread: tesseract's OpenMP threads spin while waiting for each other, and on a busy
                // machine one picture then takes seconds, past the Baidu engine's 4 s request timeout.
                start.EnvironmentVariables["OMP_THREAD_LIMIT"] = "1";
                string text;
                using (var process = Process.Start(start))
                {
                    process.ErrorDataReceived += (s, e) => { };
                    process.BeginErrorReadLine();
                    text = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0) return null;
                }
                return Classify(text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static readonly Regex Label = new Regex(@"^(?<label>[^:：]{1,12})[:：]\s*(?<value>.+)$");

        /// <summary>Sorts card lines into fields by their label or their shape; the first unsorted line is the name.</summary>
        internal static List<KeyValuePair<string, string>> Classify(IEnumerable<string> lines)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (var line in lines)
            {
                string value = line, label = "";
                var match = Label.Match(line);
                if (match.Success && !line.Contains("://")) { label = match.Groups["label"].Value.ToLowerInvariant(); value = match.Groups["value"].Value.Trim(); }
                string digits = new string(value.Where(char.IsDigit).ToArray());
                string key;
                if (value.Contains("@")) key = "EMAIL";
                else if (Regex.IsMatch(value, @"^(https?://|www\.)", RegexOptions.IgnoreCase)) key = "URL";
                else if (label.Contains("fax") || label.Contains("传真")) key = "FAX";
                else if (label.Contains("mob") || label.Contains("cell") || label.Contains("手机") || Regex.IsMatch(digits, @"^(86)?1\d{10}$") && digits.Length * 2 > value.Length) key = "MOBILE";
                else if (digits.Length >= 7 && digits.Length * 2 > value.Length) key = "TEL";
                else if (label.Contains("zip") || label.Contains("post") || label.Contains("邮编")) key = "PC";
                else if (Regex.IsMatch(value, @"(公司|集团|\b(co|ltd|inc|corp|company|group|gmbh|llc)\b)", RegexOptions.IgnoreCase)) key = "COMPANY";
                else if (label.Contains("add") || label.Contains("地址") || Regex.IsMatch(value, @"(路|街|号|\b(road|rd|street|st|avenue|ave|floor|district)\b)", RegexOptions.IgnoreCase)) key = "ADDR";
                else if (Regex.IsMatch(value, @"(经理|总监|主管|工程师|总裁|\b(manager|director|engineer|ceo|cto|president|officer|sales|consultant)\b)", RegexOptions.IgnoreCase)) key = "TITLE";
                else if (!fields.Any(f => f.Key == "NAME")) key = "NAME";
                else continue;
                // An address never holds a space; OCR sometimes puts one after a dot.
                if (key == "EMAIL" || key == "URL") value = Regex.Replace(value, @"\s+", "");
                fields.Add(new KeyValuePair<string, string>(key, value));
            }
            return fields;
        }
    }
}
