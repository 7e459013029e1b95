/*
 * Loads the main window's card lists, the personal folder tree and the unread-message count from
 * the server, and sends folder, delete and restore requests. Each list loader runs its request on
 * a pool task and checks it with Loaded. It builds CardDataGridModel rows through NewCardLine and
 * hands them to ShowCardPage, which prepares the rows on the UI thread and then starts picture
 * downloads. Changes to the bound card collection and tooltip made from tasks go through
 * Application.Current.Dispatcher.Invoke. Folder requests run on the caller's thread and reload the
 * tree after success, while delete and restore report through ListChanged, which also refreshes
 * the current list.
 */
using HttpService;
using HttpService.model;
using MToolKit.Helper;
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 名片列表、文件夹、删除与还原、消息：通过服务端读取并刷新主界面
    /// </summary>
    public partial class MainViewModel
    {
        #region 文件夹
        /// <summary>
        /// 获取个人文件夹树；同步本地缓存时（IsSqlite）同时写入文件夹表和各文件夹的名片
        /// </summary>
        private void GetPersonalFolder(string acc)
        {
            // The request runs on a pool task so the caller returns at once. The tree is replaced
            // only when the response succeeds with data; a failed response is only logged, and a
            // null response is neither logged nor shown.
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().Group.GetGroupInfo<List<GroupInfoModel>>(acc);
                if (rst != null && rst.Result == Resources.True && rst.Data != null)
                {
                    // The bound collection is cleared and refilled on the UI thread, since this
                    // code runs on a task.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PersonalCardModels.Clear();
                        foreach (var folder in rst.Data)
                        {
                            PersonalCardModels.Add(folder);
                        }
                    }));
                    if (IsSqlite)
                    {
                        // The owner folder table is emptied before it is refilled, so it holds
                        // only the folders of this response.
                        ClearOwnerFolderTable();
                        foreach (var folder in rst.Data)
                        {
                            LoadOwnerFolderTable(folder, folder, folder);
                        }
                        ClearAndLoadElseTable();
                        // Each folder's request took the flag when it was made: the cache write ends with the Sync.
                        IsSqlite = false;
                    }
                }
                else if (rst != null)
                {
                    LogHelper.LogError("GetGroupInfo:" + rst.Msg);
                }
            });
        }

        /// <summary>
        /// Add and modify both go through FolderRequest, which sends on the calling thread and
        /// reloads the tree after success.
        /// </summary>
        public void AddFolder(string acc, string parentId, string name)
        {
            FolderRequest(() => ServiceHelper.Instance().Group.AddGroup<object>(acc, parentId, name), acc);
        }

        public void ModifyFolder(string acc, string folderId, string name)
        {
            FolderRequest(() => ServiceHelper.Instance().Group.ModifyGroup<object>(acc, folderId, name), acc);
        }

        /// <summary>
        /// 删除文件夹；正在查看的文件夹被删除时回到个人名片夹
        /// </summary>
        private void DeleteFolder(string acc, string folderId)
        {
            FolderRequest(() => ServiceHelper.Instance().Group.DeleteGroup<object>(acc, folderId), acc);
            // This check follows the request whether or not the delete succeeded, and it changes
            // the grid only when the deleted folder is the one being viewed.
            if (CurrFolderId == folderId)
            {
                DataGridColumnVisibilitySet(3);
            }
        }

        /// <summary>
        /// 文件夹请求：成功后关闭文件夹窗口并刷新文件夹树，失败时提示服务端消息
        /// </summary>
        private void FolderRequest(Func<HttpHelper.ResponseContent<object>> request, string acc)
        {
            // The request runs synchronously on the calling thread; a null result means there was
            // no response and is reported as an unstable network.
            var rst = request();
            // The folder window closes before the result is checked, so it also closes on failure
            // and the tooltip appears in the main view.
            WindowOprHelper.CloseWindow(Resources.PersonalFolderControlView);
            if (rst != null && rst.Result == Resources.True)
            {
                // Success reloads the whole tree asynchronously through GetPersonalFolder rather
                // than editing the local collection.
                GetPersonalFolder(acc);
            }
            else
            {
                ToolTipText = rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                ToolTipVisibility = Visibility.Visible;
            }
        }
        #endregion

        #region 名片列表
        /// <summary>
        /// 最近查看的名片
        /// </summary>
        private void GetRecentViewCard(string acc, int pageIndex, int pageSize, string folderId)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().BusinessCard.GetRecentViewList<RecentCardModel>(acc, pageIndex, pageSize);
                // When Loaded returns false it has already logged and shown the tooltip, so the
                // task stops and the list keeps its previous rows.
                if (!Loaded(rst, "GetRecentViewList")) return;
                DealRecentViewBefore(rst.Data);
                ShowCardPage(rst.Data.Datas.Select(t => NewCardLine(t.Id, t.CardId, t.CardThumbUrl, t.Name, t.CompanyName, t.FolderName, t.FolderId,
                    t.Remark, t.CreateTime, t.FromUser, t.FrontPic, t.BackPic, t.Attachments)), DealRecentListAfter);
            });
        }

        /// <summary>
        /// 通讯录（公司名片）、个人文件夹的名片；无网络时个人文件夹读本地缓存
        /// </summary>
        private void GetCommonViewCard(string acc, BusinessCardTypeEnum type, int pageIndex, int pageSize, int folderId)
        {
            // Only the personal list falls back to the local cache when offline; other list types
            // still call the server and fail through Loaded.
            if (type == BusinessCardTypeEnum.Personal && !HttpHelper.IsInternetConnected())
            {
                Task.Factory.StartNew(() => LoadSqliteCard(folderId));
                return;
            }
            // The flag is read on the calling thread before the task starts. When it is true, the
            // page is written to the cache instead of being shown.
            bool toSqlite = IsSqlite;
            Task.Factory.StartNew(() =>
            {
                // A group code is looked up only for company cards; every other type sends 0.
                int groupId = type == BusinessCardTypeEnum.Group ? GetGroupCode(UserInfoDPLService.UserAccount.CompanyCode, acc, GetCompanyAdmin()) : 0;
                var rst = ServiceHelper.Instance().BusinessCard.GetBusinessCardList<CommonCardModel>(acc, groupId, type, pageIndex, pageSize, folderId);
                if (!Loaded(rst, "GetBusinessCardList")) return;
                var data = rst.Data;
                if (type == BusinessCardTypeEnum.Group)
                {
                    // Company and personal lists keep separate paging figures, so loading one does
                    // not overwrite the other's page position.
                    GroupCode = groupId;
                    MainCardListDPLService.CompanyCardPageIndex = data.PageIndex;
                    MainCardListDPLService.CompanyCardPageNum = data.PageSize;
                    MainCardListDPLService.CompanyCardPageCount = data.PageCount;
                    MainCardListDPLService.CompanyCardDataCount = data.DataCount;
                }
                else
                {
                    MainCardListDPLService.PersonalCardPageIndex = data.PageIndex;
                    MainCardListDPLService.PersonalCardPageNum = data.PageSize;
                    MainCardListDPLService.PersonalCardPageCount = data.PageCount;
                    MainCardListDPLService.PersonalCardDataCount = data.DataCount;
                }
                // ToList fixes the order, so index i in lines matches index i in data.Datas in the
                // cache loop below.
                var lines = data.Datas.Select(t => NewCommonLine(t)).ToList();
                if (toSqlite)
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        LoadToSQLite(data.Datas[i], lines[i], folderId);
                    }
                    // In cache mode the method ends here, and the grid, the card count and picture
                    // downloads are left untouched.
                    return;
                }
                Application.Current.Dispatcher.Invoke(new Action(() => AllCardNumber = data.DataCount.ToString()));
                ShowCardPage(lines, temp => DealCommonListAfter(temp, type));
            });
        }

        /// <summary>
        /// 我发送的、我接收的名片
        /// </summary>
        private void GetSharedViewCard(string acc, SharedTypeEnum type, int pageIndex, int pageSize, string folderId)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().BusinessCard.GetSharedBusinessCardList<SharedCardModel>(acc, type, pageIndex, pageSize);
                if (!Loaded(rst, "GetSharedBusinessCardList")) return;
                var data = rst.Data;
                // Sent and received lists also keep separate paging figures.
                if (type == SharedTypeEnum.MyShared)
                {
                    MainCardListDPLService.MySharedPageIndex = data.PageIndex;
                    MainCardListDPLService.MySharedPageNum = data.PageSize;
                    MainCardListDPLService.MySharedPageCount = data.PageCount;
                    MainCardListDPLService.MySharedDataCount = data.DataCount;
                }
                else
                {
                    MainCardListDPLService.OtherSharedPageIndex = data.PageIndex;
                    MainCardListDPLService.OtherSharedPageNum = data.PageSize;
                    MainCardListDPLService.OtherSharedPageCount = data.PageCount;
                    MainCardListDPLService.OtherSharedDataCount = data.DataCount;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    AllCardNumber = data.DataCount.ToString();
                    SelectedCardNumber = "0";
                }));
                ShowCardPage(data.Datas.Select(t =>
                {
                    var line = NewCardLine(t.Id, t.CardId, t.CardThumbUrl, t.Name, t.CompanyName, t.FolderName, t.FolderId,
                        t.Remark, t.CreateTime, t.FromUser, t.FrontPic, t.BackPic, t.Attachments);
                    // Shared rows also record who the card was shared to, a field the other list
                    // types do not fill.
                    line.CardTo = t.ShareToOther;
                    return line;
                }), DealRecentListAfter);
            });
        }

        /// <summary>
        /// 回收站
        /// </summary>
        private void GetRecycleViewCard(string acc, BusinessCardTypeEnum type, int pageIndex, int pageSize)
        {
            Task.Factory.StartNew(() =>
            {
                // The recycle bin reuses the common list request with group 0 and folder 0; only
                // the log name differs.
                var rst = ServiceHelper.Instance().BusinessCard.GetBusinessCardList<CommonCardModel>(acc, 0, type, pageIndex, pageSize, 0);
                if (!Loaded(rst, "GetRecycleList")) return;
                DealRecycleViewBefore(rst.Data);
                ShowCardPage(rst.Data.Datas.Select(t => NewCommonLine(t)), temp => DealCommonListAfter(temp, type));
            });
        }

        /// <summary>
        /// 按条件搜索名片
        /// </summary>
        private void QueryAllCard(string acc, SearchCardTypeEnum type, string condition, int pageIndex, int pageSize)
        {
            Task.Factory.StartNew(() =>
            {
                // As in the common list, only the company search looks up a group code.
                int groupId = type == SearchCardTypeEnum.Group ? GetGroupCode(UserInfoDPLService.UserAccount.CompanyCode, acc, GetCompanyAdmin()) : 0;
                var rst = ServiceHelper.Instance().BusinessCard.CardByConditionList<CommonCardModel>(acc, groupId, type, condition, pageIndex, pageSize);
                if (!Loaded(rst, "CardByConditionList")) return;
                Application.Current.Dispatcher.Invoke(new Action(() => AllCardNumber = rst.Data.DataCount.ToString()));
                ShowCardPage(rst.Data.Datas.Select(t => NewCommonLine(t)), DealRecentListAfter);
            });
        }

        /// <summary>
        /// 列表请求是否成功；失败时记录并提示
        /// </summary>
        private bool Loaded<T>(HttpHelper.ResponseContent<T> rst, string name) where T : class
        {
            // Success needs a response, a true Result and non-null Data. In any other case the
            // method logs Msg, or "no response" when the response is null, and shows a tooltip on
            // the UI thread.
            if (rst != null && rst.Result == Resources.True && rst.Data != null) return true;
            LogHelper.LogError(name + ":" + (rst != null ? rst.Msg : "no response"));
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ToolTipText = rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                ToolTipVisibility = Visibility.Visible;
            }));
            return false;
        }

        /// <summary>
        /// Fills the shared fields through NewCardLine, then adds the contact fields that only
        /// common list entries carry.
        /// </summary>
        private CardDataGridModel NewCommonLine(CommonCardModel.Data t)
        {
            var line = NewCardLine(t.Id, t.CardId, t.CardThumbUrl, t.Name, t.CompanyName, t.FolderName, t.FolderId,
                t.Remark, t.CreateTime, t.FromUser, t.FrontPic, t.BackPic, t.Attachments);
            line.CardJob = t.JobTitle;
            line.CardPhoneNum = t.Contact;
            line.CardCallNum = t.Mobile;
            line.CardEMail = t.Email;
            line.CardAddress = t.Address;
            line.Message = t.Message;
            return line;
        }

        private CardDataGridModel NewCardLine(string id, string cardId, string thumbUrl, string name, string company, string folderName, string folderId,
            string remark, string createTime, string fromUser, string frontPic, string backPic, string[] attachments)
        {
            // A null attachment array becomes an empty one, and IsAttachment holds the count as
            // text: three attachments give "3", and none or null give "0".
            return new CardDataGridModel
            {
                ID = id,
                CardID = cardId,
                CardThumbPath = thumbUrl,
                CardUserName = name,
                CardCompanyName = company,
                CardGroupName = folderName,
                GroupID = folderId,
                CardNote = remark,
                CardCreateDate = createTime,
                CardForm = fromUser,
                FrontPic = frontPic,
                BackPic = backPic,
                AttachmentsPic = attachments ?? new string[0],
                IsAttachment = attachments != null && attachments.Length > 0 ? attachments.Length.ToString() : "0"
            };
        }

        /// <summary>
        /// 把一页名片放入列表（在 UI 线程上），然后下载缩略图和原图
        /// </summary>
        private void ShowCardPage(IEnumerable<CardDataGridModel> lines, Action<ObservableCollection<CardDataGridModel>> after)
        {
            // Copying into a new collection enumerates the possibly lazy Select here, on the
            // calling thread, rather than inside the UI call.
            var temp = new ObservableCollection<CardDataGridModel>(lines);
            var thumb = new Dictionary<string, int>();
            List<string> front = new List<string>(), back = new List<string>(), attach = new List<string>();
            // Thumbnail URLs are mapped to the grid index each row will have. On a page turn the
            // new rows follow the existing ones, so with 20 rows shown a page of 10 gets indices
            // 20 to 29; otherwise they start at 0. If two rows share a URL, only the later index
            // is kept.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The thumbnail URL stays in CardThumbPath until DownloadCardThumb puts the local file there.
                int first = IsTurnPage ? DgCardSource.Count : 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!string.IsNullOrEmpty(temp[i].CardThumbPath)) thumb[temp[i].CardThumbPath] = first + i;
                    // The URL is cleared from the row so that the grid shows no picture until the
                    // download fills it.
                    temp[i].CardThumbPath = null;
                    CardFileToDownload(temp[i].FrontPic, temp[i].BackPic, temp[i].AttachmentsPic, ref front, ref back, ref attach);
                }
                // after runs inside the same UI call, once every row is prepared and before any
                // download starts.
                after(temp);
            }));
            // Downloads start on the calling thread after Invoke returns, when the three file
            // lists are complete.
            DownloadCardThumb(thumb, front, back, attach);
        }
        #endregion

        #region 删除、还原
        /// <summary>
        /// 删除列表中的名片（个人名片进入回收站），然后刷新当前列表
        /// </summary>
        private void DeleteCard(string acc, CardListType type, string ids)
        {
            // The request runs on a pool task, and ListChanged reports the result and refreshes
            // the list on the UI thread.
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().BusinessCard.DeleteCard<object>(acc, type, ids);
                ListChanged(rst, "DeleteCard", "MainView_DelSucc");
            });
        }

        /// <summary>
        /// 从回收站还原，然后刷新回收站
        /// </summary>
        private void RecoverCard(string acc, string ids)
        {
            Task.Factory.StartNew(() =>
            {
                var rst = ServiceHelper.Instance().BusinessCard.RecoverCard<object>(acc, ids);
                ListChanged(rst, "RecoverCard", "MainView_EditSucc");
            });
        }

        private void ListChanged(HttpHelper.ResponseContent<object> rst, string name, string successKey)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Only the tooltip text depends on the outcome; the refresh and button update
                // below run on success and on failure alike.
                if (rst != null && rst.Result == Resources.True)
                {
                    ToolTipText = ResourceHelper.LoadLanFromKey(successKey);
                }
                else
                {
                    LogHelper.LogError(name + ":" + (rst != null ? rst.Msg : "no response"));
                    ToolTipText = rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                }
                ToolTipVisibility = Visibility.Visible;
                // In the recycle bin view the bin is reloaded; otherwise the current list record
                // is updated.
                if (IsCheckedRecycleBin)
                    DataGridColumnVisibilitySet(6);
                else
                    UpdateListRecord();
                // Button states are set last, after the refresh has been requested.
                ControlBtnEnabledSet();
            }));
        }
        #endregion

        /// <summary>
        /// 未读消息数（角标）
        /// </summary>
        private void MessageList(string acc, int pageIndex, int pageSize)
        {
            // Runs synchronously on the caller's thread, and only the total count of the response
            // is used, not the messages on the page.
            var rst = ServiceHelper.Instance().MessageNotice.GetMessageList<MessageListModel>(acc, pageIndex, pageSize);
            if (rst != null && rst.Result == Resources.True && rst.Data != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageListNum = rst.Data.dataCount.ToString();
                    // The badge is shown only when the count is above zero.
                    RedInformationNumVisibility = rst.Data.dataCount > 0 ? Visibility.Visible : Visibility.Collapsed;
                }));
            }
            else if (rst != null)
            {
                LogHelper.LogError("GetMessageList:" + rst.Msg);
            }
        }

        /// <summary>
        /// 拍摄或扫描的名片处理完后刷新列表
        /// </summary>
        private void ScanAfterUpdateView()
        {
            CardShootUpdate();
        }
    }
}
