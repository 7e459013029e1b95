/*
 * Lets the user pick a TWAIN scanner, scan into the scan folder, and then pass every file in that
 * folder to business card OCR. On load, a new TwainService is created and its scan-closed event is
 * subscribed. Its device list is copied into ScannerDevices and bound to the combo box. Confirm
 * starts a scan on the selected index. When the TWAIN session closes, the handler switches to the
 * UI thread, clears the completed cards and runs OCR on each file found. Closing the window
 * unsubscribes the event and removes the window's registration.
 */
using MControls.Controls;
using MToolKit.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using IxlaRix.ViewModel;
using MToolkit.Log;
using IxlaRix.Global;
using TwainService;

namespace IxlaRix.View
{
    public partial class SelectScannerView : MBaseWindow
    {
        /// <summary>
        /// Created in WinScan_Loaded and used later by the confirm and closing handlers.
        /// </summary>
        private ITwainService twainService;
        public List<string> ScannerDevices = new List<string>();
        /// <summary>
        /// Passed to ScanPic as the output folder, with the IMG_ prefix, and read back by the
        /// scan-closed handler.
        /// </summary>
        private string tempPath = PathHelper.GetScanPath();
        public SelectScannerView()
        {
            InitializeComponent();
        }

        private void WinScan_Closing(object sender, CancelEventArgs e)
        {
            twainService.EventScanClosed -= TwainService_EventScanClosed;
            WindowOprHelper.RemoveWindowInstance("SelectScannerView");
        }

        private void WinScan_Loaded(object sender, RoutedEventArgs e)
        {
            // Unbinding first makes the combo box treat the refilled list as a new source, so the
            // new devices appear.
            CboxSelect.ItemsSource = null;
            twainService = new TwainService.TwainService();
            twainService.EventScanClosed += TwainService_EventScanClosed;
            List<string> devices = twainService.InitTwain();
            ScannerDevices.Clear();
            foreach (string device in devices)
            {
                ScannerDevices.Add(device);
            }
            CboxSelect.ItemsSource = ScannerDevices;
            CboxSelect.SelectedIndex = 0;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            WindowOprHelper.CloseWindow("SelectScannerView");
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Skips the scan when no device was found, so ScanPic is never called with an index of
            // -1.
            if (CboxSelect.ItemsSource != null && ScannerDevices.Count > 0)
            {
                twainService.ScanPic("IMG_",tempPath, CboxSelect.SelectedIndex);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            WindowOprHelper.CloseWindow("SelectScannerView");
        }

        private void CboxSelect_Selected(object sender, RoutedEventArgs e)
        {

        }

        private void TwainService_EventScanClosed(object sender, EventArgs e)
        {
                // Marshals to the UI thread, because the view-model updates below may affect bound
                // UI.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (Directory.Exists(tempPath))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(tempPath);
                        // Cleared once before the loop, so cards from earlier scans don't remain
                        // alongside this scan's results.
                        ViewModelLocator.GetInstance().MainVM.CompleteCard.Clear();
                        foreach (var item in directoryInfo.GetFiles())
                        {
                            ViewModelLocator.GetInstance().MainVM.IsCardScan = true;
                            ViewModelLocator.GetInstance().EditCardVM.IsReIdentification = false;
                            ViewModelLocator.GetInstance().MainVM.IsCardImport = false;
                            ViewModelLocator.GetInstance().MainVM.BusinessCardOcr(item.FullName);
                            MToolkit.Log.LogHelper.LogError("The correct page was not called --TWAIN SHELL");
                        }
                    }
                });
            }
    }
}
