/*
 * Drives a WeChat QR-code sign-in window: it fetches a QR login page from the service, shows its
 * image and long-polls WeChat on a worker thread until the code is scanned, confirmed or refused.
 * A confirmed scan is sent to the notify server with the session key. The user info and account
 * binding are then checked through ServiceHelper. That leads either to the main window or to a
 * mobile-binding dialog, whose verification code comes back through
 * SecurityVerificationVM.OnRecvCode. A 60-second DispatcherTimer and the static isScan flag decide
 * whether an unscanned code is replaced, and qrGeneration ends stale polling loops.
 */
using MToolKit.Helper;
using MToolkit.Log;
using MToolKit.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// Instance state here is read and written both by the UI thread and by the worker tasks
    /// started below; window changes go through Application.Current.Dispatcher.
    /// </summary>
    public class WeChatLoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once by Loaded on the UI dispatcher and started each time a QR image is shown;
        /// Timer_Tick stops it, so it fires once per code.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Kept by CheckUser so the verification-code callback can bind the same WeChat account
        /// later.
        /// </summary>
        private WechatUserInfo wechatUserInfo;

        /// <summary>
        /// Set true only when the check-user call answers code 60001 and the binding dialog opens;
        /// reset on each browser load.
        /// </summary>
        public bool WeChatRegisterFlag { get; set; }
        public DelegateCommand<Object> CancelCommand { get; set; }
        public DelegateCommand<Object> WindowMoveCommand { get; set; }
        public DelegateCommand<Object> WebBrowserLoadedCommand { get; set; }
        public DelegateCommand<Object> RegisterCommand { get; set; }
        public DelegateCommand<Object> AccountLoginCommand { get; set; }

        private string toolTipText;
        public string ToolTipText
        {
            get
            {
                return toolTipText;
            }
            set
            {
                toolTipText = value;
                RaisePropertyChanged("ToolTipText");
            }
        }

        /// <summary>
        /// Set while the binding dialog is open and cleared after a successful binding.
        /// </summary>
        private bool isShowMainViewMasking;
        public bool IsShowMainViewMasking
        {
            get
            {
                return isShowMainViewMasking;
            }
            set
            {
                isShowMainViewMasking = value;
                RaisePropertyChanged("IsShowMainViewMasking");
            }
        }

        /// <summary>
        /// Collapsed on each browser load, and made visible together with ToolTipText when the user
        /// info or the account check fails.
        /// </summary>
        Visibility toolTipVisibility;
        public Visibility ToolTipVisibility
        {
            get { return toolTipVisibility; }
            set
            {
                toolTipVisibility = value;
                RaisePropertyChanged("ToolTipVisibility");
            }
        }

        /// <summary>
        /// True once a QR image is loaded into Frame; set false if downloading or decoding it
        /// throws.
        /// </summary>
        bool isShowQR;
        public bool IsShowQR
        {
            get { return isShowQR; }
            set
            {
                isShowQR = value;
                RaisePropertyChanged("IsShowQR");
            }
        }
        /// <summary>
        /// True when the saved software language equals Resources.CN, recomputed on each browser
        /// load.
        /// </summary>
        bool isLangCn;
        public bool IsCN
        {
            get { return isLangCn; }
            set
            {
                isLangCn = value;
                RaisePropertyChanged("IsCN");
            }
        }

        BitmapSource frame;
        public BitmapSource Frame
        {
            get { return frame; }
            set
            {
                frame = value;
                RaisePropertyChanged("Frame");
            }
        }

        private void CancelAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.WeChatLoginView);
        }

        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.WeChatLoginView);
        }

        private void WebBrowserLoadedAction(object obj)
        {
            ToolTipVisibility = Visibility.Collapsed;
            WeChatRegisterFlag = false;
            IsShowMainViewMasking = false;
            if (Model.SoftwareInfoModel.Instance.Language == Resources.CN)
                IsCN = true;
            else
                IsCN = false;
            // The QR fetch makes blocking web calls, so it runs on a pool thread rather than the
            // UI thread.
            Task.Factory.StartNew(() =>
            {
                Loaded();
            });
        }
        /// <summary>
        /// Shared entry for the first code and every refresh from Timer_Tick; the null check keeps
        /// a single timer and a single Tick handler across refreshes.
        /// </summary>
        void Loaded()
        {
            if (timer == null)
            {
                // Loaded runs on a worker thread; the timer must tick on the UI thread's dispatcher.
                timer = new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher);
                // Example: a code shown at t = 0 s is replaced at t = 60 s if no scan was reported
                // by then.
                timer.Interval = TimeSpan.FromSeconds(60);
                timer.Tick += Timer_Tick;
            }

            GetWechatLoginQRCode();
        }

        /// <summary>
        /// Also called directly, with null arguments, by the polling loop on a 403 answer. Stopping
        /// first makes each start fire once; Loaded then fetches a new code only while no scan was
        /// seen, and GetHtmlImage restarts the timer.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
            }
            if (!isScan)
            {
                Loaded();
            }
        }

        /// <summary>
        /// On a non-True result this only logs the message (nothing when the response is null) and
        /// returns without starting the timer.
        /// </summary>
        void GetWechatLoginQRCode()
        {
            HttpHelper.ResponseContent<WechatQRCodeInfo> response = ServiceHelper.Instance().Login.GetWechatLoginQRCode<WechatQRCodeInfo>();
            if (response != null && response.Result == Resources.True)
            {
                GetHtmlImage(response.Data);
            }
            else
            {
                if (response != null)
                    LogHelper.LogError("Wechat GetQRCode:" + response.Msg);
            }
        }

        /// <summary>
        /// Static, so all instances share it; the polling loop sets it when WeChat reports a scan,
        /// and Timer_Tick reads it to keep a scanned code on screen.
        /// </summary>
        private static bool isScan = false;
        // Counts the QR codes shown; a polling loop ends once a newer code has its own loop.
        private volatile int qrGeneration;
        //微信开放平台地址，环境变量 IXLARIX_WECHAT_URL 可指向本机（二维码图片与扫码状态长轮询）
        private static string WeChatOpenServer = Environment.GetEnvironmentVariable("IXLARIX_WECHAT_URL") ?? "https://open.weixin.qq.com";
        /// <summary>
        /// Reads the same environment variable as WeChatOpenServer, so one setting redirects both
        /// image and poll requests.
        /// </summary>
        private static string WeChatPollServer = Environment.GetEnvironmentVariable("IXLARIX_WECHAT_URL") ?? "https://lp.open.weixin.qq.com";
        /// <summary>
        /// Falls back to the built-in host when PathHelper.GetServerSetting returns null.
        /// </summary>
        private static string WeChatNotifyServer = PathHelper.GetServerSetting() ?? "https://api.cardservice.example";
        /// <summary>
        /// Turns the service's QR page into the shown image plus a polling loop; every request here
        /// blocks, so it is reached only from worker threads.
        /// </summary>
        void GetHtmlImage(WechatQRCodeInfo qr)
        {
            var html = HtmlHelper.DownloadHtml(qr.Url);
            if (!string.IsNullOrWhiteSpace(html))
            {
                var QRPath = HtmlHelper.GetHtmlImageUrlList(html).FirstOrDefault();
                // Cuts from the start of "uuid=" up to the next double quote and keeps the prefix,
                // so the fragment can be placed straight into the poll query; a page containing
                // uuid=ab12" yields "uuid=ab12".
                int index = html.IndexOf("uuid=");
                var last = html.IndexOf("\"", index);
                var hadScanUrl = html.Substring(index, last - index);
                // Taken once per page; the polling loop then advances it by one per request.
                var time = GetTimeStamp();

                if (!string.IsNullOrWhiteSpace(QRPath))
                {
                    try
                    {
                        WebClient wc = new WebClient();
                        using (MemoryStream ms = new MemoryStream(wc.DownloadData(WeChatOpenServer + QRPath)))
                        {
                            BitmapImage myBitmapImage = new BitmapImage();
                            myBitmapImage.BeginInit();
                            myBitmapImage.StreamSource = ms;
                            // OnLoad reads the whole stream during EndInit, so disposing the
                            // MemoryStream afterwards is fine; Freeze lets UI bindings use an
                            // image built on this worker thread.
                            myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            myBitmapImage.EndInit();
                            myBitmapImage.Freeze();
                            Frame = myBitmapImage;
                            IsShowQR = true;
                        }

                        // A new code waits for a new scan.
                        isScan = false;
                        timer.Start();
                        // Each new code increments the counter, so a loop holding an older value
                        // exits at its next while check; a response already in flight is still
                        // handled once.
                        int generation = ++qrGeneration;
                        // 监听扫描状态
                        Task.Factory.StartNew(() =>
                        {
                            while (generation == qrGeneration)
                            {
                                Thread.Sleep(10);
                                LogHelper.LogInfo("Start check QRCode States");
                                // Polls the WeChat long-poll endpoint with the uuid fragment cut
                                // from the QR page. The "_" value starts at the page's
                                // Unix-seconds stamp and grows by one per request, so each poll
                                // URL differs from the last. A failed poll is logged and tried again.
                                string data;
                                try
                                {
                                    HttpWebRequest QRCodeRequest = (HttpWebRequest)(WebRequest.Create(WeChatPollServer + "/connect/l/qrconnect?" + hadScanUrl + "&_=" + time));
                                    QRCodeRequest.Method = "Get";
                                    using (HttpWebResponse response = (HttpWebResponse)QRCodeRequest.GetResponse())
                                    using (Stream resStream = response.GetResponseStream())
                                    using (StreamReader result = new StreamReader(resStream, System.Text.Encoding.UTF8))
                                        data = result.ReadToEnd();
                                }
                                catch (Exception pollException)
                                {
                                    LogHelper.LogInfo("QRCode poll failed:" + pollException.Message);
                                    Thread.Sleep(1000);
                                    continue;
                                }
                                LogHelper.LogInfo("QRCode result:" + data);

                                // Example: "1700000000" becomes "1700000001" for the next request.
                                time = (Convert.ToInt64(time) + 1).ToString();
                                // 扫描成功
                                if (data.Contains("wx_errcode=404"))
                                {
                                    // Marks the code as scanned so the timer will not replace it;
                                    // polling continues, with one second between requests.
                                    isScan = true;
                                    Thread.Sleep(1000);
                                }
                                // Drops this code: with isScan false, stopping the timer and
                                // calling Timer_Tick directly fetches a replacement at once
                                // instead of after 60 seconds, and this loop returns.
                                if (data.Contains("wx_errcode=403"))
                                {
                                    isScan = false;
                                    timer.Stop();
                                    Timer_Tick(null, null);
                                    return;
                                }
                                // 已确认
                                if (data.Contains("wx_errcode=405"))
                                {
                                    // The code sits between the first pair of single quotes;
                                    // splitting x='AB'; yields x=, AB and ;, so values[1] is AB.
                                    string[] values = data.Split('\'');
                                    var code = values[1];
                                    // Sends the code with the session key as state. The reply is
                                    // read but not inspected, and the user info is then requested
                                    // with the same session key.
                                    HttpWebRequest LoginStateRequest = (HttpWebRequest)(WebRequest.Create(WeChatNotifyServer + "/notify/wx/login?code=" + code + "&state=" + qr.SessionKey));
                                    LoginStateRequest.Method = "Get";
                                    using (HttpWebResponse resLogin = (HttpWebResponse)LoginStateRequest.GetResponse())
                                    using (Stream resStreamLogin = resLogin.GetResponseStream())
                                    using (StreamReader resultLogin = new StreamReader(resStreamLogin, System.Text.Encoding.UTF8))
                                    {
                                        var loginresult = resultLogin.ReadToEnd();
                                    }

                                    GetUserInfo(qr.SessionKey);
                                    return;
                                }
                            }
                        });
                    }
                    catch (Exception wechatErrorException)
                    {
                        // The timer start and the polling loop come after the image inside this
                        // try, so a failed image download starts neither.
                        IsShowQR = false;
                        LogHelper.LogInfo("QRCode failed:" + wechatErrorException.Message);
                    }
                }
                else
                {
                    LogHelper.LogInfo("QRScanCode is null");
                }
            }
        }

        /// <summary>
        /// Seconds between the local clock and 1970-01-01 with no time-zone adjustment.
        /// Convert.ToInt64 rounds the fraction to the nearest whole number, so 1700000000.6 gives
        /// "1700000001".
        /// </summary>
        public static string GetTimeStamp()
        {
            return Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }

        /// <summary>
        /// Runs on the polling thread after a confirmation. On failure it shows the localized error
        /// tooltip and fetches a new QR code so the user can scan again.
        /// </summary>
        private void GetUserInfo(string sessionKey)
        {
            HttpHelper.ResponseContent<WechatUserInfo> response = ServiceHelper.Instance().Login.GetWechatUserInfo<WechatUserInfo>(sessionKey);

            if (response != null && response.Result == Resources.True)
            {
                CheckUser(response.Data);
            }
            else
            {
                LogHelper.LogError("Wechat GetUserInfo null");
                ToolTipVisibility = Visibility.Visible;
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_WechatInformationFail");
                GetWechatLoginQRCode();
            }
        }

        /// <summary>
        /// Hides the QR window behind a LoginingView it owns, then blocks this worker thread until
        /// the account check finishes.
        /// </summary>
        private void CheckUser(WechatUserInfo userInfo)
        {
            wechatUserInfo = userInfo;
            Application.Current.Dispatcher.Invoke(() =>
            {
                WindowOprHelper.CreateWindowWithOwner(Resources.LoginingView, WindowOprHelper.GetWindow((Resources.WeChatLoginView)));
                WindowOprHelper.HideWindow(Resources.WeChatLoginView);
            });
            CheckWxUser(userInfo.NickName, userInfo.Openid, userInfo.Token).Wait();
        }

        /// <summary>
        /// Runs the check on a pool thread and returns true when the account is found or the
        /// binding dialog opens, and false otherwise. Both callers block on it with Wait from
        /// worker threads.
        /// </summary>
        private async Task<bool> CheckWxUser(string nickName, string openId, string token)
        {

            Task<bool> task = new Task<bool>(() =>
            {
                HttpHelper.ResponseContent<WechatBindingModel> response = ServiceHelper.Instance().Login.WechatLoginCheckUser<WechatBindingModel>(openId, token);
                if (response != null && response.Result == Resources.True)
                {
                    LoginSucModel loginModel = new LoginSucModel()
                    {
                        MobileNumber = response.Data.MobileNumber,
                        Mobile = response.Data.MobileNumber,
                        Email = response.Data.Email,
                        Avatar = response.Data.Avatar,
                        NickName = response.Data.NickName,
                        GroupName = response.Data.GroupName,
                    };
                    // Blocks on the account lookup. Only a true answer logs in and swaps
                    // LoginingView for MainView; otherwise the model is just stored on the account
                    // view model.
                    if (ViewModelLocator.GetInstance().AccountLoginVM.GetAccountInfo(response.Data.MobileNumber).Result)
                    {
                        LogHelper.LogInfo("WxLogin bind pass (1/6)");
                        WeChatFlag = true;
                        ViewModelLocator.GetInstance().AccountLoginVM.GetUserInfo(loginModel);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            WindowOprHelper.CloseWindow((Resources.LoginingView));
                            LogHelper.LogInfo("logining colse, create mainview");
                            WindowOprHelper.CreateWindow(Resources.MainView);
                            WindowOprHelper.CloseWindow((Resources.WeChatLoginView));
                        });
                    }
                    else
                    {
                        ViewModelLocator.GetInstance().AccountLoginVM.loginSucModel = loginModel;
                    }
                    return true;
                }
                else
                {
                    // Any failed check brings the QR window back and closes LoginingView before
                    // the error code is examined.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.ShowWindow(Resources.WeChatLoginView);
                        WindowOprHelper.CloseWindow(Resources.LoginingView);
                    });
                    // Code 60001 opens the binding dialog over a masked main view; the OnRecvCode
                    // handler subscribed here removes itself after its first call.
                    if (response != null && response.Code == "60001")
                    {
                        WeChatRegisterFlag = true;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            IsShowMainViewMasking = true;
                            WindowOprHelper.CreateDialogWindow(Resources.ModifyAccountView);
                            ViewModelLocator.GetInstance().SecurityVerificationVM.OnRecvCode += SecurityVerificationVM_OnRecvCode;
                        });
                        LogHelper.LogInfo("WxLogin bind:" + nickName);
                        return true;
                    }
                    else
                    {
                        // Shows the service message, which is null when there was no response, and
                        // fetches a fresh code for another try.
                        var msg = response != null ? response.Msg : null;
                        ToolTipVisibility = Visibility.Visible;
                        ToolTipText = msg;
                        LogHelper.LogError("WxLogin bind:" + msg);
                        GetWechatLoginQRCode();
                        return false;
                    }
                }
            });
            task.Start();
            return await task;
        }

        /// <summary>
        /// Binds with the user info kept by CheckUser, then unsubscribes so a later code event does
        /// not bind a second time.
        /// </summary>
        private void SecurityVerificationVM_OnRecvCode(object sender, EventArgs e)
        {
            WechatBinding(wechatUserInfo, (e as CodeArg));
            ViewModelLocator.GetInstance().SecurityVerificationVM.OnRecvCode -= SecurityVerificationVM_OnRecvCode;
        }

        /// <summary>
        /// Sends the verification number and code with the WeChat identity on a worker thread. On
        /// success it closes both dialogs, lifts the mask and reruns CheckWxUser for the now-bound
        /// account; on failure it only logs, and the dialogs stay open.
        /// </summary>
        private void WechatBinding(WechatUserInfo userInfo, CodeArg code)
        {
            Task.Factory.StartNew(() =>
            {
                HttpHelper.ResponseContent<WechatBindingModel> response = ServiceHelper.Instance().Login.WechatBindingMobile<WechatBindingModel>(userInfo.Openid, userInfo.Token, code.AuthNumber, code.AuthCode, userInfo.NickName, userInfo.Headimgurl);

                if (response != null && response.Result == Resources.True)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        WindowOprHelper.CloseWindow(Resources.SecurityVerificationView);
                        WindowOprHelper.CloseWindow(Resources.ModifyAccountView);
                        IsShowMainViewMasking = false;
                    });
                    CheckWxUser(userInfo.NickName, userInfo.Openid, userInfo.Token).Wait();
                }
                else
                {
                    LogHelper.LogError("Wechat Binding:" + (response != null ? response.Msg : null));
                }
            });
        }

        private void Login(WechatBindingModel data)
        {
            AccountLoginViewModel avm = ViewModelLocator.GetInstance().AccountLoginVM;
            Application.Current.Dispatcher.Invoke(() =>
            {
                WindowOprHelper.CreateWindowWithOwner(Resources.LoginingView, WindowOprHelper.GetWindow((Resources.WeChatLoginView)));
                WindowOprHelper.HideWindow(Resources.WeChatLoginView);
            });
        }

        private void RegisterAction(object obj)
        {
            // Back to the account login window, which opens the register window over it.
            AccountLoginAction(obj);
            ViewModelLocator.GetInstance().AccountLoginVM.RegisterCommand.Execute(obj);
        }

        private void AccountLoginAction(object obj)
        {
            WindowOprHelper.CreateWindow(Resources.AccountLoginView);
            WindowOprHelper.CloseWindow(Resources.WeChatLoginView);
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            CancelCommand = new DelegateCommand<object>(CancelAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
            WebBrowserLoadedCommand = new DelegateCommand<object>(WebBrowserLoadedAction);
            RegisterCommand = new DelegateCommand<object>(RegisterAction);
            AccountLoginCommand = new DelegateCommand<object>(AccountLoginAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Set true by CheckWxUser on a successful WeChat login; its initial value is also true.
        /// </summary>
        public bool WeChatFlag = true;
    }
}
