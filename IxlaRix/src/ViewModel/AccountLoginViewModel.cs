/*
 * Drives the account login window. On load it restores the last account and, when remembering is
 * on, its stored password. The login command checks the input, opens the progress window and sends
 * the login on a background task. A successful reply goes to GetAccountInfo. If one company is
 * found, it is applied at once; if several are found, a company picker opens, and its event
 * handler finishes the login later using the reply kept in loginSucModel. GetUserInfo then stores
 * the user data, history, last account and settings and opens the SQLite database before MainView
 * replaces the login windows. Refusals bring the login window back with a tooltip, and a missing
 * reply is retried for up to three attempts.
 */
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;
using MControls.Controls;
using MToolkit.Log;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// State shared with other windows goes through ViewModelLocator and static services, so the
    /// WeChat flag set on another view model changes how both success and failure end here.
    /// </summary>
    public class AccountLoginViewModel : BaseViewModel
    {
        /// <summary>
        /// 获取登录成功的返回值
        /// </summary>
        public LoginSucModel loginSucModel;

        /// <summary>
        /// 历史登录记录
        /// </summary>
        private static List<HistoryLoginModel> AllHistories = new List<HistoryLoginModel>();

        #region Attribute

        /// <summary>
        /// 提示用户名或者密码错误、不匹配提示
        /// </summary>
        private string toolTipText;
        /// <summary>
        /// Every error path here sets this text first and then makes it visible through
        /// ToolTipVisibility.
        /// </summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                RaisePropertyChanged("ToolTipText");
            }
        }

        /// <summary>
        /// 提示用户名或者密码错误
        /// </summary>
        private Visibility toolTipVisibility;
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
        /// 控制AccountLoginView 遮罩层 是否收缩遮罩
        /// </summary>
        private bool isShowMainViewMasking;
        /// <summary>
        /// Only WinLoadedAction sets this in this class, resetting it to false on each load.
        /// </summary>
        public bool IsShowMainViewMasking
        {
            get { return isShowMainViewMasking; }
            set
            {
                isShowMainViewMasking = value;
                RaisePropertyChanged("IsShowMainViewMasking");
            }
        }

        /// <summary>
        /// 系统语言
        /// </summary>
        private bool isLangCn;
        /// <summary>
        /// Set on load by comparing the configured language with the CN resource string.
        /// </summary>
        public bool IsCN
        {
            get { return isLangCn; }
            set
            {
                isLangCn = value;
                RaisePropertyChanged("IsCN");
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        private string userIDText;
        public string UserIDText
        {
            get { return userIDText; }
            set
            {
                userIDText = value;
                RaisePropertyChanged("UserIDText");
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        private string userPwdText;
        /// <summary>
        /// Holds the password as typed; GetUserInfo passes it to the login history and
        /// PersistUserInformation stores its Md5Encrypt result.
        /// </summary>
        public string UserPwdText
        {
            get { return userPwdText; }
            set
            {
                userPwdText = value;
                RaisePropertyChanged("UserPwdText");
            }
        }

        /// <summary>
        /// 1.记住密码
        /// </summary>
        private bool isRememberPassword;
        /// <summary>
        /// Written back to SoftwareInfoModel.KeepPassword after a successful login, and forced off
        /// on load when the last-number file is missing.
        /// </summary>
        public bool IsRememberPassword
        {
            get { return isRememberPassword; }
            set
            {
                isRememberPassword = value;
                RaisePropertyChanged("IsRememberPassword");
            }
        }

        #endregion

        #region Command
        /// <summary>
        /// 忘记密码
        /// </summary>
        public DelegateCommand<object> ForgotPasswordCommand { get; set; }

        /// <summary>
        /// 注册
        /// </summary>
        public DelegateCommand<object> RegisterCommand { get; set; }

        /// <summary>
        /// 登录
        /// </summary>
        public DelegateCommand<object> LoginCommand { get; set; }

        /// <summary>
        /// 微信登陆
        /// </summary>
        public DelegateCommand<object> WeChatLoginCommand { get; set; }

        /// <summary>
        /// 窗口已经打开
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }

        /// <summary>
        /// 窗口已经关闭
        /// </summary>
        public DelegateCommand<object> WinColseCommand { get; set; }

        /// <summary>
        /// 窗口移动
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        #endregion


        #region Event
        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            // Hides any earlier error and the masking before the saved state is loaded.
            ToolTipVisibility = Visibility.Collapsed;
            IsShowMainViewMasking = false;
            // Replaces the shared history list on every load, so records saved by an earlier login
            // in this run are picked up.
            AllHistories = HistoryLoginPoolModel.GetInstance().LoadHistoryLoginList();
            // Chooses the server URL from Version.xml before any login can be sent.
            LoadSoftwareVersion();
            //是否记住密码
            IsRememberPassword = SoftwareInfoModel.Instance.KeepPassword;
            // Without the last-number file there is no remembered account, so the saved
            // remember-password choice is ignored.
            if (!File.Exists(PathHelper.LastNumberPath))
            {
                IsRememberPassword = false;
            }
            //获取上一个成功登陆的用户名
            LastSettingsDPLService.Instance = XmlHelper.Read<LastLoginModel>(PathHelper.LastNumberPath);//读取上一次登录的手机账号
            //获取用户名和密码
            if (SoftwareInfoModel.Instance.Language == Resources.CN) IsCN = true;
            else IsCN = false;
            // With no last account stored, both input fields are left as they are.
            if (!string.IsNullOrEmpty(LastSettingsDPLService.Instance.Number))
            {
                if (IsRememberPassword)
                {
                    // A record matches when either its number or its mobile equals the stored
                    // account and it was saved for the configured server; for example, a record
                    // whose mobile equals the stored value matches even if its number differs.
                    var result = AllHistories.FirstOrDefault(p => (p.Number == LastSettingsDPLService.Instance.Number || p.Mobile == LastSettingsDPLService.Instance.Number) && p.ServerAddress == SoftwareInfoModel.Instance.GetSysConfigUrl);
                    if (result != null)
                    {
                        // Shows the mobile number when there is one, falling back to the account
                        // number when it is empty.
                        UserIDText = string.IsNullOrEmpty(result.Mobile) ? result.Number : result.Mobile;
                        UserPwdText = Md5Helper.Md5Decrypt(result.Password);
                    }
                }
                else
                {
                    // Without remembering, only the account is restored and the password box is
                    // cleared.
                    UserIDText = LastSettingsDPLService.Instance.Number;
                    UserPwdText = string.Empty;
                }
            }
            LogHelper.LogInfo("load view success");
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        private void WinColseAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.AccountLoginView);
        }

        /// <summary>
        /// 窗口移动
        /// </summary>
        /// <param name="obj"></param>
        private void WindowMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Resources.AccountLoginView);
        }

        /// <summary>
        /// 点击忘记密码命令
        /// </summary>
        /// <param name="obj"></param>
        private void ForgotPasswordAction(object obj)
        {
            // The login window is hidden rather than closed, so its instance stays and can be
            // shown again.
            WindowOprHelper.CreateWindow(Resources.ResetPwdView);
            WindowOprHelper.HideWindow(Resources.AccountLoginView);
        }

        /// <summary>
        /// 点击注册命令
        /// </summary>
        /// <param name="obj"></param>
        private void RegisterAction(object obj)
        {
            WindowOprHelper.CreateWindow("RegisterView");
            WindowOprHelper.HideWindow(Resources.AccountLoginView);
        }


        /// <summary>
        /// 点击登录命令
        /// </summary>
        /// <param name="obj"></param>
        bool IsEmailLogin = false;
        /// <summary>
        /// Checks run in this order: empty account, empty password, then account format. The first
        /// failure shows its tooltip and stops without contacting the server.
        /// </summary>
        private void LoginAction(object obj)
        {
            if (string.IsNullOrEmpty(UserIDText))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("RegisterView_PhoneNullTip");
                ToolTipVisibility = Visibility.Visible;
            }
            else if (string.IsNullOrEmpty(UserPwdText))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("RegisterView_VerificaitonCodeNullTip");
                ToolTipVisibility = Visibility.Visible;
            }
            else
            {
                // A phone number here is eleven digits: a 1, then 3, 4, 5, 7 or 8, then nine more
                // digits (e.g. 13812345678). Anything else must pass the e-mail pattern or it is
                // rejected.
                if (!Regex.IsMatch(UserIDText, @"^1[34578]\d{9}$"))//电话验证
                {
                    // Accepts a local part of letters, digits and ._%+-, then @, one or more
                    // dot-separated domain labels, and a final label of two to four letters.
                    if (!Regex.IsMatch(UserIDText, @"^[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,4}$"))
                    {
                        ToolTipText = ResourceHelper.LoadLanFromKey("Common_PhoneInvalid");
                        ToolTipVisibility = Visibility.Visible;
                        return;
                    }
                    else
                        IsEmailLogin = true;
                }
                else
                    IsEmailLogin = false;
                // The progress window is owned by the login window, which is then hidden; later
                // steps either show it again on failure or close it on success.
                WindowOprHelper.CreateWindowWithOwner(Resources.LoginingView, WindowOprHelper.GetWindow(Resources.AccountLoginView));
                WindowOprHelper.HideWindow(Resources.AccountLoginView);
                // Clears the WeChat flag so the success and failure paths treat this as an account
                // login and close or restore AccountLoginView.
                ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag = false;
                Login(UserIDText, UserPwdText, IsEmailLogin);
            }
        }

        /// <summary>
        /// 微信登录
        /// </summary>
        /// <param name="obj"></param>
        private void WeChatLoginAction(object obj)
        {
            // Unlike the other navigation commands, this closes the login window instead of hiding
            // it.
            WindowOprHelper.CreateWindow(Resources.WeChatLoginView);
            WindowOprHelper.CloseWindow(Resources.AccountLoginView);
        }

        /// <summary>
        /// Keeps the company list so the picker's event handler can map the chosen index back to a
        /// company.
        /// </summary>
        List<AccountInfoModel> groupNameList = new List<AccountInfoModel>();
        /// <summary>
        /// Returns true when the login can go straight on: with no data, an empty list, or one
        /// company, whose details are applied at once. With more than one company it opens
        /// ChooseGroupView, subscribes the completion handler and returns false, leaving the rest
        /// of the login to that handler.
        /// </summary>
        public async Task<bool> GetAccountInfo(string userName)
        {
            ServiceHelper service = ServiceHelper.Instance();
            Task<bool> task = Task.Run(() =>
            {
                HttpHelper.ResponseContent<AccountInfoModel[]> res = service.Group.GetAccountInfo<AccountInfoModel[]>(userName);
                if (res != null && res.Data != null)
                {
                    if (res.Data.Length > 1)
                    {
                        // Several companies: the user picks one in ChooseGroupView, and
                        // ChooseGroupVM_OnChooseGroup goes on with the stored login.
                        groupNameList = res.Data.ToList();
                        // The picker list and the window must be set up on the UI thread, since
                        // this code runs inside Task.Run.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ViewModelLocator.GetInstance().ChooseGroupVM.GroupList = groupNameList;
                            ViewModelLocator.GetInstance().ChooseGroupVM.OnChooseGroup += ChooseGroupVM_OnChooseGroup;
                            WindowOprHelper.CreateWindow(Resources.ChooseGroupView);
                        });
                        return false;
                    }
                    else if (res.Data.Length == 1)
                    {
                        GetUserCompanyInfo(res.Data[0]);
                        return true;
                    }
                    else
                        return true;

                }
                else
                {
                    return true;
                }
            });
            return await task;
        }

        private void ChooseGroupVM_OnChooseGroup(object sender, EventArgs e)
        {
            // Reads the chosen index from the GroupListArg and applies that company before the
            // user data is stored.
            int index = (e as GroupListArg).GroupIndex;
            GetUserCompanyInfo(groupNameList[index]);
            // Uses the login reply that Login kept in loginSucModel after GetAccountInfo returned
            // false.
            GetUserInfo(loginSucModel);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WindowOprHelper.CloseWindow(Resources.LoginingView);
                LogHelper.LogInfo("logining colse, create mainview");
                WindowOprHelper.CreateWindow(Resources.MainView);
                // Unsubscribes so a later login that opens the picker again does not run this
                // handler twice.
                ViewModelLocator.GetInstance().ChooseGroupVM.OnChooseGroup -= new EventHandler(ChooseGroupVM_OnChooseGroup);
                WindowOprHelper.CloseWindow(Resources.ChooseGroupView);
                // Closes whichever login window started the flow, judged by the WeChat flag.
                if (ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag)
                    WindowOprHelper.CloseWindow(Resources.WeChatLoginView);
                else
                    WindowOprHelper.CloseWindow(Resources.AccountLoginView);
            }
            ));
        }

        /// <summary>
        /// 用户名登录流程
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="tries">the tries made already without a reply from the server</param>
        public void Login(string userName, string password, bool isEmail, int tries = 0)
        {
            // Sends the request on a new task so the UI stays free; this method returns at once,
            // and every outcome is shown through the dispatcher.
            ServiceHelper service = ServiceHelper.Instance();
            Task.Factory.StartNew(() =>
            {
                HttpHelper.ResponseContent<LoginSucModel> rst;
                if (isEmail)
                    rst = service.Login.EmailLogin<LoginSucModel>(userName, password);
                else
                    rst = service.Login.Login<LoginSucModel>(userName, password);
                // Only a Result equal to the True resource counts as success; any other non-null
                // reply is treated as a refusal from the server.
                if (rst != null && rst.Result == Resources.True)
                {
                    // Blocks this background task until the company lookup finishes; false means
                    // the company picker has taken over.
                    if (GetAccountInfo(userName).Result)//获取公司信息
                    {
                        LogHelper.LogInfo("Login pass (1/6)");
                        GetUserInfo(rst.Data);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WindowOprHelper.CloseWindow(Resources.LoginingView);
                            LogHelper.LogInfo("logining colse, create mainview");
                            WindowOprHelper.CreateWindow(Resources.MainView);
                            if (ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag)
                                WindowOprHelper.CloseWindow(Resources.WeChatLoginView);
                            else
                                WindowOprHelper.CloseWindow(Resources.AccountLoginView);
                        }
                        ));
                    }
                    else
                    {
                        // Kept for ChooseGroupVM_OnChooseGroup, which finishes the login once a
                        // company is chosen.
                        loginSucModel = rst.Data;
                    }
                }
                else
                {
                    // A reply that arrived but failed is shown at once and not retried.
                    if (rst != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // For a WeChat login, no window or tooltip is changed here; the
                            // failure is only logged.
                            if (ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag)
                            {

                            }
                            else
                            {
                                WindowOprHelper.ShowWindow(Resources.AccountLoginView);
                                WindowOprHelper.CloseWindow(Resources.LoginingView);
                                // Two known server messages map to translated texts; any other
                                // message is shown as the server sent it.
                                if (rst.Msg == Resources.LoginAccNotExist)
                                {
                                    ToolTipText = ResourceHelper.LoadLanFromKey("AccountLoginView_AccNotExist");
                                }
                                else if (rst.Msg == Resources.LoginPwdFail)
                                {
                                    ToolTipText = ResourceHelper.LoadLanFromKey("AccountLoginView_PwdFail");
                                }
                                else
                                {
                                    ToolTipText = rst.Msg;
                                }
                                ToolTipVisibility = Visibility.Visible;
                            }
                            LogHelper.LogError("Login fail:" + rst.Msg);
                        }
                        ));
                    }
                    else if (tries < 2)//服务器出错-重试
                    {
                        // The 500 ms pause runs on the background task, not the UI thread, before
                        // the next attempt starts its own task.
                        Thread.Sleep(500);
                        Login(userName, password, isEmail, tries + 1);
                    }
                    else//三次无应答：回到登录窗口并提示
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WindowOprHelper.ShowWindow(Resources.AccountLoginView);
                            WindowOprHelper.CloseWindow(Resources.LoginingView);
                            ToolTipText = ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                            ToolTipVisibility = Visibility.Visible;
                        }));
                    }
                }
            });
        }


        /// <summary>
        /// 邮箱登陆流程
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public void EmailLogin(string userName, string password)
        {

        }
        /// <summary>
        /// 邮箱注册流程
        /// </summary>
        public void EmailRegister()
        {

        }


        // 获取用户信息
        public void GetUserInfo(LoginSucModel userInfo)
        {
            // These steps are logged as 2 to 6 of the login; the user data, password hash and
            // avatar are stored before any history or settings are written.
            PersistUserInformation(userInfo);//persist登录认证用户信息
            LogHelper.LogInfo("Persist userinfo pass (2/6)");
            // The account typed in the login window is what gets saved, not the mobile or number
            // from the reply.
            string toSaveUserName = UserIDText;
            // WeChat logins leave no entry in the password history.
            if (!ViewModelLocator.GetInstance().WeChatLoginVM.WeChatFlag)
            {
                HistoryLoginPoolModel.GetInstance().AddHistoryLoginModel(userInfo.NickName, UserPwdText, toSaveUserName);//获取最后登陆的用户名和密码，保存到历史记录中(如果登陆成功的话)
                HistoryLoginPoolModel.SaveHistoryLoginList();
                LogHelper.LogInfo("Record history pass (3/6)");
            }
            else
            {
                LogHelper.LogInfo("Wechat login is not recorded (3/6)");
            }

            // The last account is overwritten on each successful login, so the next load of this
            // window restores this one.
            LastSettingsDPLService.Instance.LastSendDateTime = DateTime.Now.ToString();
            LastSettingsDPLService.Instance.Number = UserIDText;
            LastSettingsDPLService.SaveLastNumber();//将上一个登陆的用户名替换成当前用户名
            LogHelper.LogInfo("Record LastLogin pass (4/6)");

            // Saves the remember choice that WinLoadedAction reads back on the next load.
            SoftwareInfoModel.Instance.KeepPassword = IsRememberPassword;
            // Fills an empty card processing API with the default resource before the settings
            // file is written.
            if (string.IsNullOrEmpty(SoftwareInfoModel.Instance.CardProcAPI)) SoftwareInfoModel.Instance.CardProcAPI = Resources.BaiduAPI;
            XmlHelper.Write<SoftwareInfoModel>(SoftwareInfoModel.Instance, PathHelper.SoftwareInfoPath);
            LogHelper.LogInfo("Record software setting pass (5/6)");
            try
            {
                // Creates the database file only when it is missing, then opens the connection in
                // either case.
                if (!File.Exists(PathHelper.GetSqlPath()))
                {
                    ServiceHelper.Instance().SQLite.CreateNewDB(PathHelper.GetSqlPath());
                }
                ServiceHelper.Instance().SQLite.Init(PathHelper.GetSqlConn());
                LogHelper.LogInfo("SQLite conn pass  (6/6)");
            }
            catch (Exception ex)
            {
                // A database failure is only logged, so the login still goes on to MainView.
                LogHelper.LogInfo("SQLite conn fail:" + ex.Message);
            }

        }
        /// <summary>
        /// Copies the chosen company's code, admin value and name into the shared user account.
        /// </summary>
        private void GetUserCompanyInfo(AccountInfoModel model)
        {
            UserInfoDPLService.UserAccount.CompanyCode = model.companyCode;
            UserInfoDPLService.UserAccount.CompanyAdmin = model.companyAdmin;
            UserInfoDPLService.UserAccount.EnterpriseName = model.companyName;
        }

        /// <summary>
        /// 将登录结果中User相关数据持久化
        /// </summary>
        /// <param name="userInfo"></param>
        private void PersistUserInformation(LoginSucModel userInfo)
        {
            if (userInfo.GroupName != "")
            {
            }
            else
            {
            }
            // Contact fields come from the server reply, while the password below comes from the
            // login box.
            UserInfoDPLService.UserAccount.Email = userInfo.Email;
            UserInfoDPLService.UserAccount.Mobile = userInfo.MobileNumber;
            UserInfoDPLService.UserAccount.UserName = userInfo.NickName;
            UserInfoDPLService.UserAccount.MzNumber = userInfo.MzNumber;
            // Stores the Md5Encrypt result of the typed password, not the text itself.
            UserInfoDPLService.UserAccount.Password = Md5Helper.Md5Encrypt(UserPwdText);


            // The avatar folder must exist before DownloadPic writes into it.
            if (!Directory.Exists(PathHelper.GetCardAvatarPath()))
            {
                DirectoryInfo info = new DirectoryInfo(PathHelper.GetCardAvatarPath());
                info.Create();
            }
            UserInfoDPLService.UserAccount.Avatar = DownloadPic(userInfo.Avatar);
        }

        /// <summary>
        /// Builds the local path from the avatar folder and the URL's file name; for example, a URL
        /// ending in face.png gives the folder path followed by face.png. A null avatar gives an
        /// empty string. An existing file is reused without downloading, and after a failed
        /// download the error is logged and the path is still returned.
        /// </summary>
        public string DownloadPic(string avatar)
        {
            string localFilePath = PathHelper.GetCardAvatarPath() + Path.GetFileName(avatar);
            if (avatar == null)
            {
                localFilePath = string.Empty;
            }
            else
            {
                // An empty avatar string skips the download and returns just the folder path,
                // since its file name is empty.
                if (!File.Exists(localFilePath) && !string.IsNullOrEmpty(avatar))
                {
                    MWebClient mWebClient = new MWebClient();
                    try
                    {
                        mWebClient.DownloadFile(avatar, localFilePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError("MWebClient:" + ex.Message);
                    }
                    // Disposed after the try/catch, so it is released whether or not the download
                    // threw.
                    mWebClient.Dispose();
                }
            }
            return localFilePath;
        }

        /// <summary>
        /// 加载软件版本
        /// </summary>
        private void LoadSoftwareVersion()
        {
            // Scope 1 selects the test server; 2, any other value, or a missing Version.xml
            // selects the official server.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Version.xml"))
            {
                SoftwareVersionModel softwareVersion = XmlHelper.Read<SoftwareVersionModel>(AppDomain.CurrentDomain.BaseDirectory + "Version.xml");
                if (softwareVersion.Scope == 1)
                {
                    PathHelper.IxlaRixServerUrl = PathHelper.GetTestUrl();
                }
                else if (softwareVersion.Scope == 2)
                {
                    PathHelper.IxlaRixServerUrl = PathHelper.GetOfficialUrl();
                }
                else
                {
                    PathHelper.IxlaRixServerUrl = PathHelper.GetOfficialUrl();
                }
            }
            else
            {
                PathHelper.IxlaRixServerUrl = PathHelper.GetOfficialUrl();
            }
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
            // Each command runs its handler with the view's parameter, which every handler here
            // ignores.
            ForgotPasswordCommand = new DelegateCommand<object>(ForgotPasswordAction);
            RegisterCommand = new DelegateCommand<object>(RegisterAction);
            LoginCommand = new DelegateCommand<object>(LoginAction);
            WeChatLoginCommand = new DelegateCommand<object>(WeChatLoginAction);
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinColseCommand = new DelegateCommand<object>(WinColseAction);
            WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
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
