/*
 * View model for the dialog that files the cards checked on the main grid into organization
 * groups. On load it fetches the user's organization tree on a background task and shows its
 * top-level groups on the UI thread, with admin groups first and ticked. As the user ticks nodes,
 * FolderCheckedAction, AddChildren, DelChildren and RefreshGroupingTree keep selectFolder in step
 * with the tree's IsSelected flags. On confirm, the card ids, the chosen group ids and the remark
 * go to the service on another task. Success clears the main-window mask and closes the dialog, so
 * WinLoaded must run before Primary can send any group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MControls.Themes.Styles;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    public class GroupingCardViewModel : BaseViewModel
    {
        public DelegateCommand<object> WinLoadedCommand { get; set; }

        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }

        public DelegateCommand<object> PrimaryCommand { get; set; }
        public DelegateCommand<object> WinMoveCommand { get; set; }
        public DelegateCommand<object> FolderCheckedCommand { get; set; }

        public int GroupingCardNum = 0;
        private string tbCompanyNameText;
        private string tbUserNameText;
        private string tboxInputText;
        /// <summary>
        /// Ids of the chosen groups, shared by the load, tick and confirm paths. Its order is the
        /// order the ids were added, and that order is the order PrimaryAction sends them in.
        /// </summary>
        private List<string> selectFolder = new List<string>();
        /// <summary>
        /// Roots of the group tree that the view binds to. Only the root group's direct children
        /// are placed here.
        /// </summary>
        private ObservableCollection<OrganizationInfoModel> cardTreeViewContent = new ObservableCollection<OrganizationInfoModel>();

        public string TbCompanyNameText
        {
            set
            {
                tbCompanyNameText = value;
                RaisePropertyChanged("TbCompanyNameText");
            }
            get { return tbCompanyNameText; }
        }

        public string TbUserNameText
        {
            set
            {
                tbUserNameText = value;
                RaisePropertyChanged("TbUserNameText");
            }
            get { return tbUserNameText; }
        }

        public string TboxInputText
        {
            set
            {
                tboxInputText = value;
                RaisePropertyChanged("TboxInputText");
            }
            get { return tboxInputText; }
        }

        public ObservableCollection<OrganizationInfoModel> CardTreeViewContent
        {
            set
            {
                cardTreeViewContent = value;
                RaisePropertyChanged("CardTreeViewContent");
            }
            get { return cardTreeViewContent; }
        }


        private string btnConfirmText;

        public string BtnConfirmText
        {
            set
            {
                btnConfirmText = value;
                RaisePropertyChanged("BtnConfirmText");
            }
            get { return btnConfirmText; }
        }


        private void WinLoadedAction(object obj)
        {
            // A missing resource key gives an empty button label rather than null.
            BtnConfirmText =
                ResourceHelper.LoadLanFromKey("GroupingCardView_Comfirm") ?? "";
            TbUserNameText = UserInfoDPLService.UserAccount.UserName;
            TbCompanyNameText = UserInfoDPLService.UserAccount.EnterpriseName;
           // Returns at once. The tree is filled later from the background task started in
           // GetOrganizationFolder.
           GetOrganizationFolder(PathHelper.GetPhoneOrEmail(), 2, UserInfoDPLService.UserAccount.CompanyCode);
        }

        private void GetOrganizationFolder(string phoneNumber, int type, string companyCode)
        {
            // The service call runs off the UI thread. Its results reach the bound collections
            // only through the Dispatcher in DealOrganizationFolder.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var rst =
                    ServiceHelper.Instance()
                        .Organization.GetOrganization<OrganizationInfoModel>(phoneNumber, type.ToString(), companyCode);
                // Success means the result string equals the True resource text. A null response
                // is dropped without a log entry.
                if (rst != null && rst.Result == Properties.Resources.True)
                {
                    DealOrganizationFolder(rst.Data);
                }
                else
                {
                    if (rst != null) LogHelper.LogError("GetPersonalFolder:" + rst.Msg);
                }
            });
        }

        private void DealOrganizationFolder(OrganizationInfoModel data)
        {
            // Invoke blocks the background task until the UI thread has rebuilt the tree, because
            // an ObservableCollection bound to the view is changed there.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The chosen group ids are cleared with the tree, so a second load starts with only
                // the admin groups it ticks.
                CardTreeViewContent.Clear();
                selectFolder.Clear();
                // The company name box is overwritten with the name of the returned root group.
                TbCompanyNameText = data.GroupName;
                // Insert(0) puts admin groups ahead of the others in reverse arrival order. For
                // example, children A(admin), B, C(admin) end up as C, A, B.
                foreach (var item in data.Children)
                {
                    // A new node is built for each child, but Children is the same list the
                    // service returned, so ticking deeper nodes changes those objects. IsSelected
                    // is not copied.
                    var currentNode = new OrganizationInfoModel
                    {
                        GroupId = item.GroupId,
                        GroupName = item.GroupName,
                        AdminFlag = item.AdminFlag,
                        Books = item.Books,
                        Children = item.Children,
                    };
                    // Only top-level admin groups are pre-ticked and recorded. Their descendants
                    // are neither ticked nor added to selectFolder here.
                    if (currentNode.AdminFlag)
                    {
                        currentNode.IsSelected = true;
                        selectFolder.Add(item.GroupId);
                        CardTreeViewContent.Insert(0, currentNode);
                    }
                    else
                    {
                        CardTreeViewContent.Add(currentNode);
                    }
                }
            });
        }


        private void CancelAction(object obj)
        {
            // Closes the dialog and then lifts the mask that covers the main view.
            WindowOprHelper.CloseWindow(Properties.Resources.GroupingCardView);
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
        }

        private void WinMoveAction(object obj)
        {
            WindowOprHelper.MoveWindow(Properties.Resources.GroupingCardView);
        }

        private void FolderCheckedAction(object obj)
        {
            // obj must be the OrganizationInfoModel whose box was ticked. Its IsSelected is read
            // as the state the user just set.
            OrganizationInfoModel model = obj as OrganizationInfoModel;
            // An admin group cannot be unticked by the user: its flag is forced back to true, and
            // selectFolder and the tree stay as they were.
            if (model.AdminFlag)
            {
                model.IsSelected = true;
            }
            else
            {
                if (model.IsSelected)
                {
                    // Ticking a group also ticks its whole subtree through AddChildren.
                    selectFolder.Add(model.GroupId);
                    if (model.Children.Count>0) AddChildren(model);
                }
                else
                {
                    // Unticking a group unticks and removes its whole subtree.
                    selectFolder.Remove(model.GroupId);
                        if (model.Children.Count > 0) DelChildren(model);
                }

                // After any change, the whole tree is walked from the roots so that each parent's
                // state follows its children.
                RefreshGroupingTree(CardTreeViewContent);
            }
        }

        /// <summary>
        /// Depth first: a child's descendants are handled before the child. Ids already in
        /// selectFolder are not added again, so the list holds each id once.
        /// </summary>
        private void AddChildren(OrganizationInfoModel model)
        {
            foreach (OrganizationInfoModel child in model.Children)
            {
                if (child.Children.Count > 0)
                {
                    AddChildren(child);
                }

                // Descendants are ticked whatever their AdminFlag.
                child.IsSelected = true;
                if (!selectFolder.Contains(child.GroupId)) selectFolder.Add(child.GroupId);
            }
        }

        /// <summary>
        /// List.Remove drops the one entry of each unchecked id.
        /// </summary>
        private void DelChildren(OrganizationInfoModel model)
        {
            foreach (OrganizationInfoModel child in model.Children)
            {

                if (child.Children.Count > 0)
                {
                    DelChildren(child);
                }

                // Unlike a direct click, an admin descendant is unticked here too.
                child.IsSelected = false;
                selectFolder.Remove(child.GroupId);
            }

        }

        /// <summary>
        /// Bottom up: children are settled before their parent. A parent with none of its children
        /// selected becomes unselected, and one with all of them selected becomes selected; mixed
        /// states leave the parent as it is. A parent unselected here is taken out of selectFolder;
        /// one selected here is not added.
        /// </summary>
        private void RefreshGroupingTree(ObservableCollection<OrganizationInfoModel> nodeList)
        {
            foreach (OrganizationInfoModel model in nodeList)
            {
                if (model.Children!=null&&model.Children.Count>0)
                {
                    // The copy holds the same child objects, so flags set during recursion change
                    // the real tree.
                    RefreshGroupingTree(new ObservableCollection<OrganizationInfoModel>(model.Children));
                }
                if (model.Children==null||model.Children.Count==0) continue;
                // For example, unticking the only ticked child of P leaves zero ticked children. P
                // is then unticked, and every copy of P's id is removed.
                if (model.Children.Count(t => t.IsSelected) == 0)
                {
                    model.IsSelected = false;
                    selectFolder.RemoveAll(id => id == model.GroupId);
                }
                // When all children are ticked, the parent shows as ticked even though its own id
                // may not be in selectFolder.
                if (model.Children.Count(t => t.IsSelected) == model.Children.Count) model.IsSelected = true;
            }
        }

        private void PrimaryAction(object obj)
        {
            // Cards are taken in the main grid's order. A call with no group id held is only
            // logged, and nothing is sent.
            var chooseCard = ViewModelLocator.GetInstance().MainVM.DgCardSource.Where(t => t.IsCheck).ToList();
            if (chooseCard == null || selectFolder.Count == 0)
            {
                LogHelper.LogInfo("grouping card error:choose empty");
            }
            else
            {
                string[] cardID = new string[chooseCard.Count];
                for (int i = 0; i < chooseCard.Count; i++)
                {
                    cardID[i] = chooseCard[i].CardID;
                }
                // The ids are sent in the order they were collected.
                string[] orgID = new string[selectFolder.Count];
                for (int j = 0; j < selectFolder.Count; j++)
                {
                    orgID[j] = selectFolder[j];
                }

                // The remark is null if the user never typed in the box.
                SyncToGroup(PathHelper.GetPhoneOrEmail(), cardID, orgID, TboxInputText);
            }
        }

        private void SyncToGroup(string phoneNumber, string[] cardID, string[] orgID, string remark)
        {
            // On success, the UI thread clears the remark and the mask and reports cardID.Length
            // to the main view. It then closes the dialog. On failure, the dialog stays open.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var rst =
                    ServiceHelper.Instance().BusinessCard.SyncToGroup<object>(phoneNumber, cardID, orgID, remark);
                if (rst != null && rst.Result == Properties.Resources.True)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        TboxInputText = "";
                        LogHelper.LogInfo("Grouping Card Pass");
                        ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
                        ViewModelLocator.GetInstance().MainVM.CardShareUpdate(false, cardID.Length);
                        WindowOprHelper.CloseWindow(Properties.Resources.GroupingCardView);

                    });
                }
                else
                {
                    if (rst != null) LogHelper.LogError("Grouping Card" + rst.Msg);
                }
            });
        }

        private void WinClosingAction(object obj)
        {
            // Closing by any route lifts the mask, so the main view is not left covered.
            ViewModelLocator.GetInstance().MainVM.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Properties.Resources.GroupingCardView);
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
            PrimaryCommand = new DelegateCommand<object>(PrimaryAction);
            WinMoveCommand = new DelegateCommand<object>(WinMoveAction);
            FolderCheckedCommand = new DelegateCommand<object>(FolderCheckedAction);

            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);

        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
