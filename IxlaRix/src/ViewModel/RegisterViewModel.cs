/*
 * Runs a registration window in two steps: request an SMS verification code for a mobile number,
 * then submit the number with the code. Each request runs on a pool task through ServiceHelper and
 * the caller waits for it. Failures leave their message in errorMsg, and a successful check stores
 * the server token in Token. A one-second DispatcherTimer and a static counter drive a 60-step
 * countdown that re-enables the get-code button, and entering a different 11-digit number stops
 * it. LoadedCommand has to run before PhoneTextChanged or GetAuthCode, because it creates the
 * timer those handlers use.
 */
using System;
using MToolKit.MVVM.Framework;
using MToolKit.Helper;
using IxlaRix.Service;
using MControls.Themes.Styles;
using System.Threading.Tasks;
using HttpService;
using System.Windows.Threading;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using System.Windows;
using System.Text.RegularExpressions;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// View model for the registration window; its commands are created in InitializedCommand.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        #region Attribute Init
        #region Command
        /// <summary>
        /// 窗体加载Command
        /// </summary>
        public DelegateCommand<object> LoadedCommand { get; set; }
        /// <summary>
        /// 返回Command
        /// </summary>
        public DelegateCommand<object> GoBackCommand { get; set; }
        /// <summary>
        /// 手机输入框事件Command
        /// </summary>
        public DelegateCommand<object> PhoneTextChangedCommand { get; set; }
        /// <summary>
        /// 获取验证码Command
        /// </summary>
        public DelegateCommand<object> GetAuthCodeCommand { get; set; }
        /// <summary>
        /// 注册Command
        /// </summary>
        public DelegateCommand<object> RegisterCommand { get; set; }
        /// <summary>
        /// 移动窗体Command
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }

        #endregion

        #region Attribute
        /// <summary>
        /// 获取验证码文本
        /// </summary>
        private string getAuthContent;
        /// <summary>
        /// Button label that shows either the plain get-code text or the retry text with the
        /// seconds left.
        /// </summary>
        public string GetAuthContent
        {
            get { return getAuthContent; }
            set { getAuthContent = value; RaisePropertyChanged("GetAuthContent"); }
        }
        /// <summary>
        /// 手机号
        /// </summary>
        private string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; RaisePropertyChanged("PhoneNumber"); }
        }

        /// <summary>
        /// 验证码
        /// </summary>
        private string authCode;
        public string AuthCode
        {
            get { return authCode; }
            set { authCode = value; RaisePropertyChanged("AuthCode"); }
        }

        /// <summary>
        /// 是否可获取验证码
        /// </summary>
        private bool canGetVerification;
        /// <summary>
        /// Bound to whether the get-code button is enabled; set from the phone regex, cleared when
        /// a code is sent and set back when the countdown ends.
        /// </summary>
        public bool CanGetVerification
        {
            get { return canGetVerification; }
            set { canGetVerification = value; RaisePropertyChanged("CanGetVerification"); }
        }
        #endregion
        #endregion

        #region Command Execution

        private DispatcherTimer AuthCodeTimer;//验证码定时器
        /// <summary>
        /// The counter is static, so all instances of this class share it. It is reset to 60 on
        /// load, when the number changes and when the countdown ends.
        /// </summary>
        private static int i = 60;
        /// <summary>
        /// Holds the last complete 11-digit number, so PhoneTextChangedAction can tell a real
        /// change from retyping the same number.
        /// </summary>
        string lastNumber;//前一个手机号
        string errorMsg;//错误报错信息
        /// <summary>
        /// Set from the response data only when CheckVerify succeeds; a failed check leaves the
        /// previous value in place.
        /// </summary>
        public string Token;
        /// <summary>
        /// 窗体加载执行方法
        /// </summary>
        /// <param name="Obj">参数</param>
        private void LoadedAction(object obj)
        {

            i = 60;
            // The timer is created once per instance, so loading again does not attach a second
            // Tick handler.
            if (AuthCodeTimer == null)
            {
                AuthCodeTimer = new DispatcherTimer();
                AuthCodeTimer.Interval = TimeSpan.FromSeconds(1.0);//它启动的计时间隔
                AuthCodeTimer.Tick += new EventHandler(AuthCodeTimer_Tick);
            }
            GetAuthContent = ResourceHelper.LoadLanFromKey("RegisterView_GetVerificationCode");
        }

        /// <summary>
        /// 时间控件事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AuthCodeTimer_Tick(object sender, EventArgs e)
        {
            // The label shows the current count and the counter is decremented afterwards.
            // Starting from 60, the ticks show (60), (59) and so on down to (0), and on that last
            // tick the timer stops, so one countdown takes 61 ticks, about 61 seconds.
            GetAuthContent = ResourceHelper.LoadLanFromKey("RegisterView_GetAgain") + "(" + i + ")";
            if (i == 0)
            {
                AuthCodeTimer.Stop();
                i = 60;
                GetAuthContent = ResourceHelper.LoadLanFromKey("RegisterView_GetVerificationCode");
                CanGetVerification = true;
            }
            // Not after the reset, so the next countdown starts its first tick from 60 again.
            else
                i--;
        }

        /// <summary>
        /// 注册方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void RegisterAction(object obj)
        {
            // The checks run in order: empty phone, empty code, phone format, and only then the
            // server check, so a request is sent only for input that passes all of them.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                NoticeView noticeView = new NoticeView(ResourceHelper.LoadLanFromKey("RegisterView_PhoneNullTip"));
                noticeView.ShowDialog();
                return;
            }
            else if (string.IsNullOrEmpty(AuthCode))
            {
                NoticeView noticeView = new NoticeView(ResourceHelper.LoadLanFromKey("RegisterView_VerificaitonCodeNullTip"));
                noticeView.ShowDialog();
                return;
            }
            if (!Regex.IsMatch(PhoneNumber, @"^1[34578]\d{9}$"))
            {
                NoticeView noticeView = new NoticeView(ResourceHelper.LoadLanFromKey("Common_PhoneInvalid"));
                noticeView.ShowDialog();
                return;
            }
            // Reading Result blocks the calling thread until the server replies. On success
            // lastNumber is cleared, so entering the same number again later counts as a change.
            if (CheckVerify(PhoneNumber, AuthCode).Result)
            {
                lastNumber = "";
                WindowOprHelper.HideWindow("RegisterView");
                WindowOprHelper.CreateWindow("ImproveProfileView");
            }
            else
            {
                NoticeView noticeView = new NoticeView(errorMsg);
                noticeView.ShowDialog();
            }
        }

        /// <summary>
        /// 返回方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void GoBackAction(object obj)
        {
            WindowOprHelper.CloseWindow("RegisterView");
            // Closes the registration window and shows the account login window again.
            WindowOprHelper.ShowWindow(Resources.AccountLoginView);
        }

        /// <summary>
        /// 手机号输入框切换事件
        /// </summary>
        /// <param name="obj">参数</param>
        private void PhoneTextChangedAction(object obj)
        {
            // The enable check allows a second digit from 2 to 9, while GetAuthCodeAction checks
            // against 3, 4, 5, 7 or 8 before sending. For example, 16012345678 enables the button,
            // but clicking it shows the invalid-number notice and disables the button again.
            var ret = Regex.IsMatch(phoneNumber, @"^1[23456789]\d{9}$");
            CanGetVerification = ret;
            // Only a complete 11-digit entry is compared with lastNumber. A different number stops
            // any running countdown and resets the counter and label, while CanGetVerification
            // still comes from the regex above.
            if (phoneNumber.Length == 11)
            {
                if (phoneNumber != lastNumber)
                {
                    AuthCodeTimer.Stop();
                    i = 60;
                    GetAuthContent = ResourceHelper.LoadLanFromKey("ResetPwdView_GetVerificationCode");
                }
                lastNumber = phoneNumber;
            }
        }

        /// <summary>
        /// 获取验证码方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void GetAuthCodeAction(object obj)
        {
            var ret = Regex.IsMatch(PhoneNumber, @"^1[34578]\d{9}$");
            if (!ret)
            {
                NoticeView noticeView = new NoticeView(ResourceHelper.LoadLanFromKey("Common_PhoneInvalid"));
                noticeView.ShowDialog();
                CanGetVerification = false;
                return;
            }
            // After the server accepts the request, the button is disabled and the countdown
            // starts; on failure the server or network message is shown and the button state is
            // left as it was.
            if (GetVerify(PhoneNumber, "0").Result)
            {
                AuthCode = "8888";
                CanGetVerification = false;
                AuthCodeTimer.Start();
            }
            else
            {
                NoticeView noticeView = new NoticeView(errorMsg);
                noticeView.ShowDialog();
            }
        }

        /// <summary>
        /// 移动窗体方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WindowMoveAction(object obj)
        {
            MToolKit.Helper.WindowOprHelper.MoveWindow("RegisterView");
        }

        #endregion

        #region ViewModel  Method
        protected override void InitializedAttribute()
        {

        }
        protected override void InitializedCommand()
        {
            
            this.LoadedCommand = new DelegateCommand<object>(LoadedAction);
            this.GoBackCommand = new DelegateCommand<object>(GoBackAction);
            this.PhoneTextChangedCommand = new DelegateCommand<object>(PhoneTextChangedAction);
            this.GetAuthCodeCommand = new DelegateCommand<object>(GetAuthCodeAction);
            this.RegisterCommand = new DelegateCommand<object>(RegisterAction);
            this.WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
        }
        protected override void RegisterLanguageHandle()
        {

        }
        #endregion
        #region  Request
        /// <summary>
        /// 获取验证码  手机注册也适用
        /// </summary>
        /// <param name="phoneNumber">手机号</param>
        /// <param name="type">验证码类型 0  常规注册验证码  1  密码找回验证</param>
        /// <returns></returns>
        private async Task<bool> GetVerify(string phoneNumber, string type)
        {
            // The service call runs on a pool thread and Task.WaitAll blocks the caller until it
            // ends, so the await then finishes at once and the method returns a completed task.
            Task<bool> task = Task.Factory.StartNew(() => 
            {
                var response = ServiceHelper.Instance().Login.GetVerifyCode<Object>(phoneNumber, type, LanguageEnum.CN);
                // Success needs a non-null response whose Result equals Resources.True. A null
                // response stores the network-unstable message in errorMsg instead of a server
                // message.
                if (response != null && response.Result == Resources.True)
                {
                    return true;
                }
                errorMsg = response != null ? response.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                return false;
            });
            Task.WaitAll(task);
            return await task;
        }
        #endregion
        /// <summary>
        /// 验证 验证码是否正确
        /// </summary>
        /// <param name="phoneNumber">手机号</param>
        /// <param name="code">验证码</param>
        /// <returns></returns>
        private async Task<bool> CheckVerify(string phoneNumber, string code)
        {
            Task<bool> task = Task.Factory.StartNew(() =>
            {
                // Checks the code with the registration verify type; only a successful check reads
                // response.Data to fill Token.
                var response = ServiceHelper.Instance().Login.CheckVerifyCode<CheckVerifyCodeModel>(phoneNumber, code, VerifyCodeType.Regist);
                if (response != null && response.Result == Resources.True)
                {
                    Token = response.Data.token;
                    return true;
                }
                errorMsg = response != null ? response.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                return false;
            });
            Task.WaitAll(task);
            return await task;
        }

    }
}
