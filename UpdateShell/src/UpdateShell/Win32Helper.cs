namespace UpdateShell
{
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Win32 接口
    /// </summary>
    internal static class Win32Helper
    {
        /// <summary>
        /// 读取 ini 文件中 section 下 key 的值，没有时为 def
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
    }
}
