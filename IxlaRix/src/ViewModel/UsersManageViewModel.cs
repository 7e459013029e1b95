/*
 * Backs the account settings view: it shows the logged-in account, opens a dialog to change the
 * phone or e-mail, and searches the company's members by name. The four commands are created in
 * InitializedCommand. Both modify commands set IsModifyMobile before opening the same dialog, and
 * then re-notify Account. A search runs the service call on a worker task and refills Members on
 * the UI dispatcher.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 账号设置：显示账号，绑定或修改手机、邮箱，搜索公司成员
    /// </summary>
    public class UsersManageViewModel : BaseViewModel
    {
        private string searchText;

        /// <summary>ModifyAccountView 修改手机（true）还是邮箱（false）</summary>
        public bool IsModifyMobile { get; set; }

        /// <summary>
        /// There is no backing field, so the view sees a changed account only when "Account" is
        /// raised, as LoadedAction and OpenModifyAccount do.
        /// </summary>
        public UserAccountInfoModel Account => UserInfoDPLService.UserAccount;
        public string SearchText { get { return searchText; } set { searchText = value; RaisePropertyChanged("SearchText"); } }
        /// <summary>
        /// This is one get-only collection that each search clears and refills, so the view's
        /// binding to it stays attached.
        /// </summary>
        public ObservableCollection<OrganizeMemberInfoModel> Members { get; } = new ObservableCollection<OrganizeMemberInfoModel>();

        public DelegateCommand<object> LoadedCommand { get; set; }
        public DelegateCommand<object> ModifyMobileCommand { get; set; }
        public DelegateCommand<object> ModifyEmailCommand { get; set; }
        public DelegateCommand<object> SearchCommand { get; set; }

        private void LoadedAction(object obj)
        {
            RaisePropertyChanged("Account");
        }

        private void ModifyMobileAction(object obj)
        {
            IsModifyMobile = true;
            OpenModifyAccount();
        }

        private void ModifyEmailAction(object obj)
        {
            IsModifyMobile = false;
            OpenModifyAccount();
        }

        private void OpenModifyAccount()
        {
            // The user settings panel is closed before the dialog is shown.
            ViewModelLocator.GetInstance().MainVM.UserSettingIsOpen = false;
            WindowOprHelper.CreateDialogWindow(Resources.ModifyAccountView);
            // This is raised after the dialog call returns, so the view re-reads an account that
            // the dialog may have changed.
            RaisePropertyChanged("Account");
        }

        /// <summary>
        /// 按姓名搜索本公司成员
        /// </summary>
        private void SearchAction(object obj)
        {
            // These values are read on the calling thread before the task starts. Null search text
            // becomes an empty string, so the service always gets a name.
            string company = UserInfoDPLService.UserAccount.CompanyCode;
            string account = PathHelper.GetPhoneOrEmail();
            string name = SearchText ?? string.Empty;
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().Organization.SearchMemberInfoInOrganization<OrganizeSearchModel>(company, account, name);
                // Members is bound to the view, so it is changed on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The list is cleared first, so a failed or empty search leaves no stale rows.
                    // A null reply clears the list and logs nothing.
                    Members.Clear();
                    // Success means Result equals Resources.True, and both Data and Data.Datas are
                    // present.
                    if (rst != null && rst.Result == Resources.True && rst.Data != null && rst.Data.Datas != null)
                    {
                        foreach (var member in rst.Data.Datas) Members.Add(member);
                    }
                    else if (rst != null)
                    {
                        LogHelper.LogError("SearchMemberInfoInOrganization:" + rst.Msg);
                    }
                });
            });
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<object>(LoadedAction);
            ModifyMobileCommand = new DelegateCommand<object>(ModifyMobileAction);
            ModifyEmailCommand = new DelegateCommand<object>(ModifyEmailAction);
            SearchCommand = new DelegateCommand<object>(SearchAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
