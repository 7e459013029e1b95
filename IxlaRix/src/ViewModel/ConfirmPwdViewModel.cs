/*
 * Second step of a password reset. It takes the new password twice, checks it, and sends it with
 * the phone number and token held by the reset view model. On success the reset windows close and
 * the login window opens. Going back closes this window and reopens the reset window. Validation
 * failures and service failures are reported in a modal NoticeView.
 */
using MControls.Themes.Styles;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Controls.EmailManager;
using System;
using System.Threading.Tasks;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.View;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// confirmPwdViemModel类
    /// </summary>
    public class ConfirmPwdViewModel : BaseViewModel
    {
        /// <summary>
        /// Raw text of the two password boxes. Both must be 6 to 20 characters long and equal
        /// before a request is sent.
        /// </summary>
        private string pwdText;
        private string pwdAgainText;

        #region 属性

        #region 命令
        /// <summary>
        /// 窗体加载命令
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        /// <summary>
        /// 返回
        /// </summary>
        public DelegateCommand<object> GoBackCommand { get; set; }
        /// <summary>
        /// 下一步
        /// </summary>
        public DelegateCommand<object> NextStepCommand { get; set; }
        /// <summary>
        /// 移动
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        #endregion
        /// <summary>
        /// 设置密码
        /// </summary>
        public string PwdText
        {
            get { return pwdText; }
            set
            {
                pwdText = value;
                RaisePropertyChanged(nameof(PwdText));
            }
        }

        /// <summary>
        /// 确认密码
        /// </summary>
        public string PwdAgainText
        {
            get { return pwdAgainText; }
            set
            {
                pwdAgainText = value;
                RaisePropertyChanged(nameof(PwdAgainText));
            }
        }
        #endregion


        #region 构造函数
        public ConfirmPwdViewModel() : base()
        {

        }
        #endregion

        #region 事件处理

        private void WinLoadedAction(object obj)
        {

        }

        /// <summary>
        /// Returns to the first reset step: closes this window, keyed by its view name, and shows
        /// the reset window again.
        /// </summary>
        private void GoBackAction(object obj)
        {
            WindowOprHelper.CloseWindow(nameof(ConfirmPwdView));
            WindowOprHelper.ShowWindow(Properties.Resources.ResetPwdView);
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure shows its notice and stops: both
        /// fields filled, each 6 to 20 characters inclusive, then equal. For example "abc12" fails
        /// on length with five characters, while "abcdef" and "abcdeg" pass the length check but
        /// fail the equality check.
        /// </summary>
        private void NextStepAction(object obj)
        {
            if (string.IsNullOrEmpty(PwdText) || string.IsNullOrEmpty(PwdAgainText))
            {
                NoticeView nv = new NoticeView(ResourceHelper.LoadLanFromKey("ImproveProfileView_PasswordTip"));
                nv.ShowDialog();
                return;
            }
            if (PwdText.Length < 6 || PwdText.Length > 20 || PwdAgainText.Length < 6 || PwdAgainText.Length > 20)
            {
                NoticeView nv = new NoticeView(ResourceHelper.LoadLanFromKey("ImproveProfileView_PwdLengthErr"));
                nv.ShowDialog();
                return;
            }
            if (!string.Equals(PwdText, PwdAgainText))
            {
                NoticeView nv = new NoticeView(ResourceHelper.LoadLanFromKey("ImproveProfileView_TwoPwdERR"));
                nv.ShowDialog();
                return;
            }
            // The phone number and token are read from the reset view model. PwdAgainText is sent,
            // and by this point it equals PwdText.
            string telephoneNumber = ViewModelLocator.GetInstance().ResetPwdVM.PhoneNumber;
            string token = ViewModelLocator.GetInstance().ResetPwdVM.Token;
            ModifyPwd(telephoneNumber, PwdAgainText, token);
        }

        /// <summary>
        /// Runs on a worker thread. On success it closes both reset windows and opens the login
        /// view on the UI thread. A failure is logged and shown to the user, a null response as a
        /// network failure.
        /// </summary>
        private void ModifyPwd(string phoneNumber,string pwd,string token)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().Login.ModifyPassword<object>(phoneNumber, pwd, token);
                if (null != rst && rst.Result == Properties.Resources.True)
                {
                    //主线程
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.CloseWindow(Resources.ResetPwdView);
                        WindowOprHelper.CloseWindow(nameof(ConfirmPwdView));
                        WindowOprHelper.ShowWindow(Resources.AccountLoginView);
                    });
                    
                }
                else
                {
                    if (null != rst)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            MToolkit.Log.LogHelper.LogError("modify pwd fail:" + rst.Msg);
                        });
                    }
                    // Runs for every failure, after the log entry. Dispatcher.Invoke waits, so the
                    // worker task stays blocked until the notice is closed. A null response shows
                    // the network-unstable text instead of a server message.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => new NoticeView(
                        rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable")).ShowDialog());
                }
            });
        }

        private void WindowMoveAction(object obj)
        {
            // Drags this window through the helper, keyed by the view's class name as in
            // GoBackAction.
            WindowOprHelper.MoveWindow(nameof(ConfirmPwdView));
        }
        #endregion

        #region 方法

        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// Binds the four commands to their handlers.
        /// </summary>
        protected override void InitializedCommand()
        {
            GoBackCommand = new DelegateCommand<object>(GoBackAction);
            NextStepCommand = new DelegateCommand<object>(NextStepAction);
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
        }


        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
