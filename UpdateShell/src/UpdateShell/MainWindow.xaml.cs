/*
 * Runs as an update launcher in front of the main program. The constructor sets the UI language,
 * exits if another process of the same name runs, reads the local version and scope from
 * Version.xml and asks the server for a newer package; with none, it starts IxlaRix.exe and exits
 * before the window shows. Otherwise the Loaded handler downloads and unpacks the package, saves
 * the new version, and starts IxlaRix.exe once two UI-thread flags are set: IsClose when that work
 * ends and IsTime when a 2-second timer ticks. Whichever side sets the second flag launches the
 * program and exits.
 */
namespace UpdateShell
{
    using MToolkit.Log;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Principal;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using IxlaRix;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// GetVersion reads the local version and scope from this file and SaveSettings writes the
        /// updated model back, so the next start compares against what was installed.
        /// </summary>
        private static readonly string XMLPath = AppDomain.CurrentDomain.BaseDirectory + "Version.xml";
        private static string softwareInfoPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\SoftwareInfo.dat";
        private static string CurrentDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Fallback scope, 1 until GetVersion replaces it with a positive stored value.
        /// </summary>
        private static int Scope = 1;

        private SoftwareVersionModel version;
        private string Argument = string.Empty;
        private static string CurrVerPath = string.Empty;
        /// <summary>
        /// Neither flag alone launches the program: each side sets its own flag and then checks the
        /// other's.
        /// </summary>
        private bool IsTime = false;
        private bool IsClose = false;

        public MainWindow()
        {
            InitializeComponent();
            LogHelper.LogHelperInit(new LogParamModel()
            {
                AppName = "IxlaRix_UpdateShell",
                IsLogEnabled = true
            });

            LogHelper.LogInfo("Shell Start");

            #region 语言设置
            var info = XmlHelper.Read<SoftwareInfoModel>(softwareInfoPath);
            if (info != null && info.Language == "cn-zh")
            {
                ResourceDictionary umDic = new ResourceDictionary();
                umDic.Source = new Uri("/Lan/cn-zh.xaml", UriKind.Relative);
                App.Current.Resources.MergedDictionaries[0] = umDic;
            }
            else
            {
                ResourceDictionary umDic = new ResourceDictionary();
                umDic.Source = new Uri("/Lan/en-us.xaml", UriKind.Relative);
                App.Current.Resources.MergedDictionaries[0] = umDic;
            }
            #endregion

            // 检测是否有进程
            if (HasRunningInstance())
            {
                LogHelper.LogInfo("Have a Shell Running, Run OldIxlarix");
                Environment.Exit(0);
            }
            else
            {
                LogHelper.LogInfo("Not Found Shell Running");
            }



            //获取本地版本
            version = GetVersion();

            //获取连接服务器版本
            CurrVerPath = HttpHelper.GetNewSoftWareVersion(version.LocalVersion, version.Scope);
            LogHelper.LogInfo("QueryNewVersion End");
            if (string.IsNullOrEmpty(CurrVerPath))
            {
                // IxlaRix.exe is started only if present; the shell exits with code 0 either way.
                LogHelper.LogInfo("Not Found New Ixlarix, Run Ixlarix");
                if (File.Exists(CurrentDir + "\\IxlaRix.exe"))
                    RunIxlarix($"{CurrentDir}IxlaRix.exe", Argument);
                Environment.Exit(0);
            }
            else
            {
                LogHelper.LogInfo("Found New Ixlarix, Run UpdateShell");
                // Takes the new version from the package path: for "Setup_v2.1.0", Split('_')[1]
                // is "v2.1.0" and Remove(0, 1) drops its first character to give "2.1.0". A path
                // with no underscore, or nothing after the first one, throws here.
                version.LocalVersion = CurrVerPath.Split('_')[1].Remove(0, 1);
            }
        }

        private void updateWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Started before the download so the 2 seconds overlap it; the tick is raised on the
            // UI thread, which this handler keeps busy while it runs.
            StartTickTimer();
            // Blocks the UI thread until it returns; an empty result skips unpacking and saving,
            // yet the old program is still launched.
            string zipPath = HttpHelper.Download(CurrVerPath);
            LogHelper.LogInfo("Download New Version End");

