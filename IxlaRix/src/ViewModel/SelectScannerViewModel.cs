/*
 * Backs a scanner picker. The view binds ScannerDevices and ScannerIndex, and ConfirmAction asks
 * the Twain service to scan with the selected index, using the IMG_ prefix and the scan path.
 * Closing the window removes its stored instance from WindowOprHelper.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System.Collections.ObjectModel;
using IxlaRix.Global;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    public class SelectScannerViewModel : BaseViewModel
    {
        #region Fields

        private ObservableCollection<string> scannerDevices = new ObservableCollection<string>();
        /// <summary>
        /// Read once when the view model is built, so a later change to the scan path is not picked
        /// up.
        /// </summary>
        private string tempPath = PathHelper.GetScanPath();

        #endregion

        #region Properties

        public DelegateCommand<object> WindowLoadCommand { get; set; }
        public DelegateCommand<object> ConfirmCommand { get; set; }
        public DelegateCommand<object> WindowClosingCommand { get; set; }

        public ObservableCollection<string> ScannerDevices
        {
            get { return scannerDevices; }
            set
            {
                scannerDevices = value;
                RaisePropertyChanged("ScannerDevices");
            }
        }

        private int scannerIndex;

        public int ScannerIndex
        {
            get { return scannerIndex; }
            set
            {
                scannerIndex = value;
                this.RaisePropertyChanged("ScannerIndex");
            }
        }

        #endregion

        #region Methods

        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            ConfirmCommand = new DelegateCommand<object>(ConfirmAction);
            WindowClosingCommand = new DelegateCommand<object>(WindowClosingAction);
        }

        protected override void RegisterLanguageHandle()
        {


        }

        #region Commands


        private void WindowClosingAction(object obj)
        {
            // Uses the literal window name here, where the other view models use resource keys.
            WindowOprHelper.RemoveWindowInstance("SelectScannerView");
        }

        private void ConfirmAction(object obj)
        {
            // With a null or empty device list, Confirm does nothing. ScannerIndex is passed
            // unchanged.
            if (ScannerDevices != null && ScannerDevices.Count > 0)
            {
                ServiceHelper.Instance().Twain.ScanPic("IMG_", tempPath, ScannerIndex);
            }
        }

        #endregion

        #endregion
    }
}
