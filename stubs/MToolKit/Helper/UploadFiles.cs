// Stand-in for the maker's MToolKit.Helper.UploadFiles: a multipart/form-data upload, reply parsed like HttpHelper.Post.
using System;
using System.IO;
using System.Text;

namespace MToolKit.Helper
{
    public static class UploadFiles
    {
        /// <summary>Sends the file as part "file" and the two strings as the form fields "data1" and "data2".</summary>
        public static HttpHelper.ResponseContent<T> HttpUpLoadFile<T>(string url, string filePath, string data1, string data2)
        {
            try
            {
                string boundary = "----MToolKit" + Guid.NewGuid().ToString("N");
                using (var body = new MemoryStream())
                {
                    WriteText(body, boundary, "data1", data1);
                    WriteText(body, boundary, "data2", data2);
                    var head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\""
                        + Path.GetFileName(filePath) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                    Write(body, head);
                    var bytes = File.ReadAllBytes(filePath);
                    body.Write(bytes, 0, bytes.Length);
                    Write(body, "\r\n--" + boundary + "--\r\n");
                    return HttpHelper.Parse<T>(HttpHelper.Send("POST", url, body.ToArray(), null, "multipart/form-data; boundary=" + boundary));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void WriteText(Stream body, string boundary, string name, string value)
        {
            Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + (value ?? "") + "\r\n");
        }

        private static void Write(Stream body, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            body.Write(bytes, 0, bytes.Length);
        }
    }
}
