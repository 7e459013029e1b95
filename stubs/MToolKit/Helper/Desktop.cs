// Stand-in for the maker's MToolKit desktop helpers: activating the running instance, language strings from the
// application's resources, and running a shell verb (such as print) on files.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

namespace MToolKit.Helper
{
    public static class User32Helper
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr handle, int command);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>Restores the top-level window with this title and brings it to the front.</summary>
        public static void ActivateOtherWindow(string windowTitle)
        {
            IntPtr handle = FindWindow(null, windowTitle);
            if (handle == IntPtr.Zero) return;
            ShowWindow(handle, 9);
            SetForegroundWindow(handle);
        }
    }

    public static class ResourceHelper
    {
        /// <summary>The string under the key in the application's resources (the language dictionary); the key itself when there is none.</summary>
        public static string LoadLanFromKey(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}

namespace MToolKit.Helper.ShellHelper
{
    public class ShellHelpers
    {
        /// <summary>Runs the verb with the program registered for each file's type.</summary>
        public void ShowContextMenu(FileInfo[] files, string verb, System.Drawing.Point location)
        {
            foreach (var file in files)
                Process.Start(new ProcessStartInfo(file.FullName) { Verb = verb, UseShellExecute = true });
        }
    }
}

namespace MToolkit.Controls.EmailManager
{
    using System.Collections.Generic;
    using Microsoft.Win32;

    public static class EmailHelper
    {
        /// <summary>The mail programs registered with Windows (HKLM\SOFTWARE\Clients\Mail); empty where there are none.</summary>
        public static ICollection<string> GetEmailNameCollection()
        {
            var names = new List<string>();
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail"))
                    if (key != null) names.AddRange(key.GetSubKeyNames());
            }
            catch (Exception) { }
            return names;
        }
    }
}
