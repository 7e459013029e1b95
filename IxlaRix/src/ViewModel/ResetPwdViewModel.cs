/*
 * Drives the reset-password window. The user enters a phone number, requests an SMS code, then
 * submits it to get a token before the confirm-password window opens. WinLoadedAction must run
 * first: it creates the one-second countdown timer that GetAuthCodeAction and
 * PhoneTextChangedAction start and stop, and it picks the title from the WeChat login state. Codes
 * are requested and checked through ServiceHelper's Login service on a worker task, but both
 * callers block on the result, so the UI thread waits for the reply. A server failure leaves its
 * text in errorMsg, which the caller then shows in a NoticeView.
 */
using HttpService;
using MControls.Themes.Styles;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    public class ResetPwdViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Seconds left in the countdown. It is static, so every instance of this view model shares
        /// one count.
        /// </summary>
        static int i = 60;
        private DispatcherTimer AuthCodeTimer;
        private string lastNumber;
        private string errorMsg;
        /// <summary>
        /// Set by CheckVerify on success. NextStepAction treats null or empty as a failed check.
        /// The value stays here after the window is hidden.
        /// </summary>
        public string Token;
        private VerifyCodeType type;

        #endregion

        #region Properties

        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> GetAuthCodeCommand { get; set; }
        public DelegateCommand<object> NextStepCommand { get; set; }
        public DelegateCommand<object> PhoneTextChangedCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        /// <summary>
        /// 第二页标题
        /// </summary>
        private string confirmPwdTitle;
        public string ConfirmPwdTitle
        {
            get { return confirmPwdTitle; }
            set
            {
                confirmPwdTitle = value;
                this.RaisePropertyChanged("ConfirmPwdTitle");
            }
        }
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
        private string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                phoneNumber = value;
                this.RaisePropertyChanged("PhoneNumber");
            }
        }

        private string authCode;
        public string AuthCode
        {
            get { return authCode; }
            set
            {
                authCode = value;
                this.RaisePropertyChanged("AuthCode");
            }
        }

        #endregion

        #region Methods

        protected override void InitializedAttribute()
        {

        }

        protected override void InitializedCommand()
        {
            this.WinLoadedCommand = new DelegateCommand<object>(this.WinLoadedAction);
            this.GetAuthCodeCommand = new DelegateCommand<object>(this.GetAuthCodeAction);
            this.NextStepCommand = new DelegateCommand<object>(this.NextStepAction);
            this.PhoneTextChangedCommand = new DelegateCommand<object>(this.PhoneTextChangedAction);
            this.GoBackCommand = new DelegateCommand<object>(this.GoBackAction);
            this.WindowMoveCommand = new DelegateCommand<object>(this.WindowMoveAction);
        }

        protected override void RegisterLanguageHandle()
        {


        }

        #region Commands

        private void WinLoadedAction(object obj)
        {
            // Each load restarts the count at 60, even if a countdown was running before.
            i = 60;
            // The timer is built once and reused on later loads, so the Tick handler is attached
            // only once.
            if (this.AuthCodeTimer == null)
            {
                this.AuthCodeTimer = new DispatcherTimer();
                this.AuthCodeTimer.Interval = TimeSpan.FromSeconds(1);//每1秒触发一次
                this.AuthCodeTimer.Tick += AuthCodeTimer_Tick;
            }

            GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");
            // WeChat login reuses this window to bind a phone, so the title and verify type
            // change; CheckVerify still always sends VerifyCodeType.ModifyPassword.
            if (ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag)//微信
            {
                ConfirmPwdTitle = ResourceHelper.LoadLanFromKey("ResetPwdView_BindPhone");
                type = VerifyCodeType.BindPhone;
            }
            else
            {
                ConfirmPwdTitle = ResourceHelper.LoadLanFromKey("ConfirmPwdView_Title");
                type = VerifyCodeType.ModifyPassword;
            }

        }

        private void AuthCodeTimer_Tick(object sender, EventArgs e)
        {
            // Trace from Start with i = 60: tick 1 shows (60) and sets 59, and tick 60 shows (1).
            // Tick 61 finds 0, stops the timer and restores the request label and button, about 61
            // seconds after the request.
            GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetAgain") + "(" + i.ToString() + ")";
            if (i == 0)
            {
                this.AuthCodeTimer.Stop();
                // Resets to 60, left as it is by the i-- below, so the next countdown starts at 60.
                i = 60;
                GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");
                CanGetVerification = true;
            }
            else
                i--;
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="obj"></param>
        private void GetAuthCodeAction(object obj)
        {
            // Accepts exactly 11 digits starting with 1 whose second digit is 3, 4, 5, 7 or 8,
            // e.g. 13812345678. 16812345678 enables the button in PhoneTextChangedAction but is
            // rejected here.
            bool isValid = Regex.IsMatch(PhoneNumber, @"^1[34578]\d{9}$");
            if (!isValid)
            {
                NoticeView notice = new NoticeView(ResourceHelper.LoadLanFromKey("Common_PhoneInvalid"));
                notice.ShowDialog();
                CanGetVerification = false;
                return;
            }

            // The code type is sent as the literal string "2". Reading Result blocks until the
            // request finishes, so errorMsg is already set when the else branch reads it.
            var re = GetVerify(PhoneNumber, "2");

            if (re.Result)
            {
                CanGetVerification = false;
                // The countdown runs from the current i, which is 60 after a load, after a
                // finished countdown, or after the number changes.
                this.AuthCodeTimer.Start();
            }
            else//失败提示
            {
                NoticeView notice = new NoticeView(errorMsg);
                notice.ShowDialog();
            }
        }

        private void NextStepAction(object obj)
        {
            // Checks run in this order and stop at the first failure, each with its own notice:
            // empty phone, empty code, phone pattern, then the server check.
            if (string.IsNullOrEmpty(this.PhoneNumber))
            {
                NoticeView notice = new NoticeView(ResourceHelper.LoadLanFromKey("ResetPwdView_PhoneNullTip"));
                notice.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(this.AuthCode))
            {
                NoticeView notice = new NoticeView(ResourceHelper.LoadLanFromKey("ResetPwdView_VerificaitonCodeNullTip"));
                notice.ShowDialog();
                return;
            }
            bool isValid = Regex.IsMatch(PhoneNumber, @"^1[34578]\d{9}$");
            if (!isValid)
            {
                NoticeView notice = new NoticeView(ResourceHelper.LoadLanFromKey("Common_PhoneInvalid"));
                notice.ShowDialog();
                return;
            }

            // Cleared first so that a token from an earlier successful check cannot let a wrong
            // code through.
            Token = null;
            // Blocks until the server answers. On success it fills Token; otherwise it fills
            // errorMsg.
            CheckVerify(PhoneNumber, AuthCode);
            if (string.IsNullOrEmpty(Token))
            {
                NoticeView notice = new NoticeView(errorMsg);
                notice.ShowDialog();
                return;
            }
            // Emptied so that the next full 11-digit entry, even the same number, counts as a
            // change and resets the countdown in PhoneTextChangedAction.
            lastNumber = "";
            // The reset window is hidden here, not closed as in GoBackAction, before the
            // confirm-password window is created.
            WindowOprHelper.HideWindow(Resources.ResetPwdView);
            WindowOprHelper.CreateWindow("ConfirmPwdView");
        }

        private void GoBackAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.ResetPwdView);
            WindowOprHelper.ShowWindow(Resources.AccountLoginView);
        }

        private void PhoneTextChangedAction(object obj)
        {
            // Enables the button for any 11 digits starting with 1 whose second digit is from 2 to
            // 9. The request in GetAuthCodeAction uses a narrower pattern.
            bool isValid = Regex.IsMatch(phoneNumber, @"^1[23456789]\d{9}$");
            CanGetVerification = isValid;

            // Only a complete 11-digit entry is compared. Shorter edits leave lastNumber and any
            // running countdown alone.
            if (phoneNumber.Length == 11)
            {
                if (phoneNumber != lastNumber)
                {
                    // A different full number stops the countdown and restores the label, so a
                    // code can be requested for the new number. This needs the timer that
                    // WinLoadedAction creates.
                    this.AuthCodeTimer.Stop();
                    i = 60;
                    GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");
                }
                lastNumber = phoneNumber;
            }
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private async Task<bool> GetVerify(string phoneNumber, string type)
        {
            // The request runs on a worker task. On failure, errorMsg gets the server message, or
            // the network notice when no response came back.
            Task<bool> task = Task.Factory.StartNew<bool>(() =>
            {
                MToolKit.Helper.HttpHelper.ResponseContent<object> re = ServiceHelper.Instance().Login.GetVerifyCode<object>(phoneNumber, type, LanguageEnum.EN);
                if (re != null && re.Result == Resources.True)
                {
                    return true;
                }
                else
                {
                    errorMsg = re != null ? re.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                    return false;
                }
            });
            // Waits synchronously before the await, so the returned task is already complete and
            // the caller's Result does not wait further.
            Task.WaitAll(task);
            return await task;
        }
        /// <summary>
        /// 检查验证码正确性
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="code"></param>
        private void CheckVerify(string phoneNumber, string code)
        {
            Task<bool> task = Task.Factory.StartNew<bool>(() =>
            {
                MToolKit.Helper.HttpHelper.ResponseContent<CheckVerifyCodeModel> re = ServiceHelper.Instance().Login.CheckVerifyCode<CheckVerifyCodeModel>(phoneNumber, code, VerifyCodeType.ModifyPassword);
                // Success needs a response, a true result and a data object; only then is the
                // token copied.
                if (re != null && re.Result == Resources.True && re.Data != null)
                {
                    Token = re.Data.token;
                    return true;
                }
                else//失败提示
                {
                    errorMsg = re != null ? re.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                    return false;
                }
            });
            // Blocks the calling thread until the check finishes. The task's bool is not read;
            // callers look at Token instead.
            task.Wait();
        }

        //窗体移动
        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.ResetPwdView);
        }

        #endregion

        #endregion
    }
}
