// Stand-in for the maker's MToolKit.Helper.XmlHelper: XmlSerializer files, the same format as UpdateShell's own copy.
using System;
using System.IO;
using System.Xml.Serialization;

namespace MToolKit.Helper
{
    public delegate void IOProgressHandler(object sender, ProgressEventArgs args);

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double current) { CurrentProgress = current; }

        /// <summary>Percent, 0 to 100.</summary>
        public double CurrentProgress { get; set; }
    }

    public static class XmlHelper
    {
        public static void Write<T>(T models, string path, IOProgressHandler progressChanged = null)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(directory);
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new FileStream(path, FileMode.Create))
                serializer.Serialize(stream, models);
            progressChanged?.Invoke(null, new ProgressEventArgs(100));
        }

        /// <summary>A missing or unreadable file gives default(T).</summary>
        public static T Read<T>(string path, IOProgressHandler progressChanged = null) where T : new()
        {
            if (!File.Exists(path)) return default(T);
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    var result = (T)serializer.Deserialize(stream);
                    progressChanged?.Invoke(null, new ProgressEventArgs(100));
                    return result;
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