            try
            {
                // Only an unpacked package is recorded as the new version; else the next start checks again.
                bool installed = false;
                if (!string.IsNullOrEmpty(zipPath))
                {
                    ZipService.Instance.SetPath(zipPath, CurrentDir);
                    ZipService.Instance.InstallCompleted += (s, a) => installed = true;
                    ZipService.Instance.Decompression();
                }

                // 延时，避免解压没完全结束
                System.Threading.Thread.Sleep(100);

                if (installed)
                    SaveSettings(version);
                // Set even when nothing was installed, so a failed download still ends in a
                // launch.
                IsClose = true;
                // Usually false here, as the tick waits for the UI thread; Timer_Tick then does
                // the launch.
                if (IsTime)
                {
                    // 启动ixlarix
                    if (File.Exists(CurrentDir + "\\IxlaRix.exe"))
                        RunIxlarix($"{CurrentDir}IxlaRix.exe", Argument);
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                // An exception thrown before IsClose is set leaves it false, so Timer_Tick will
                // not launch the program and the window stays open.
                LogHelper.LogError("UpDate Error:" + ex);
            }
        }

        private void Instance_InstallCompleted(object sender, EventArgs e)
        {
            SaveSettings(version);
            IsClose = true;
            if (IsTime)
            {
                // 启动ixlarix
                if (File.Exists(CurrentDir + "\\IxlaRix.exe"))
                    RunIxlarix($"{CurrentDir}IxlaRix.exe", Argument);
                Environment.Exit(0);
            }
        }

        private void StartTickTimer()
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 2);
            timer.Tick += new System.EventHandler(Timer_Tick);
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stops and detaches on the first tick, so IsTime is set once and this side checks
            // IsClose only once.
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            timer.Tick -= Timer_Tick;

            IsTime = true;
            if (IsClose)
            {
                // 启动ixlarix
                if (File.Exists(CurrentDir + "\\IxlaRix.exe"))
                    RunIxlarix($"{CurrentDir}IxlaRix.exe", Argument);
                Environment.Exit(0);
            }
        }


        /// <summary>
        /// 保存配置
        /// </summary>
        private static void SaveSettings(SoftwareVersionModel model)
        {
            LogHelper.LogInfo("Save Settings Start");
            XmlHelper.Write(model, XMLPath);
            LogHelper.LogInfo("Save Settings End");
        }

        /// <summary>
        /// 是否有最新的版本
        /// </summary>
        private static void QueryNewVersion()
        {
            var result = HttpHelper.QueryNewVer();
            if (result != null)
            {
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 维持进程
        /// </summary>
        private static bool HasRunningInstance()
        {
            string currentProcessName = Process.GetCurrentProcess().ProcessName; // 获得当前进程名称
            Process[] processes = Process.GetProcessesByName(currentProcessName); // 获得进程数组
            int num = 0; // 初始化
            foreach (Process process in processes) // 遍历进程数组
            {
                if (process.ProcessName.Equals(currentProcessName))
                    num++;
            }
            // GetProcessesByName includes this process, so a count above one means another process
            // with the same name is running.
            return num > 1;
        }

        private static SoftwareVersionModel GetVersion()
        {
            LogHelper.LogInfo("Get Software Version Start");
            // 取得本地信息
            SoftwareVersionModel version = XmlHelper.Read<SoftwareVersionModel>(XMLPath);
            // A null read gives a default model; a stored Scope of 0 or less is replaced by the
            // static Scope, so a file holding Scope 0 is sent to the server as scope 1.
            version = version ?? new SoftwareVersionModel();
            if (version.Scope > 0) Scope = version.Scope;
            version.Scope = Scope;


            // 对于以前的版本，虽然有Version.xml，但是信息不全
            if (version.LocalVersion == null)
            {
                version.LocalVersion = "1.0.0";
            }

            LogHelper.LogInfo($"Read Version,Result : {version.LocalVersion} | {version.Scope}");
            return version;
        }

        private static string ReadIniVersion(string path)
        {
            StringBuilder sb = new StringBuilder(1024);
            Win32Helper.GetPrivateProfileString("Version", "Name", "", sb, 1024, path + "//version.ini");
            LogHelper.LogInfo($"Read INI,Result : {sb}");

            return sb.ToString();
        }

        private static void RunIxlarix(string path, string args)
        {
            LogHelper.LogInfo("RunIxlarix Start");

            Process p = new Process();
            ProcessStartInfo psi = new ProcessStartInfo();

            psi.FileName = path;
            psi.Arguments = args;

            p.StartInfo = psi;
            p.Start();
            LogHelper.LogInfo("RunIxlarix End");
        }

        private void MButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
