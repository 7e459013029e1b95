/*
 * Runs the card import dialog. When the window loads, it either reports that a card sync is
 * already running, or resets the progress values and sends each queued item from the main view
 * model to its OCR routine. The progress state lives in the bound properties here, while the
 * items, flags and OCR work belong to MainVM and EditCardVM, reached through ViewModelLocator.
 * Cancelling and closing both lift the main view's masking; cancel closes the window, while the
 * closing command removes the stored window instance.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using IxlaRix.Properties;
using System.Windows;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    public class CardImportViewModel : BaseViewModel
    {

        #region  Attribute
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete = false;

        /// <summary>
        /// 通知方式
        /// </summary>
        public int NoticeMode;

        /// <summary>
        /// 进度提示文字
        /// </summary>
        private string progressText;
        public string ProgressText
        {
            get { return progressText; }
            set
            {
                progressText = value;
                RaisePropertyChanged("ProgressText");
            }
        }
        /// <summary>
        /// 进度条
        /// </summary>
        private double progressValue = 0;
        /// <summary>
        /// Reset to 0 on load for a new import; nothing in this class moves it past 0.
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// 进度条提示
        /// </summary>
        private string progressValuePer;
        /// <summary>
        /// Text form of the progress, reset to "0" together with ProgressValue.
        /// </summary>
        public string ProgressValuePer
        {
            get { return progressValuePer; }
            set
            {
                progressValuePer = value;
                RaisePropertyChanged("ProgressValuePer");
            }
        }

        /// <summary>
        /// 名片同步进度
        /// </summary>
        private bool isSyncProgress = false;
        /// <summary>
        /// True while the dialog shows a running sync instead of an import.
        /// </summary>
        public bool IsSyncProgress
        {
            get { return isSyncProgress; }
            set
            {
                isSyncProgress = value;
                RaisePropertyChanged("IsSyncProgress");
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// 加载完成的命令
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }

        /// <summary>
        /// 窗口移动的命令
        /// </summary>
        public DelegateCommand<object> WinMoveCommand { get; set; }

        /// <summary>
        /// 取消的命令
        /// </summary>
        public DelegateCommand<object> CancelCommand { get; set; }

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        public DelegateCommand<object> WinClosingCommand { get; set; }
        #endregion

        #region Event

        /// <summary>
        /// 窗口加载时触发
        /// </summary>
        /// <param name="obj"></param>
        private void WinLoadedAction(object obj)
        {
            // While a sync runs, nothing is imported and the progress values keep what they held.
            if (ViewModelLocator.GetInstance().MainVM.IsSynchronizing)//正在同步
            {
                ProgressText = ResourceHelper.LoadLanFromKey("Common_CardSynchronizing");
                IsSyncProgress =true;
            }
            else
            {
                ProgressText = ResourceHelper.LoadLanFromKey("Common_CardImport");
                IsSyncProgress = false;
                ProgressValuePer = "0";
                ProgressValue = 0;
            // Before each item's OCR call, the main view model is put into import mode (not scan,
            // not re-identification). The flags are set again on every pass, so three queued items
            // mean three OCR calls with the same flags.
            foreach (var item in ViewModelLocator.GetInstance().MainVM.ListContentProgress)
            {
                ViewModelLocator.GetInstance().EditCardVM.IsReIdentification = false;
                ViewModelLocator.GetInstance().MainVM.IsCardScan = false;
                ViewModelLocator.GetInstance().MainVM.IsCardImport = true;
                ViewModelLocator.GetInstance().MainVM.BusinessCardOcr(item);
            }}
        }


        /// <summary>
        /// 窗口移动时触发
        /// </summary>
        /// <param name="obj"></param>
        private void WinMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.CardImportView);
        }

        /// <summary>
        /// 点击取消
        /// </summary>
        /// <param name="obj"></param>
        private void CancelAction(object obj)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.CloseWindow(Resources.CardImportView);
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="obj"></param>
        private void WinClosingAction(object obj)
        {
            // Runs however the window closes, so the masking is lifted even without Cancel.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Resources.CardImportView);
        }
        /// <summary>
        /// Lets other code close the dialog the same way Cancel does; the argument passed is not
        /// used.
        /// </summary>
        public void CloseCardImportView()
        {
            this.CancelAction(new object());
        }
        #endregion

        #region Method

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// 重写初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Binds the four commands; each handler ignores its parameter.
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinMoveCommand = new DelegateCommand<object>(WinMoveAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
        }

        /// <summary>
        /// 重写语言切换的方法
        /// </summary>
        protected override void RegisterLanguageHandle()
        {

        }


        #endregion
    }
}
