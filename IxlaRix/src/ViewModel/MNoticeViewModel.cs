/*
 * Backs a confirmation dialog whose message is chosen by NoticeMode when the window loads. The
 * caller reads IsDelete afterwards to learn the answer. Loading resets IsDelete to false, the
 * primary button sets it to true and the cancel button leaves it false, and both buttons close the
 * window. Closing the window in any other way leaves the false value set on load, so that case
 * counts as a cancel.
 */
using MToolKit.MVVM.Framework;
using MToolKit.Helper;
using IxlaRix.Properties;
using MToolkit.Log;
using System.Windows;

namespace IxlaRix.ViewModel
{
    public class MNoticeViewModel : BaseViewModel
    {
        /// <summary>
        /// Result of the dialog, read after it closes; true only when the primary button was
        /// pressed.
        /// </summary>
        public bool IsDelete;
        /// <summary>
        /// Chooses the message text on load; values 0 to 5 are handled, and any other value leaves
        /// the previous NoticeText unchanged.
        /// </summary>
        public int NoticeMode;
        public DelegateCommand<object> WinLoadedCommand { get; set; }

        public DelegateCommand<object> WinMoveCommand { get; set; }

        public DelegateCommand<object> WinClosingCommand { get; set; }

        public DelegateCommand<object> PrimaryCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }

        private string noticeText;
        public string NoticeText
        {
            get { return noticeText; }
            set { noticeText = value; RaisePropertyChanged("NoticeText"); }
        }

        /// <summary>
        /// 窗体加载完成事件
        /// </summary>
        /// <param name="obj"></param>
        private void WinLoadedAction(object obj)
        {
            // Cleared on every load so an answer from an earlier showing cannot carry over.
            IsDelete = false;
            switch (NoticeMode)
            {
                case 0: NoticeText = ResourceHelper.LoadLanFromKey("Common_ComfirmDeleteNormal"); break;
                case 1: NoticeText = ResourceHelper.LoadLanFromKey("Common_ComfirmDeleteRecycle"); break;
                case 2: NoticeText = ResourceHelper.LoadLanFromKey("BusinessCardScanView_PictureWithoutCard"); break;
                case 3: NoticeText = ResourceHelper.LoadLanFromKey("Common_ComfirmDeleteClear"); break;
                // Modes 4 and 5 show the same text.
                case 4: NoticeText = ResourceHelper.LoadLanFromKey("Common_ComfirmDelete"); break;
                case 5: NoticeText = ResourceHelper.LoadLanFromKey("Common_ComfirmDelete"); break;
            }
        }

        /// <summary>
        /// 窗体程序关闭事件
        /// </summary>
        /// <param name="obj"></param>
        private void WinClosingAction(object obj)
        {
            WindowOprHelper.RemoveWindowInstance(Resources.MNoticeView);
        }

        private void WinMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.MNoticeView);
        }

        //确认
        private void PrimaryAction(object obj)
        {
            // Set before the window is closed so the answer is already in place for whoever reads
            // it after closing.
            IsDelete = true;
            LogHelper.LogInfo("delete card pass");
            WindowOprHelper.CloseWindow(Resources.MNoticeView);
        }

        //关闭
        private void CancelAction(object obj)
        {
            IsDelete = false;
            LogHelper.LogInfo("delete card cancel");
            WindowOprHelper.CloseWindow(Resources.MNoticeView);
        }

        #region Init
        /// <summary>
        /// InitializedAttribute
        /// </summary>
        protected override void InitializedAttribute()
        {

        }

        /// <summary>
        /// InitializedCommand
        /// </summary>
        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinMoveCommand = new DelegateCommand<object>(WinMoveAction);
            PrimaryCommand = new DelegateCommand<object>(PrimaryAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }
        #endregion
    }
}
