/*
 * Fills the message list with the user's messages when the view loads, and marks a message as read
 * when it is confirmed. The number of messages to fetch comes from the main view model's
 * MessageListNum string. Server calls run on background tasks, and every change to bound
 * collections or main-view properties is dispatched back to the UI thread. A successful read call
 * lowers MessageListNum by one and shows or hides the main view's red badge depending on whether
 * any unread messages remain.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using MToolKit.Helper;
using MToolkit.Log;
using MToolKit.MVVM.Framework;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using System.Threading.Tasks;

namespace IxlaRix.ViewModel
{
    public class MessageListViewModel : BaseViewModel
    {
        public DelegateCommand<object> WinLoadedCommand { get; set; }

        public DelegateCommand<object> GoBackCommand { get; set; }

        public DelegateCommand<object> MessageComfirmCommand { get; set; }

        /// <summary>
        /// Bound list of messages; cleared and refilled on each load, and items are added only on
        /// the UI thread.
        /// </summary>
        private ObservableCollection<MessageModel> messageListModel = new ObservableCollection<MessageModel>();
        public ObservableCollection<MessageModel> MessageListModel
        {
            get { return messageListModel; }
            set { messageListModel = value; RaisePropertyChanged("MessageListModel"); }
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="obj"></param>
        private void WinLoadedAction(object obj)
        {
            // Cleared first so that reloading does not duplicate entries.
            MessageListModel.Clear();
            // MessageListNum is a string; a null value converts to 0, so nothing is fetched.
            int count = Convert.ToInt32(ViewModelLocator.GetInstance().MainVM.MessageListNum);
            if (count > 0)
            {
                // Requests page 1 with a page size equal to the unread count, so one call fetches
                // that many messages.
                MessageList(PathHelper.GetPhoneOrEmail(), 1, count);
            }
        }

        /// <summary>
        /// GoBackAction
        /// </summary>
        /// <param name="obj">obj</param>
        private void GoBackAction(object obj)
        {
            // Hides the message list through the main view model's MessageIsOpen flag and lifts
            // its mask; this view model closes no window itself.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            ViewModelLocator.GetInstance().MainVM.MessageIsOpen = false;
        }

        private void MessageComfirmAction(object obj)
        {
            MessageModel item = obj as MessageModel;
            // Marked read locally at once, before and regardless of the server's answer.
            item.IsRead = true;
            MessageRead(PathHelper.GetPhoneOrEmail(), item.MsgId);
        }

        /// <summary>
        /// 获取消息记录
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageCount"></param>
        private void MessageList(string phoneNumber, int pageIndex, int pageCount)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().MessageNotice.GetMessageList<MessageListModel>(phoneNumber, pageIndex, pageCount);

                if (rst != null && rst.Result == Resources.True)
                {
                    // Called on the worker thread; DealMessageResult moves each add onto the UI
                    // thread itself.
                    DealMessageResult(rst.Data);
                }
                else
                {
                    // A null result is dropped without logging.
                    if (rst != null)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => { LogHelper.LogError("GetMessageList Failed:" + rst.Msg); });
                    }
                }
            });
        }

        /// <summary>
        /// Each message is added through its own dispatcher call, as unread, in the order the
        /// server returned.
        /// </summary>
        private void DealMessageResult(MessageListModel data)
        {
            foreach (var item in data.datas)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageListModel.Add(new MessageModel() { Content = item.messageContent, MsgId = item.messageId, IsRead = false });
                });
            }
        }

        private void MessageRead(string phoneNumber, string msgID)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().MessageNotice.MarkMessageRead<object>(phoneNumber, msgID);

                if (rst != null && rst.Result == Resources.True)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Lowers the count only after the server confirms. Example: "3" becomes
                        // "2" and the badge stays visible; "1" becomes "0" and the badge is
                        // collapsed.
                        ViewModelLocator.GetInstance().MainVM.MessageListNum = (Convert.ToInt32(ViewModelLocator.GetInstance().MainVM.MessageListNum) - 1).ToString();
                        if (Convert.ToInt32(ViewModelLocator.GetInstance().MainVM.MessageListNum) > 0)
                            ViewModelLocator.GetInstance().MainVM.RedInformationNumVisibility = Visibility.Visible;
                        else
                            ViewModelLocator.GetInstance().MainVM.RedInformationNumVisibility = Visibility.Collapsed;
                    });
                }
                else
                {
                    if (rst != null)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => { LogHelper.LogError("MessageRead Failed:" + rst.Msg); });
                    }
                }
            });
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
            GoBackCommand = new DelegateCommand<object>(GoBackAction);
            MessageComfirmCommand = new DelegateCommand<object>(MessageComfirmAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }
        #endregion
    }
}
