/*
 * Shows a small WPF window that lists TWAIN scanners, scans with the chosen one into a per-user
 * temp folder, and reports the outcome through the process exit code. The constructor picks the UI
 * language and starts logging. Loaded creates the TWAIN service, subscribes to its scan-closed
 * event and fills the device combo box, so the other handlers depend on Loaded having run. When
 * the service signals that the scan closed, the process exits with code 0 if the temp folder holds
 * any file; closing the window exits with code 1.
 */
using MControls.Controls;
using MToolKit.Helper;
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using TwainService;
using IxlaRix.Model;

namespace TwainShell
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private ITwainService twainService;
        private static string softwareInfoPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\SoftwareInfo.dat";
        public System.Collections.ObjectModel.ObservableCollection<string> ScannerDevices = new System.Collections.ObjectModel.ObservableCollection<string>();
        /// <summary>
        /// Scans land here under the roaming application data folder, and the scan-closed handler
        /// checks this same path for results.
        /// </summary>
        private string tempPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\IxlaRix\\Image\\ScanTemp";
        public MainWindow()
        {
            InitializeComponent();

            #region MluiLanguage_Init
            // The main program writes the file at its first sign-in; without it the window is English.
            if (XmlHelper.Read<SoftwareInfoModel>(softwareInfoPath)?.Language == "cn-zh")
            {
                ResourceDictionary res = new ResourceDictionary()
                {
                    Source = new Uri("/Lan/cn-zh.xaml", UriKind.Relative)
                };
                // This replaces the first merged dictionary rather than adding one, so the
                // application resources must already hold at least one merged dictionary or this
                // index throws.
                Application.Current.Resources.MergedDictionaries[0] = res;
            }
            else
            {
                ResourceDictionary res = new ResourceDictionary()
                {
                    Source = new Uri("/Lan/en-us.xaml", UriKind.Relative)
                };
                Application.Current.Resources.MergedDictionaries[0] = res;
            }
            #endregion

            LogHelper.LogHelperInit(new LogParamModel() { AppName = "IxlaRix", IsLogEnabled = true });
        }

        private void WinScan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            twainService.EventScanClosed -= TwainService_EventScanClosed;

            // Exit code 1 marks a close without a finished scan; code 0 is used only by the
            // scan-closed handler.
            System.Environment.Exit(1);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // ItemsSource is set only in WinScan_Loaded, so this guard skips scanning before
            // loading and when no device was found.
            if (this.CboxSelect.ItemsSource != null && ScannerDevices.Count() >0)
            {
                LogHelper.LogInfo("Twain start scan picture.");
                this.Visibility = Visibility.Hidden;//扫描时界面影藏
                // The combo box position is passed as the device index; it matches InitTwain's
                // list because ScannerDevices is filled in that same order.
                if (twainService.ScanPic("IMG_", tempPath, this.CboxSelect.SelectedIndex))
                {
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TwainService_EventScanClosed(object sender, EventArgs e)
        {
            // Invoke runs the folder check and exit on the UI dispatcher thread, whichever thread
            // raises the event.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                if (System.IO.Directory.Exists(tempPath))
                {
                    System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(tempPath);
                    // The loop exits on the first file it finds, so it works as an any-file check;
                    // a missing or empty folder leaves the window open.
                    foreach (System.IO.FileInfo file in dir.GetFiles())
                    {
                        LogHelper.LogInfo("Twain scan picture success");
                        System.Environment.Exit(0);
                    }
                }
            }));
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #region DataBinding_Property
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ObservableCollection<string> devices = new ObservableCollection<string>();

        public ObservableCollection<string> Devices
        {
            get { return devices; }
            set
            {
                devices = value;
                RaisePropertyChanged("Devices");//通知绑定属性即时更新
            }
        }
        #endregion

        private void WinScan_Loaded(object sender, RoutedEventArgs e)
        {
            this.CboxSelect.ItemsSource = null;
            // The service is created on load rather than in the constructor, so WinScan_Closing
            // and BtnConfirm_Click need Loaded to have run first.
            twainService = new TwainService.TwainService();
            twainService.EventScanClosed += TwainService_EventScanClosed;
            List<string> devices = twainService.InitTwain();//获取Twain设备

            ScannerDevices.Clear();
            foreach (string item in devices)
            {
                ScannerDevices.Add(item);
            }
            // With no devices the confirm button is disabled, leaving only cancel or close, both
            // of which exit with code 1.
            if (ScannerDevices.Count == 0) this.BtnConfirm.IsEnabled = false;
            this.CboxSelect.ItemsSource = ScannerDevices;
            this.CboxSelect.UpdateLayout();
            // Selects the first scanner by default, so a scan can start without the user picking a
            // device.
            this.CboxSelect.SelectedIndex = 0;
        }
    }
}
