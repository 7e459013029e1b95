/*
 * Starts and shuts down the WPF application. On startup it sets up logging, registers the window
 * types by name and hooks the dispatcher's unhandled-exception event. It then exits if another
 * process with the same name is running, loads the saved software settings to pick the UI language
 * dictionary, and adjusts menu drop alignment. On exit it kills any DesktopCuttingShell processes
 * and then its own process. The chosen language is written back into the shared
 * SoftwareInfoModel.Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Threading;
using MToolKit.Helper;
using MToolkit.Log;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.View;
using IxlaRix.ViewModel;

namespace IxlaRix
{
    public partial class App : Application
    {
        private const string IxlaRixName = "IxlaRix";

        public App()
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Logging is set up first so every later startup step, including the single-instance
            // check, can write to the log.
            LogHelper.LogHelperInit(new LogParamModel { AppName = IxlaRixName, IsLogEnabled = true });
            LogHelper.LogInfo("start ixlarix");
            RegistWindow();
            // The handler is attached only after window registration, so exceptions thrown during
            // registration do not reach it.
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            CheckApplicationMutex();
            InitSoftwareInfo();
            SetAlignment();
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.LogError("Message：" + e.Exception.Message + Environment.NewLine
                + "Source：" + e.Exception.Source + Environment.NewLine
                + "TargetSite：" + e.Exception.TargetSite + Environment.NewLine
                + "StackTrace：" + e.Exception.StackTrace);
            // Turns off the main view model's masking flag so the main view is not left masked
            // after the failure.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            // Marking the exception handled keeps the application running instead of letting WPF
            // terminate it.
            e.Handled = true;
        }

        private static void SetAlignment()
        {
            // When the system setting is true, the private static field behind
            // SystemParameters.MenuDropAlignment is overwritten through reflection, so the
            // property reports false for the rest of this process.
            bool menuDropAlignment = SystemParameters.MenuDropAlignment;
            if (menuDropAlignment)
            {
                Type parametersType = typeof(SystemParameters);
                FieldInfo alignmentField = parametersType.GetField("_menuDropAlignment", BindingFlags.Static | BindingFlags.NonPublic);
                alignmentField.SetValue(null, false);
            }
        }

        private void CheckApplicationMutex()
        {
            string processName = Process.GetCurrentProcess().ProcessName;
            List<Process> processes = Process.GetProcessesByName(processName).ToList();
            // The list from GetProcessesByName includes the current process, so a count above one
            // means another process with the same executable name is already running. That
            // process's window is brought forward, and this one exits with code 0.
            if (processes.Count(x => x.ProcessName.Equals(processName)) > 1)
            {
                User32Helper.ActivateOtherWindow(IxlaRixName);
                Environment.Exit(0);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            LogHelper.LogInfo("close ixlarix.");
            // Any DesktopCuttingShell process still running is killed so it does not outlive the
            // application. HasExited skips processes that ended after the list was taken.
            Process[] cuttingProcesses = Process.GetProcessesByName("DesktopCuttingShell");
            foreach (Process process in cuttingProcesses)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            try
            {
                // Kill ends this process at once, which is why the close message is logged before
                // it. A SecurityException from these calls is logged instead.
                Process.GetCurrentProcess().Kill();
                Environment.Exit(0);
            }
            catch (SecurityException ex)
            {
                LogHelper.LogError("OnExit fail:" + ex.Message);
            }
        }

        /// <summary>
        /// Each window class is registered with WindowOprHelper under a string key; in every entry
        /// the key is the same as the class name.
        /// </summary>
        private void RegistWindow()
        {
            WindowOprHelper.Register<MainView>("MainView");
            WindowOprHelper.Register<BusinessCardScanView>("BusinessCardScanView");
            WindowOprHelper.Register<AccountLoginView>("AccountLoginView");
            WindowOprHelper.Register<WeChatLoginView>("WeChatLoginView");
            WindowOprHelper.Register<LookCardView>("LookCardView");
            WindowOprHelper.Register<EditCardView>("EditCardView");
            WindowOprHelper.Register<SendCardView>("SendCardView");
            WindowOprHelper.Register<SetCardView>("SetCardView");
            WindowOprHelper.Register<UsersManageView>("UsersManageView");
            WindowOprHelper.Register<ShareCardView>("ShareCardView");
            WindowOprHelper.Register<GroupingCardView>("GroupingCardView");
            WindowOprHelper.Register<CardMoveView>("CardMoveView");
            WindowOprHelper.Register<PersonalFolderControlView>("PersonalFolderControlView");
            WindowOprHelper.Register<LoginingView>("LoginingView");
            WindowOprHelper.Register<MNoticeView>("MNoticeView");
            WindowOprHelper.Register<CardImportView>("CardImportView");
            WindowOprHelper.Register<ModifyAccountView>("ModifyAccountView");
            WindowOprHelper.Register<SecurityVerificationView>("SecurityVerificationView");
            WindowOprHelper.Register<ChooseGroupView>("ChooseGroupView");
            WindowOprHelper.Register<RegisterView>("RegisterView");
            WindowOprHelper.Register<ImproveProfileView>("ImproveProfileView");
            WindowOprHelper.Register<ResetPwdView>("ResetPwdView");
            WindowOprHelper.Register<ConfirmPwdView>("ConfirmPwdView");
        }

        private void InitSoftwareInfo()
        {
            string infoPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\SoftwareInfo.dat";
            SoftwareInfoModel.Instance = XmlHelper.Read<SoftwareInfoModel>(infoPath, null);
            // When no language is saved, the zh-CN culture selects Chinese and every other
            // culture, zh-TW included, selects English.
            if (string.IsNullOrEmpty(SoftwareInfoModel.Instance.Language))
            {
                if (CultureInfo.CurrentCulture.Name == "zh-CN")
                {
                    ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri("/Lang/cn-zh.xaml", UriKind.Relative) };
                    // This replaces the first merged dictionary, so the application resources must
                    // already hold at least one merged dictionary.
                    Current.Resources.MergedDictionaries[0] = dictionary;
                    SoftwareInfoModel.Instance.Language = "cn-zh";
                }
                else
                {
                    ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri("/Lang/en-us.xaml", UriKind.Relative) };
                    Current.Resources.MergedDictionaries[0] = dictionary;
                    SoftwareInfoModel.Instance.Language = "en-us";
                }
            }
            else
            {
                // Any saved value other than exactly en-us is treated as Chinese and rewritten.
                // For example, ja-jp loads cn-zh.xaml and stores cn-zh.
                if (SoftwareInfoModel.Instance.Language != "en-us")
                {
                    ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri("/Lang/cn-zh.xaml", UriKind.Relative) };
                    Current.Resources.MergedDictionaries[0] = dictionary;
                    SoftwareInfoModel.Instance.Language = "cn-zh";
                }
                else
                {
                    ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri("/Lang/en-us.xaml", UriKind.Relative) };
                    Current.Resources.MergedDictionaries[0] = dictionary;
                    SoftwareInfoModel.Instance.Language = "en-us";
                }
            }
            LogHelper.LogInfo("load language pass (1/12)");
        }
    }
}
