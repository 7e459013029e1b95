/*
 * Backs the window that shares cards with company members. On load it decides which cards are
 * shared and, for a single card, asks the server which users already have it. It then builds a
 * tree of groups and members from the organization response, with those users checked. Checking a
 * member adds it once to SelectedMembers, keyed by its id. Share sends the newly chosen users and
 * the ids that lost their check in one request, while cancel share cancels the records in the sent
 * list one by one. Closing the window removes the main view mask and resets its share header.
 */
using HttpService;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 分享名片：在公司组织树中选成员，分享或取消分享
    /// </summary>
    public class ShareCardViewModel : BaseViewModel
    {
        private List<CardDataGridModel> cards = new List<CardDataGridModel>();
        /// <summary>
        /// Ids of users the single loaded card is already shared to. The list stays empty when
        /// several cards are loaded, so nothing is pre-checked and nothing is unshared.
        /// </summary>
        private List<string> sharedUserIds = new List<string>();
        private string remark, toolTipText;
        private Visibility toolTipVisibility = Visibility.Collapsed;

        /// <summary>组织树：分组节点下是子分组和成员节点</summary>
        public ObservableCollection<ShareCardTreeModel> ShareTree { get; } = new ObservableCollection<ShareCardTreeModel>();
        /// <summary>选中的成员</summary>
        public ObservableCollection<ShareCardTreeModel> SelectedMembers { get; } = new ObservableCollection<ShareCardTreeModel>();
        public string Remark { get { return remark; } set { remark = value; RaisePropertyChanged("Remark"); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; RaisePropertyChanged("ToolTipText"); } }
        public Visibility ToolTipVisibility { get { return toolTipVisibility; } set { toolTipVisibility = value; RaisePropertyChanged("ToolTipVisibility"); } }

        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> MemberCheckedCommand { get; set; }
        public DelegateCommand<object> ShareCommand { get; set; }
        public DelegateCommand<object> CancelShareCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }

        /// <summary>
        /// Resolved through the locator on each use.
        /// </summary>
        private MainViewModel Main => ViewModelLocator.GetInstance().MainVM;

        /// <summary>
        /// 分享当前名片（右键）或勾选的名片；只有一张时勾上已经分享给的成员
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            // The right-clicked item is used when IsCurrCardSharing is set and an item exists;
            // otherwise all checked rows are used.
            cards = Main.IsCurrCardSharing && Main.DataGridItem != null
                ? new List<CardDataGridModel> { Main.DataGridItem }
                : Main.DgCardSource.Where(t => t.IsCheck).ToList();
            Remark = string.Empty;
            ToolTipVisibility = Visibility.Collapsed;
            ShareTree.Clear();
            SelectedMembers.Clear();
            sharedUserIds.Clear();
            var service = ServiceHelper.Instance();
            // Existing shares are read only for a single card. They must be loaded before ToNode
            // runs, because ToNode checks members against them; a failed read leaves the tree
            // unchecked.
            if (cards.Count == 1)
            {
                var shared = service.BusinessCard.GetSharedUserInfo<SharedUserInfoModel[]>(PathHelper.GetPhoneOrEmail(), cards[0].CardID, cards[0].GroupID);
                if (shared != null && shared.Result == Resources.True && shared.Data != null) sharedUserIds = shared.Data.Select(u => u.Id).ToList();
            }
            var rst = service.Organization.GetOrganization<OrganizationInfoModel>(PathHelper.GetPhoneOrEmail(), "2", UserInfoDPLService.UserAccount.CompanyCode);
            if (rst != null && rst.Result == Resources.True && rst.Data != null)
            {
                ShareTree.Add(ToNode(rst.Data));
            }
            else
            {
                ShowTip(rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable"));
            }
        }

        private ShareCardTreeModel ToNode(OrganizationInfoModel group)
        {
            var node = new ShareCardTreeModel { FolderId = group.GroupId, FolderName = group.GroupName, NodeType = NodeTypes.Group };
            // Subgroups are added before members, recursively, and null child or member lists
            // count as empty.
            foreach (var child in group.Children ?? new ObservableCollection<OrganizationInfoModel>()) node.Children.Add(ToNode(child));
            foreach (var book in group.Books ?? new OrganizationInfoModel.Book[0])
            {
                var member = new ShareCardTreeModel { FolderId = book.BookId, FolderName = book.NickName, NodeType = NodeTypes.Member };
                node.Children.Add(member);
                // A member listed in several groups is checked in each of its nodes, but Check
                // adds it to SelectedMembers only once.
                if (sharedUserIds.Contains(book.BookId)) Check(member);
            }
            return node;
        }

        private void Check(ShareCardTreeModel member)
        {
            member.IsSelected = true;
            if (!SelectedMembers.Any(m => m.FolderId == member.FolderId)) SelectedMembers.Add(member);
        }

        /// <summary>
        /// 勾选或取消一个成员（同一成员在多个分组中只算一次）
        /// </summary>
        private void MemberCheckedAction(object obj)
        {
            var node = obj as ShareCardTreeModel;
            // Group nodes and other objects are ignored.
            if (node == null || node.NodeType != NodeTypes.Member) return;
            if (node.IsSelected) Check(node);
            else
            {
                // Unchecking removes every selected entry with that id; the list is copied first
                // so the collection is not changed while it is enumerated.
                foreach (var same in SelectedMembers.Where(m => m.FolderId == node.FolderId).ToList()) SelectedMembers.Remove(same);
            }
        }

        /// <summary>
        /// 分享给选中的成员；之前分享过、现在没选中的成员取消分享
        /// </summary>
        private void ShareAction(object obj)
        {
            if (cards.Count == 0) return;
            // With the card shared to A and B, and B and C now selected, users is [C] and removed
            // is [A]; members already shared to are not sent again.
            var users = SelectedMembers.Where(m => !sharedUserIds.Contains(m.FolderId)).ToList();
            var removed = sharedUserIds.Where(id => !SelectedMembers.Any(m => m.FolderId == id)).ToArray();
            // Group ids and card ids are parallel arrays with one entry per card, and names and
            // ids have one entry per user; removed is sent as null when nothing was unchecked.
            var rst = ServiceHelper.Instance().BusinessCard.ShareCard<object>(PathHelper.GetPhoneOrEmail(),
                cards.Select(c => c.GroupID).ToArray(), users.Select(u => u.FolderName).ToArray(), cards.Select(c => c.CardID).ToArray(),
                users.Select(u => u.FolderId).ToArray(), removed.Length > 0 ? removed : null, Remark);
            if (rst != null && rst.Result == Resources.True)
            {
                WindowOprHelper.CloseWindow(Resources.ShareCardView);
                Main.CardShareUpdate(true, cards.Count);
            }
            else
            {
                LogHelper.LogError("ShareCard:" + (rst != null ? rst.Msg : "no response"));
                ShowTip(rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable"));
            }
        }

        /// <summary>
        /// 在“我发送的”列表中取消这些分享（列表项即分享记录）
        /// </summary>
        private void CancelShareAction(object obj)
        {
            // Does nothing outside the sent list or when there are no cards.
            if (!Main.IsCheckedMyShared || cards.Count == 0) return;
            foreach (var card in cards)
            {
                // Records are cancelled one request at a time. The first failure stops the loop
                // and leaves the window open, and records already cancelled stay cancelled.
                var rst = ServiceHelper.Instance().BusinessCard.CancelShareCard<object>(PathHelper.GetPhoneOrEmail(), card.ID);
                if (rst == null || rst.Result != Resources.True)
                {
                    LogHelper.LogError("CancelShareCard:" + (rst != null ? rst.Msg : "no response"));
                    ShowTip(rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable"));
                    return;
                }
            }
            WindowOprHelper.CloseWindow(Resources.ShareCardView);
            Main.CardEditUpdate(0);
        }

        private void CancelAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.ShareCardView);
        }

        private void WinClosingAction(object obj)
        {
            Main.IsShowMainViewMasking = false;
            // The share header text is restored from the language resources when the window
            // closes.
            Main.CardToShareHeader = ResourceHelper.LoadLanFromKey("MainView_CardToShare");
            WindowOprHelper.RemoveWindowInstance(Resources.ShareCardView);
        }

        private void ShowTip(string text)
        {
            ToolTipText = text;
            ToolTipVisibility = Visibility.Visible;
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            MemberCheckedCommand = new DelegateCommand<object>(MemberCheckedAction);
            ShareCommand = new DelegateCommand<object>(ShareAction);
            CancelShareCommand = new DelegateCommand<object>(CancelShareAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
