/*
 * Runs a dialog where the user enters a new mobile number or email to bind or update, then hands
 * off to a security-verification window. On load it chooses mobile or email wording. If the WeChat
 * login window exists it is always mobile. Otherwise the IsModifyMobile flag on the
 * users-management view model decides, and the Bind or Update wording depends on whether the
 * current account already has that value. Confirm checks the entry with a regex, and on success
 * hides this window and shows or opens the verification window. Closing clears the main and WeChat
 * masking overlays, closes any verification window and drops this window's stored instance.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// View model for the account-modification window. Commands are created in InitializedCommand,
    /// and each bindable property raises its change notification by its literal name.
    /// </summary>
    public class ModifyAccountViewModel : BaseViewModel
    {
        #region Attribute Init

        #region Command
        /// <summary>
        /// 窗体加载Command
        /// </summary>
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        /// <summary>
        /// 返回Command
        /// </summary>
        public DelegateCommand<object> GoBackCommand { get; set; }
        /// <summary>
        /// 移动窗体Command
        /// </summary>
        public DelegateCommand<object> WindowMoveCommand { get; set; }
        /// <summary>
        /// 确定Command
        /// </summary>
        public DelegateCommand<object> ConfirmCommand { get; set; }
        /// <summary>
        /// 注销窗体Command
        /// </summary>
        public DelegateCommand<object> WinClosingCommand { get; set; }
        #endregion

        #region Attribute
        /// <summary>
        /// 修改密码的标题
        /// </summary>
        private string modifyAccountTitle;
        public string ModifyAccountTitle
        {
            get { return modifyAccountTitle; }
            // The string given to RaisePropertyChanged must match the property name exactly or the
            // bound text will not refresh; the other properties follow the same pattern.
            set { modifyAccountTitle = value; RaisePropertyChanged("ModifyAccountTitle"); }
        }

        /// <summary>
        /// 水印文字
        /// </summary>
        private string accountWaterMarkText;
        public string AccountWaterMarkText
        {
            get { return accountWaterMarkText; }
            set { accountWaterMarkText = value; RaisePropertyChanged("AccountWaterMarkText"); }
        }

        /// <summary>
        /// 账户
        /// </summary>
        private string accountText;
        public string AccountText
        {
            get { return accountText; }
            set { accountText = value; RaisePropertyChanged("AccountText"); }
        }

        /// <summary>
        /// ToolTip文本
        /// </summary>
        private string toolTipText;
        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; RaisePropertyChanged("ToolTipText"); }
        }

        /// <summary>
        /// ToolTip可见性
        /// </summary>
        private Visibility toolTipVisibility;
        public Visibility ToolTipVisibility
        {
            get { return toolTipVisibility; }
            // Set to Collapsed at the start of every load and made Visible only when ModifyMobile
            // or ModifyEmail rejects the entry.
            set { toolTipVisibility = value; RaisePropertyChanged("ToolTipVisibility"); }
        }
        #endregion
        #endregion

        #region Command Execution
        /// <summary>
        /// 窗体加载执行方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WinLoadedAction(object obj)
        {
            // Cleared at each load so an earlier error tip or typed entry is not shown when the
            // window opens again.
            this.ToolTipVisibility = Visibility.Collapsed;
            this.AccountText = string.Empty;
            // While the WeChat login window exists, this dialog always handles binding a mobile
            // number and ignores the users-management flag.
            if (WindowOprHelper.IsExist(Resources.WeChatLoginView))//微信
            {
                #region 绑定手机
                this.AccountWaterMarkText = ResourceHelper.LoadLanFromKey("ModifyAccountView_Pls") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                this.ModifyAccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Bind") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");

                // The verification window is created and then hidden right away, so GoNextAction
                // later finds it existing and only shows it instead of opening a new dialog.
                WindowOprHelper.CreateWindow(Resources.SecurityVerificationView);
                WindowOprHelper.HideWindow(Resources.SecurityVerificationView);
                #endregion
            }
            else
            {
                UsersManageViewModel vm = ViewModelLocator.GetInstance().UsersManageVM;
                // IsModifyMobile selects mobile (true) or email (false), so it has to be set
                // before this window loads.
                if (vm.IsModifyMobile)
                {
                    #region 修改、绑定手机
                    this.AccountWaterMarkText = ResourceHelper.LoadLanFromKey("ModifyAccountView_Pls") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");

                    // An empty stored mobile means none is bound yet, so the title uses the Bind
                    // wording; any stored value gives the Update wording.
                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Mobile))
                    {
                        this.ModifyAccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Bind") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                    }
                    else
                    {
                        this.ModifyAccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Update") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Mobile");
                    }
                    #endregion
                }
                else
                {
                    #region 修改、绑定邮箱
                    this.AccountWaterMarkText = ResourceHelper.LoadLanFromKey("ModifyAccountView_Pls") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Email");

                    if (string.IsNullOrEmpty(UserInfoDPLService.UserAccount.Email))
                    {
                        this.ModifyAccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Bind") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Email");
                    }
                    else
                    {
                        this.ModifyAccountTitle = ResourceHelper.LoadLanFromKey("ModifyAccountView_Update") + ResourceHelper.LoadLanFromKey("ModifyAccountView_Email");
                    }
                    #endregion
                }

                // The main window's mask is raised only on this non-WeChat path; GoBackAction and
                // WinClosingAction lower it again.
                ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = true;
            }
        }

        /// <summary>
        /// 确定方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void ConfirmAction(object obj)
        {
            if (WindowOprHelper.IsExist(Resources.WeChatLoginView))
            {
                ViewModelLocator.GetInstance().SecurityVerificationVM.Account = AccountText;
                // The account and a masked copy are handed to the verification view model before
                // validation runs. The regex hides the middle four digits, so 13812345678 becomes
                // 138****5678; text with no match is passed through unchanged.
                ViewModelLocator.GetInstance().SecurityVerificationVM.AccountNum = Regex.Replace(AccountText, @"(\d{3})\d{4}(\d{4})", "$1****$2");
                ModifyMobile();
            }
            else
            {
                UsersManageViewModel vm = ViewModelLocator.GetInstance().UsersManageVM;
                // The same flag read in WinLoadedAction is read again here, so the validation path
                // matches the wording the window was opened with.
                if (vm.IsModifyMobile)
                {
                    ModifyMobile();
                }
                else
                {
                    // ModifyEmail receives true when no email is stored yet and false when one
                    // already exists.
                    if (String.IsNullOrEmpty(UserInfoDPLService.UserAccount.Email))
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
        /// 更改手机
        /// </summary>
        private void ModifyMobile()
        {
            // Accepts exactly 11 digits that start with 1 followed by 3, 4, 5, 7 or 8. For
            // example, 13812345678 passes, while 12812345678 and 1381234567 fail. On failure the
            // tip is shown and the window stays open. Regex.IsMatch throws on a null input, which
            // is why the field is reset to empty on load.
            if (!Regex.IsMatch(AccountText, @"^1[34578]\d{9}$"))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_PhoneInvalid");
                ToolTipVisibility = Visibility.Visible;
                return;
            }
            else
            {
                GoNextAction();
            }
        }

        /// <summary>
        /// 更改邮箱
        /// </summary>
        private void ModifyEmail(bool isBind)
        {
            if (!Regex.IsMatch(AccountText, @"^[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,4}$"))
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_PhoneInvalid");
                ToolTipVisibility = Visibility.Visible;
                return;
            }
            else
            {
                GoNextAction();
            }
        }

        /// <summary>
        /// 邮箱/手机填写正确 打开验证码页面
        /// </summary>
        private void GoNextAction()
        {
            //隐藏当前窗体
            WindowOprHelper.HideWindow(Resources.ModifyAccountView);
            // In the WeChat path the verification window was pre-created in WinLoadedAction and is
            // only shown here; otherwise it is opened as a new dialog window.
            if (WindowOprHelper.IsExist(Resources.SecurityVerificationView))//微信
                WindowOprHelper.ShowWindow(Resources.SecurityVerificationView);//微信登录-》绑定手机（主界面）-》修改账号-》安全验证
            else
                WindowOprHelper.CreateDialogWindow(Resources.SecurityVerificationView);
        }

        /// <summary>
        /// 返回方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void GoBackAction(object obj)
        {
            // Closes this window and lowers the main mask that WinLoadedAction raised on the
            // non-WeChat path.
            WindowOprHelper.CloseWindow(Resources.ModifyAccountView);
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
        }

        /// <summary>
        /// 注销窗体方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WinClosingAction(object obj)
        {
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            // The WeChat login mask is cleared too, because this window can be reached from the
            // WeChat login flow.
            if (ViewModelLocator.GetInstance().WeChatLoginVM.IsShowMainViewMasking)
                ViewModelLocator.GetInstance().WeChatLoginVM.IsShowMainViewMasking = false;
            // A verification window created or shown from this dialog is closed along with it.
            if (WindowOprHelper.IsExist(Resources.SecurityVerificationView))
                WindowOprHelper.CloseWindow(Resources.SecurityVerificationView);
            // Removes the helper's stored instance for this view by its resource name.
            WindowOprHelper.RemoveWindowInstance(Resources.ModifyAccountView);
        }

        /// <summary>
        /// 移动窗体方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void WindowMoveAction(object obj)
        {
            MToolKit.Helper.WindowOprHelper.MoveWindow(IxlaRix.Properties.Resources.ModifyAccountView);
        }
        #endregion

        #region 方法
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Each command wraps the private handler with the matching name. The command parameter
            // is passed through but none of the handlers read it.
            this.WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            this.GoBackCommand = new DelegateCommand<object>(GoBackAction);
            this.WindowMoveCommand = new DelegateCommand<object>(WindowMoveAction);
            this.ConfirmCommand = new DelegateCommand<object>(ConfirmAction);
            this.WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
