/*
 * Copies selected files and subdirectories between folders, and reads or writes single INI values
 * through the Windows profile-string functions in kernel32. CopyDir walks each named subdirectory
 * and hands its file list to CopyFile, so both share the same overwrite and error behaviour. The
 * copy and INI methods report problems through a false or empty result rather than exceptions. The
 * copy methods also write the exception message to the console.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace UpdateLib
{
    public class FileHelper
    {
        [DllImport("kernel32")]//返回0表示失败，非0为成功
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]//返回取得字符串缓冲区的长度
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// 文件夹复制
        /// </summary>
        /// <param name="srcDir">置顶要复制的文件夹</param>
        /// <param name="desDir">粘贴到指定的文件夹</param>
        /// <returns></returns>
        public static bool CopyDir(string srcDir, string desDir, List<string> copyDir)
        {
            try
            {
                // Each entry in copyDir is a subdirectory name relative to both roots. Only the
                // files directly inside it are copied, not its nested folders. The loop stops at
                // the first failing subdirectory and leaves earlier copies in place.
                foreach (string dir in copyDir)
                {
                    string srcDirPath = Path.Combine(srcDir, dir);
                    string desDirPath = Path.Combine(desDir, dir);
                    if (!Directory.Exists(desDirPath))
                    {
                        Directory.CreateDirectory(desDirPath);
                    }
                    List<string> copyFile = new List<string>();
                    foreach (string name in Directory.GetFiles(srcDirPath))
                    {
                        copyFile.Add(Path.GetFileName(name));
                    }
                    if (!CopyFile(srcDirPath, desDirPath, copyFile))
                        return false;
                }
            }
            catch (Exception e)
            {
                // A missing source subdirectory makes Directory.GetFiles throw, and that ends up
                // here as a false result.
                Console.WriteLine(e.Message);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Copies each named file from srcDir to desDir, creating desDir first and overwriting
        /// existing targets. An exception on any file returns false, with the files before it
        /// already copied.
        /// </summary>
        public static bool CopyFile(string srcDir, string desDir, List<string> copyFile)
        {
            try
            {
                if (!Directory.Exists(desDir))
                {
                    Directory.CreateDirectory(desDir);
                }

                foreach (string name in copyFile)
                {
                    string srcFilePath = Path.Combine(srcDir, name);
                    string desFilePath = Path.Combine(desDir, name);

                    File.Copy(srcFilePath, desFilePath, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        public string UnzipFile(string zipFilePath)
        {
            return string.Empty;
        }


        /// <summary>
        /// A missing file yields an empty string, not NoText; the API returns NoText only when the
        /// file exists but the section or key is absent. Values are read into a 1024-character
        /// buffer, so longer ones come back cut short.
        /// </summary>
        public static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024, iniFilePath);
                return temp.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Writes only into an INI file that already exists. A missing file returns false without
        /// calling the API, and a zero return from WritePrivateProfileString also gives false.
        /// </summary>
        public static bool WriteIniData(string Section, string Key, string Value, string iniFilePath)
        {
            if (File.Exists(iniFilePath))
            {
                long ret = WritePrivateProfileString(Section, Key, Value, iniFilePath);
                if (ret == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
