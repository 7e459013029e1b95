/*
 * Runs the security-code step for binding or changing the user's mobile number or email, and for
 * the phone binding during WeChat login. WinLoadedAction reads the account from ModifyAccountVM,
 * masks it, and picks the type that GetVerCode sends. It also creates the countdown timer, so it
 * must run before a code is requested. ConfirmAction checks the six-digit code, then either raises
 * OnRecvCode for WeChat or calls BindAccount or UpdateAccount. Those two run on a worker task,
 * return results through the dispatcher, and on success close the windows via ClosedAction and
 * update UserInfoDPLService.UserAccount.
 */
using HttpService;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using IxlaRix.Global;
using IxlaRix.Properties;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    public class SecurityVerificationViewModel : BaseViewModel
    {
        /// <summary>
        /// Raised only in the WeChat login case, with the entered code and the account. No server
        /// call is made here for that case.
        /// </summary>
        public event EventHandler OnRecvCode;
        #region Fields

        /// <summary>
        /// Countdown seconds. It is static and shared by every instance, and separate from the
        /// count in ResetPwdViewModel.
        /// </summary>
        static int i = 60;
        private DispatcherTimer AuthCodeTimer;
        /// <summary>
        /// Sent as a string with each code request. WinLoadedAction sets it to 10, 4 or 11
        /// depending on the case.
        /// </summary>
        private int type = 0;
        /// <summary>
        /// The account being verified. It is copied from ModifyAccountVM.AccountText on each load
        /// and used for masking, binding and updating.
        /// </summary>
        public  string Account = string.Empty;
        #endregion

        #region Properties

        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        public DelegateCommand<object> ConfirmCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> ClosedCommand { get; set; }
        public DelegateCommand<object> GetVerificationCodeCommand { get; set; }
        public DelegateCommand<object> WinVisibleChangedCommand { get; set; }

        /// <summary>
        /// 获取验证码文本
        /// </summary>
        private string getAuthContent;
        public string GetAuthContent
        {
            get { return getAuthContent; }
            set
            {
                getAuthContent = value;
                this.RaisePropertyChanged("GetAuthContent");
            }
        }
        /// <summary>
        /// 是否可获取验证码
        /// </summary>
        private bool canGetVerification;
        public bool CanGetVerification
        {
            get { return canGetVerification; }
            set
            {
                canGetVerification = value;
                this.RaisePropertyChanged("CanGetVerification");
            }
        }
        /// <summary>
        /// 输入验证码
        /// </summary>
        private string inputVerification;
        public string InputVerification
        {
            get { return inputVerification; }
            set
            {
                inputVerification = value;
                this.RaisePropertyChanged("InputVerification");
            }
        }
        /// <summary>
        /// 账号类型
        /// </summary>
        private string accountTitle;
        public string AccountTitle
        {
            get { return accountTitle; }
            set
            {
                accountTitle = value;
                this.RaisePropertyChanged("AccountTitle");
            }
        }
        /// <summary>
        /// 账号号码
        /// </summary>
        private string accountNum;
        public string AccountNum
        {
            get { return accountNum; }
            set
            {
                accountNum = value;
                this.RaisePropertyChanged("AccountNum");
            }
        }
        private string toolTipText;
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                this.RaisePropertyChanged("ToolTipText");
            }
        }
        Visibility toolTipVisibility;
        public Visibility ToolTipVisibility
        {
            get { return toolTipVisibility; }
            set
            {
                toolTipVisibility = value;
                this.RaisePropertyChanged("ToolTipVisibility");
            }
        }
        #endregion

        #region Method

        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            this.WinLoadedCommand = new DelegateCommand<object>(this.WinLoadedAction);
            this.GoBackCommand = new DelegateCommand<object>(this.GoBackAction);
            this.WindowMoveCommand = new DelegateCommand<object>(this.WindowMoveAction);
            this.ConfirmCommand = new DelegateCommand<object>(this.ConfirmAction);
            this.WinClosingCommand = new DelegateCommand<object>(this.WinClosingAction);
            this.GetVerificationCodeCommand = new DelegateCommand<object>(this.GetVerificationCodeAction);
            this.ClosedCommand = new DelegateCommand<object>(this.ClosedAction);
            this.WinVisibleChangedCommand = new DelegateCommand<object>(this.WinVisibleChangedAction);
        }

        protected override void RegisterLanguageHandle()
        {

        }

        private void WinLoadedAction(object obj)
        {
            // Each load hides any earlier error tip and clears the typed code.
            ToolTipVisibility = Visibility.Collapsed;
            Account = ViewModelLocator.GetInstance().ModifyAccountVM.AccountText;
            InputVerification = string.Empty;
            // Also reached through WinVisibleChangedAction: a countdown still running when the
            // window shows again goes on, with the button off and its count kept.
            bool counting = this.AuthCodeTimer != null && this.AuthCodeTimer.IsEnabled;
            CanGetVerification = !counting;

            #region 定时
            if (!counting)
                i = 60;
            if (this.AuthCodeTimer == null)
            {
                this.AuthCodeTimer = new DispatcherTimer();
                this.AuthCodeTimer.Interval = TimeSpan.FromSeconds(1);//每1秒触发一次
                this.AuthCodeTimer.Tick += AuthCodeTimer_Tick;
            }

            if (!counting)
                GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");

            #endregion
            // The WeChat case is detected by whether that login window exists, and this check
            // comes before the user-management flags.
            if (WindowOprHelper.IsExist(Resources.WeChatLoginView))
            {
                AccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                type = 10;
                // Keeps the first three and last four digits: 13812345678 becomes 138****5678.
                AccountNum = Regex.Replace(Account, @"(\d{3})\d{4}(\d{4})", "$1****$2");
            }
            else
            {
                UsersManageViewModel viewModel = ViewModelLocator.GetInstance().UsersManageVM;
                if (viewModel.IsModifyMobile)//mobile
                {
                    // Both branches are the same for mobile; bind and update differ only in
                    // ConfirmAction.
                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Mobile))
                    {
                        AccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                        type = 4;
                        AccountNum = Regex.Replace(Account, @"(\d{3})\d{4}(\d{4})", "$1****$2");
                    }
                    else
                    {
                        AccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                        type = 4;
                        AccountNum = Regex.Replace(Account, @"(\d{3})\d{4}(\d{4})", "$1****$2");
                    }
                }
                else//email
                {
                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Email))
                    {
                        AccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Email");
                        type = 11;
                        AccountNum = Regex.Replace(Account, @"(?<=\S\S*?)[^@\s](?=\S*?@\S+)", "*");
                    }
                    else
                    {
                        AccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Email");
                        type = 11;
                        AccountNum = Regex.Replace(Account, @"(\w{3})\w*(@\w+)", "$1****$2");
                    }
                }

                // Shows the main window's mask, which ClosedAction clears. The WeChat branch does
                // not set it.
                ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = true;
            }
        }

        /// <summary>
        /// 时间记时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AuthCodeTimer_Tick(object sender, EventArgs e)
        {
            // Same countdown as the reset window: it shows 60 down to 0, then the next run starts
            // from 60 again.
            GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetAgain") + "(" + i.ToString() + ")";
            // At zero, the text written above is replaced in the same tick by the request label,
            // and the button is enabled again.
            if (i == 0)
            {
                this.AuthCodeTimer.Stop();
                i = 60;
                GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");
                CanGetVerification = true;
            }
            else
                i--;
        }

     
        private void ConfirmAction(object obj)
        {
            // Requires exactly six ASCII digits, e.g. 123456. Input such as 12345 or 12a456 only
            // shows the tip. The tip stays visible until the next load collapses it.
            if (!System.Text.RegularExpressions.Regex.IsMatch(InputVerification, @"^[0-9]{6}$"))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("SecurityVeri_PlsEnter");
                ToolTipVisibility = Visibility.Visible; return;
            }
            if (WindowOprHelper.IsExist(Resources.WeChatLoginView))
            {
                // The code and account go to the subscriber; this branch does not close the
                // window.
                OnRecvCode?.Invoke(this, new CodeArg(InputVerification, Account));
            }
            else
            {
                UsersManageViewModel viewModel = ViewModelLocator.GetInstance().UsersManageVM;
                if (viewModel.IsModifyMobile)
                {
                    // An empty stored mobile means none is bound yet, so the number is bound;
                    // otherwise it is replaced.
                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Mobile))
                    {
                        ModifyMobile(true);
                    }
                    else
                    {
                        ModifyMobile(false);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Email))
                    {
                        ModifyEmail(true);
                    }
                    else
                    {
                        ModifyEmail(false);
                    }

                }


            }



        }

        /// <summary>
        /// 绑定和修改手机号
        /// </summary>
        private void ModifyMobile(bool isBind)
        {
            // 1 selects mobile, both for the server call and for the local record update that
            // follows success.
            if (isBind)
                BindAccount(Account, 1);
            else UpdateAccount(Account, 1);
        }
        /// <summary>
        /// 绑定和修改邮箱
        /// </summary>
        /// <param name="isBind"></param>
        private void ModifyEmail(bool isBind)
        {
            // 2 is the email case. In BindAccount and UpdateAccount, any value other than 1
            // updates Email after success.
            if (isBind)
                BindAccount(Account, 2);
            else UpdateAccount(Account, 2);
        }
        /// <summary>
        /// 绑定账号
        /// </summary>
        private void BindAccount(string account, int type)
        {
            // Fire and forget: the method returns at once, and results arrive through the
            // dispatcher.
            Task.Factory.StartNew(() =>
            {
                ServiceHelper http = ServiceHelper.Instance();
                MainViewModel mainView = ViewModelLocator.GetInstance().MainVM;
                // InputVerification is read on the worker thread at the moment the request is
                // built.
                var rst = http.Login.BindAccount<object>(account, InputVerification, type, PathHelper.GetPhoneOrEmail());
                if (rst != null
                    && rst.Result == Resources.True)
                {
                    // UI-bound properties and windows are touched only inside the dispatcher call.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Closes this window and the modify-account window. The success tip is
                        // then shown on the main window, since this one is gone.
                        ClosedAction(type);
                        mainView.ToolTipText = account + ResourceHelper.LoadLanFromKey("ModifyAccountView_Succ");
                        mainView.ToolTipVisibility = Visibility.Visible;
                        // The bound account is recorded, as UpdateAccount does, so the settings show it
                        // and a later change is sent as an update.
                        if (type == 1)
                        {
                            MToolkit.Log.LogHelper.LogInfo("Bind mobile number:" + account);
                            UserInfoDPLService.UserAccount.Mobile = account;
                        }
                        else
                        {
                            MToolkit.Log.LogHelper.LogInfo("Bind email:" + account);
                            UserInfoDPLService.UserAccount.Email = account;
                        }
                    }));
                }
                else
                {
                    // With no response at all, nothing is shown or logged and the window stays
                    // open.
                    if (rst != null)
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // A failure is shown on this window's own tip, and the window stays
                            // open for another try.
                            ToolTipText = account + ResourceHelper.LoadLanFromKey("ModifyAccountView_Fail");
                            ToolTipVisibility = Visibility.Visible;
                            MToolkit.Log.LogHelper.LogError("BindAccount fail:" + rst.Msg);
                        }));
                }
            });
        }
        /// <summary>
        /// 更新账号
        /// </summary>
        private void UpdateAccount(string account, int type)
        {
            Task.Factory.StartNew(() =>
            {
                ServiceHelper http = ServiceHelper.Instance();
                MainViewModel mainView = ViewModelLocator.GetInstance().MainVM;
                var rst = http.Login.UpdateAccount<object>(account, InputVerification, type, PathHelper.GetPhoneOrEmail());
                if (rst != null
                    && rst.Result == Resources.True)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ClosedAction(type);
                        // The success tip uses the modify-account title, not the account text that
                        // BindAccount shows.
                        mainView.ToolTipText = ViewModelLocator.GetInstance().ModifyAccountVM.ModifyAccountTitle + ResourceHelper.LoadLanFromKey("ModifyAccountView_Succ");
                        mainView.ToolTipVisibility = Visibility.Visible;
                        if (type == 1)
                        {
                            // Logged before the assignment below so that the old value is still
                            // available.
                            MToolkit.Log.LogHelper.LogInfo("Account before:" + UserInfoDPLService.UserAccount.Mobile + " and after:" + account);
                            UserInfoDPLService.UserAccount.Mobile = account;
                        }
                        else
                        {

                            MToolkit.Log.LogHelper.LogInfo("Account before:" + UserInfoDPLService.UserAccount.Email + " and after:" + account);
                            UserInfoDPLService.UserAccount.Email = account;
                        }
                    }));
                }
                else
                {
                    // As in BindAccount, a null response leaves no tip and no log entry.
                    if (rst != null)
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ToolTipText = ViewModelLocator.GetInstance().ModifyAccountVM.ModifyAccountTitle + ResourceHelper.LoadLanFromKey("ModifyAccountView_Fail");
                            ToolTipVisibility = Visibility.Visible;
                            MToolkit.Log.LogHelper.LogError("UpdateAccount fail:" + rst.Msg);
                        }));
                }
            });
        }

        private void GoBackAction(object obj)
        {
            // Shows the previous step and hides this window without closing it, so a started
            // countdown keeps running.
            WindowOprHelper.ShowWindow(Resources.ModifyAccountView);
            WindowOprHelper.HideWindow(Resources.SecurityVerificationView);
        }

        private void ClosedAction(object obj)
        {
          
            // Closes this window first, then the modify-account window if it is still open. It
            // then clears the masking flags on the main and WeChat view models.
            WindowOprHelper.CloseWindow(Resources.SecurityVerificationView);
            if (WindowOprHelper.IsExist(Resources.ModifyAccountView))
                WindowOprHelper.CloseWindow(Resources.ModifyAccountView);

            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;//显示
            if (ViewModelLocator.GetInstance().WeChatLoginVM.IsShowMainViewMasking)
                ViewModelLocator.GetInstance().WeChatLoginVM.IsShowMainViewMasking = false;
        }

        private void WinClosingAction(object obj)
        {
            // Drops the helper's stored instance of this window, but only when it is still
            // registered.
            if (WindowOprHelper.IsExist(Resources.SecurityVerificationView))
                WindowOprHelper.RemoveWindowInstance(Resources.SecurityVerificationView);
        }

        //窗体移动
        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.SecurityVerificationView);
        }
        //重新获取验证码
        private void GetVerificationCodeAction(object obj)
        {
            GetVerCode();
        }
        /// <summary>
        /// Reads AccountText again at request time rather than the Account copy, and sends the type
        /// chosen on load.
        /// </summary>
        private void GetVerCode()
        {
            Task.Factory.StartNew(() =>
            {
                MToolKit.Helper.HttpHelper.ResponseContent<object> re = ServiceHelper.Instance().Login.GetVerifyCode<object>(ViewModelLocator.GetInstance().ModifyAccountVM.AccountText,
                                                          type.ToString(), LanguageEnum.EN);
                if (re != null && re.Result == Resources.True)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The button state and the DispatcherTimer created on the UI thread are
                        // changed only inside the dispatcher call.
                        CanGetVerification = false;
                        AuthCodeTimer.Start();
                    }));

                }
                else
                {
                    // A failure leaves the button enabled so the user can ask again. A null
                    // response is not logged.
                    if (re != null)
                    {
                        MToolkit.Log.LogHelper.LogError(ViewModelLocator.GetInstance().ModifyAccountVM.ModifyAccountTitle + " GetVerifyCode fail: " + re.Msg);
                    }
                }

            });
        }

        private void WinVisibleChangedAction(object obj)
        {
            // Re-runs the whole load logic. Each call rereads the account, clears the typed code
            // and tip, and, outside WeChat, sets the main mask again.
            WinLoadedAction(obj);
        }
        #endregion
    }
}
