/*
 * Checks a server for a newer version and hands the result to the separate Update.exe process.
 * CheckUpdateStatus must run first. It stores the application name, version and run directory in
 * static fields, reads the XML settings, builds the request URL and keeps the raw response.
 * RunUpdateApp then passes that response and directory to Update.exe as Base64 arguments, with
 * name, version and language quoted, after ending any running process named Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

namespace UpdateLib
{
    public static class UpdateHelper
    {
        /// <summary>
        /// Subdirectory of the main application's run directory that holds Update.exe.
        /// </summary>
        public static string UpdateTempDirPath = "Update";

        static List<string> updateFiles = new List<string>() { "MToolKit.MVVM.dll", "Newtonsoft.Json.dll", "System.Net.Http.dll", 
                                                               "System.Windows.Interactivity.dll", "Update.exe", "UpdateLib.dll", "UpdateSetting.xml" };

        static List<string> updateDirs = new List<string>() { "Global" };

        static string mainAppRunDir = String.Empty;

        /// <summary>
        /// Appended to the run directory by plain string concatenation, not Path.Combine, so it has
        /// to start with a path separator.
        /// </summary>
        public static string UpdateSettingPath = "\\UpdateSetting.xml";

        static string currentAppName = String.Empty;

        static string currentAppVer = String.Empty;

        static string requestResult = String.Empty;

        /// <summary>
        /// Returns true whenever the server answered with any non-empty body. An unreachable server
        /// or the five-second timeout gives false, because HttpHelper.Get then returns an empty
        /// string.
        /// </summary>
        public static bool CheckUpdateStatus(string appName, string appVer, string appRunPath)
        {
            mainAppRunDir = appRunPath;
            currentAppName = appName;
            currentAppVer = appVer;
            UpdateSetting config = ReadSetting<UpdateSetting>();
            string url = CombineUrl(config, appVer);
            string result = HttpHelper.Get(url);
            requestResult = result;
            return !string.IsNullOrEmpty(result);
        }

        public static void RunUpdateApp(string language)
        {
            string updateAppRunDir = Path.Combine(mainAppRunDir, UpdateTempDirPath);

            //Base64编码，采用系统默认编码方式
            byte[] bVersionInfo = System.Text.Encoding.Default.GetBytes(requestResult);
            byte[] bMainDir = System.Text.Encoding.Default.GetBytes(mainAppRunDir);

            // Base64 leaves no spaces or quotes in the response and the directory, so each stays
            // one argument; the other three values are quoted instead. The argument order is
            // language, response, name, version, directory.
            string strReStart = QuoteArgument(language) + " " + Convert.ToBase64String(bVersionInfo) + " " + QuoteArgument(currentAppName) + " " + QuoteArgument(currentAppVer) + " " + Convert.ToBase64String(bMainDir);

            //先杀掉已经启动的Update
            Process[] myProcesses = Process.GetProcessesByName("Update");
            if (myProcesses.Count() > 0)
            {
                foreach (Process myProcess in myProcesses)
                {
                    myProcess.Kill();
                }

            }
            // Starts Update.exe from the Update subdirectory of the run directory that
            // CheckUpdateStatus stored.
            Process.Start(Path.Combine(updateAppRunDir, "Update.exe"), strReStart);
        }

        /// <summary>
        /// Quotes one value for the Windows command-line parser. Backslashes before a quote are
        /// doubled and the quote is escaped, and trailing backslashes are doubled because the
        /// closing quote follows them. For example, C:\App\ becomes "C:\App\\" and a"b becomes
        /// "a\"b"; null is treated as empty.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null) value = string.Empty;
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        #region 读取更新配置
        /// <summary>
        /// Builds a T with its parameterless constructor and fills public fields whose names match
        /// the children of each top-level node, such as the root element. Unknown elements are
        /// ignored, int and float fields are parsed, and other fields receive the text. A missing
        /// settings file returns the new instance unchanged.
        /// </summary>
        private static T ReadSetting<T>()
        {
            Type type = typeof(T);
            object obj = Activator.CreateInstance(type);

            if (!File.Exists(mainAppRunDir + UpdateSettingPath)) return (T)obj;

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external entities and DTD references are not resolved while
            // loading.
            xmldoc.XmlResolver = null;
            xmldoc.Load(mainAppRunDir + UpdateSettingPath);

            XmlNodeList xNodeList = xmldoc.ChildNodes;            //根节点1，2

            foreach (XmlNode fnode in xNodeList)
            {
                XmlNodeList pNodeList = fnode.ChildNodes;
                foreach (XmlNode pnode in pNodeList)
                {
                    FieldInfo fi = type.GetField(pnode.Name);
                    if (fi == null) continue;

                    if (fi.FieldType == typeof(int))
                    {
                        fi.SetValue(obj, Convert.ToInt32(pnode.InnerText));
                    }
                    else if (fi.FieldType == typeof(Single))
                    {
                        fi.SetValue(obj, Convert.ToSingle(pnode.InnerText));
                    }
                    else
                    {
                        fi.SetValue(obj, pnode.InnerText);
                    }
                }
            }

            return (T)obj;

        }
        #endregion


        public static void SetUpdateSettingPath(string path)
        {
            UpdateSettingPath = path;
        }

        private static string GetTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC; Convert.ToInt64 rounds the fractional
            // part to the nearest second.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }
                
        /// <summary>
        /// UpdateUrl must already contain a query string, since only &amp;-joined parameters are
        /// appended. With version 1.2 and Scope 3 this adds &amp;ver=1.2&amp;scope=3&amp;_=
        /// followed by the timestamp, so each request URL differs.
        /// </summary>
        private static string CombineUrl(UpdateSetting updateSetting, string appVer)
        {
            return updateSetting.UpdateUrl + "&ver=" + appVer + "&scope=" + updateSetting.Scope + "&_=" + GetTimeStamp();
        }

    }
}
