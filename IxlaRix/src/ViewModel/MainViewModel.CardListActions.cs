/*
 * Handles the main window's card-list commands and keeps a local SQLite copy of the personal
 * cards. Most command handlers stop early when CheckNetwork returns true; otherwise they set flags
 * such as IsShowMainViewMasking and the edit, grouping or sharing flags, then open a dialog
 * through WindowOprHelper. The storage path runs like this: InitSqlite creates four tables,
 * ClearOwnerFolderTable and LoadOwnerFolderTable (with RecursivePersonalFolder) fill the folder
 * tree, ClearAndLoadElseTable empties the card tables and fetches each stored folder's cards,
 * LoadToSQLite writes one card, and LoadSqliteCard reads a folder back into DgCardSource on the UI
 * thread. DataGridSelectionChangedAction and DataGridIsCheckAction share ClickItemIs, ClickItemNo
 * and IsOldItem to decide a row's check state, and ControlBtnEnabledSet then recounts the checked
 * rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Controls;
using SQLService;
using MToolKit.Helper;
using IxlaRix.Model;
using IxlaRix.Properties;
using MToolkit.Log;
using HttpService.model;
using HttpService;
using IxlaRix.Service;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MToolKit.MVVM.Framework;
using IxlaRix.Global;

namespace IxlaRix.ViewModel
{
    public partial class MainViewModel: BaseViewModel
    {
        #region Action
        #region Grouping card action
        private void DataGridDoubleClickAction(object obj)
        {
            // When CheckNetwork returns true the handler does nothing, so no editor opens.
            if (CheckNetwork()) return;
            // Double-clicking a card in the recycle-bin view never opens the editor.
            if (IsCheckedRecycleBin)
            {
                return;
            }

            // The command parameter must be an EventCommandParameter carrying
            // MouseButtonEventArgs, because the element that was clicked decides whether the
            // double-click counts.
            var e = (obj as EventCommandParameter).EventArgs as System.Windows.Input.MouseButtonEventArgs;
            // Double-clicks that land on an Image or a ScrollViewer are ignored, so a thumbnail or
            // the scroll area does not open the editor.
            if (e.OriginalSource is System.Windows.Controls.Image || e.OriginalSource is System.Windows.Controls.ScrollViewer)
            {
                return;
            }
            // If no row is selected yet, the row is taken from the DataContext of the clicked
            // Border, provided that DataContext is a CardDataGridModel.
            if(DataGridItem == null)
            {
                if(e.OriginalSource is Border)
                {
                    DataGridItem = (e.OriginalSource as Border).DataContext as CardDataGridModel;
                }
            }
            // With still no row there is nothing to edit; an ongoing download, reported by
            // isDownloading, also blocks editing.
            if (DataGridItem == null) return;
            if (isDownloading(null)) return;
            // The edit flag and the main-view mask are both set before the edit window is shown.
            IsCurrCardEditing = true;
            IsShowMainViewMasking = true;
            // An existing EditCardView window is shown again rather than created a second time.
            if (WindowOprHelper.IsExist(Resources.EditCardView))
            {
                WindowOprHelper.ShowWindow(Resources.EditCardView);
            }
            else
            {
                WindowOprHelper.CreateDialogWindow(Resources.EditCardView);
            }
        }

        private void ShowAttachmentAction(object obj)
        {
            // isBack false and isAttach true open the card viewer in attachment mode.
            StartOpenCardView(false, true);
        }

        private void ShowQuickEditAction(object obj)
        {
            // The row comes from the command parameter. Resetting the share header here means the
            // next CardToShareAction opens the share dialog.
            var result = obj as CardDataGridModel;
            result.IsShowCardMorePopup = true;
            CardToShareHeader = ResourceHelper.LoadLanFromKey("MainView_CardToShare");
        }

        private void WatchCardAction(object obj)
        {
            StartOpenCardView(false, false);
        }

        private void EditCardAction(object obj)
        {
            // Works like the double-click path but skips the recycle-bin and click-source checks,
            // so it needs DataGridItem to be set already.
            if (CheckNetwork()) return;
            if (DataGridItem == null) return;
            if (isDownloading(null)) return;
            IsCurrCardEditing = true;
            IsShowMainViewMasking = true;
            if (WindowOprHelper.IsExist(Resources.EditCardView))
            {
                WindowOprHelper.ShowWindow(Resources.EditCardView);
            }
            else
            {
                WindowOprHelper.CreateDialogWindow(Resources.EditCardView);
            }
        }

        private void CardToGroupAction(object obj)
        {
            if (CheckNetwork()) return;
            // CardMoveView is created each time, with no check for an existing window.
            IsCurrCardGrouping = true;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.CardMoveView);
            
        }

        private void CardToShareAction(object obj)
        {
            if (CheckNetwork()) return;
            // CardToShareHeader works as a toggle. While it holds the MainView_CardToShare text,
            // the share dialog opens and the header switches to MainView_CancelToShare. A second
            // call only switches the header back and opens nothing.
            if (CardToShareHeader == ResourceHelper.LoadLanFromKey("MainView_CardToShare"))
            {
                IsCurrCardSharing = true;
                IsShowMainViewMasking = true;
                WindowOprHelper.CreateDialogWindow(Resources.ShareCardView);
                CardToShareHeader = ResourceHelper.LoadLanFromKey("MainView_CancelToShare");
            }
            else
            {
                CardToShareHeader = ResourceHelper.LoadLanFromKey("MainView_CardToShare");
            }
        }
        #endregion

        #region Group card Folder action
        private void NewCardFolderAction(object obj)
        {
            if (CheckNetwork()) return;
            // A null parameter (no GroupInfoModel) creates a top-level folder with
            // PersonalFolderId null. Otherwise the given folder becomes PersonalFolderId. Both
            // branches open the same dialog in create mode.
            var result = obj as GroupInfoModel;
            IsShowMainViewMasking = true;
            if (result == null)
            {
                PersonalFolderId = null;
                IsRenameFolder = false;
                WindowOprHelper.CreateDialogWindow(Resources.PersonalFolderControlView);
            }
            else
            {
                PersonalFolderId = result;
                IsRenameFolder = false;
                WindowOprHelper.CreateDialogWindow(Resources.PersonalFolderControlView);
            }
        }

        private void DelCardFolderAction(object obj)
        {
            if (CheckNetwork()) return;
            var result = obj as GroupInfoModel;
            // The folder is deleted by its FolderId under the account string from
            // PathHelper.GetPhoneOrEmail; the parameter must be a GroupInfoModel.
            DeleteFolder(PathHelper.GetPhoneOrEmail(), result.FolderId);
        }

        private void ChgCardFolderAction(object obj)
        {
            if (CheckNetwork()) return;
            var result = obj as GroupInfoModel;
            // Rename uses the same dialog as folder creation; only IsRenameFolder being true tells
            // them apart.
            PersonalFolderId = result;
            IsRenameFolder = true;
            IsShowMainViewMasking = true;
            WindowOprHelper.CreateDialogWindow(Resources.PersonalFolderControlView);
        }
        #endregion

        #region Function button action
        private void RefreshNetworkAction(object obj)
        {
            if (CheckNetwork()) return;
            // The tables are created first so that later SQLite writes have somewhere to go; the
            // folder list is then fetched for the account and the import dialog opens in
            // synchronizing mode.
            InitSqlite();
            IsSqlite = true;
            GetPersonalFolder(PathHelper.GetPhoneOrEmail());
            IsShowMainViewMasking = true;
            IsSynchronizing = true;
            WindowOprHelper.CreateDialogWindow(Resources.CardImportView);
        }

        private void WinSettingAction(object obj)
        {
            // Opening settings needs no network check.
            MainSettingIsOpen = true;
            IsShowMainViewMasking = true;
        }

        private void LookAttachAction(object obj)
        {
            StartOpenCardView(false, true);
        }
        #endregion

        #region Image click action
        private void CardFrontLeftButtonDownAction(object obj)
        {
            // An empty front image path means LoadCardDetailData found no local file, so there is
            // nothing to view.
            if(string.IsNullOrEmpty(PersonalCardFrontImg))
            {
                return;    
            }
            StartOpenCardView(false, false);
        }

        private void CardBackLeftButtonDownAction(object obj)
        {
            if (string.IsNullOrEmpty(PersonalCardBackImg))
            {
                return;
            }
            // isBack true opens the viewer on the card's back side.
            StartOpenCardView(true, false);
        }

        private void AdvertisingMouseDownAction(object obj)
        {
            if (CheckNetwork()) return;
            // A non-empty adverUrl is handed to Process.Start; an empty one only writes an error
            // to the log.
            if (!string.IsNullOrEmpty(adverUrl))
            {
                Process.Start(adverUrl);
            }
            else
            {
                LogHelper.LogError("link to Advertising fail");
            }
        }
        #endregion

        #endregion

        #region Function
        /// <summary>
        /// Returns an empty string for null; otherwise it returns ToString() with each single quote
        /// doubled, so "it's" becomes "it''s" and fits inside the single-quoted SQL literals below.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Writes every descendant of tree into ts_owner_folder, depth first. Each child is stored
        /// with the parentId and parentName given by the caller, and its own children are then
        /// stored under the child's id and name. A node with no children writes nothing and ends the
        /// recursion.
        /// </summary>
        private void RecursivePersonalFolder(GroupInfoModel tree, string parentId, string parentName)
        {
            // Children is read with no null check, so every node reached needs a non-null Children
            // list.
            if (tree.Children.Count > 0)
            {
                foreach (var child in tree.Children)
                {
                    // folder_id is the primary key, so INSERT OR REPLACE overwrites a folder
                    // already stored instead of adding a duplicate. update_date is DateTime.Now
                    // written as text in the current culture's format.
                    ServiceHelper.Instance().SQLite.ExecuteNonQuery("INSERT OR REPLACE INTO [ts_owner_folder](folder_id, folder_name, parent_id, parent_name, status, user_mobile_number, update_user, update_date)" +
                        $"VALUES ('{EscapeSql(child.FolderId)}', '{EscapeSql(child.FolderName)}', '{EscapeSql(parentId)}', '{EscapeSql(parentName)}', '{"1"}', '{EscapeSql(PathHelper.GetPhoneOrEmail())}', '{EscapeSql(UserInfoDPLService.UserAccount.UserName)}', '{DateTime.Now}');");
                    // The child becomes the parent of its own children. Starting from A with child
                    // B and grandchild C, B is stored under A and C under B; A itself is not
                    // written here.
                    RecursivePersonalFolder(child, child.FolderId, child.FolderName);
                }
            }
        }

        private void InitSqlite()
        {
            // Each CREATE TABLE IF NOT EXISTS leaves an existing table and its rows untouched, so
            // this can run on every refresh.
            var sqlFun = ServiceHelper.Instance().SQLite;
            sqlFun.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [ts_card_info] ([card_id] INTEGER  NOT NULL PRIMARY KEY,[card_front_path] VARCHAR(1024)  NULL,[card_front_thumb] VARCHAR(1024)  NULL,[card_back_path] VARCHAR(1024)  NULL,[card_back_thumb] VARCHAR(1024)  NULL,[card_message] VARCHAR(1024)  NULL,[card_remark] VARCHAR(1024)  NULL,[card_version] VARCHAR(4)  NULL,[folder_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL);");
            // The UNIQUE pair (card_id, card_attachment_path) makes a repeated insert of the same
            // path for the same card replace the existing row.
            sqlFun.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [ts_card_attachment] ([card_attachment_id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,[card_attachment_path] VARCHAR(512)  NULL,[card_id] BIGINT(20)  NULL,[status] VARCHAR(2)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  NULL,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  NULL,CONSTRAINT attachment UNIQUE (card_id ASC, card_attachment_path ASC));");
            // The UNIQUE triple (value, type, card_id) lets INSERT OR REPLACE overwrite a detail
            // row only when all three match.
            sqlFun.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [ts_card_detail_info] (\"card_detail_info_id\" INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,\"card_detail_info_type\" VARCHAR(128) NOT NULL,\"card_detail_info_name\" VARCHAR(128),\"card_detail_info_value\" VARCHAR(128) NOT NULL, \"card_id\" BIGINT(20),\"status\" VARCHAR(2),\"create_user\" VARCHAR(50),\"create_date\" TIMESTAMP,\"update_user\" VARCHAR(50),\"update_date\" TIMESTAMP,CONSTRAINT \"unique\" UNIQUE (\"card_detail_info_value\" ASC, \"card_detail_info_type\" ASC, \"card_id\" ASC));");
            // Inserts never supply create_date, so it takes the CURRENT_TIMESTAMP default.
            sqlFun.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS [ts_owner_folder] ([folder_id] INTEGER  NOT NULL PRIMARY KEY,[folder_name] VARCHAR(128)  NULL,[parent_id] INTEGER(11)  NULL,[parent_name] VARCHAR(128)  NULL,[level] INTEGER(2)  NULL,[status] VARCHAR(2)  NULL,[user_mobile_number] VARCHAR(11)  NULL,[create_user_id] INTEGER(11)  NULL,[create_user] VARCHAR(50)  NULL,[create_date] TIMESTAMP  DEFAULT CURRENT_TIMESTAMP,[update_user] VARCHAR(50)  NULL,[update_date] TIMESTAMP  DEFAULT NULL);");
            LogHelper.LogInfo($"create table if not exists init pass");
        }

        private void LoadSqliteCard(int folderId)
        {
            // folderId is an int and goes into the SQL unquoted. Columns are read below by
            // position: 0 card_id, 1 front path, 2 front thumb, 3 back path.
            DataSet cardInfoDS = ServiceHelper.Instance().SQLite.Query($"SELECT ts_card_info.card_id, ts_card_info.card_front_path, ts_card_info.card_front_thumb, ts_card_info.card_back_path, ts_card_info.card_message, ts_card_info.card_remark FROM ts_card_info WHERE ts_card_info.folder_id = " +
                $"{folderId} AND ts_card_info.update_user = '{EscapeSql(PathHelper.GetPhoneOrEmail())}' AND ts_card_info.status = {"1"};");
            // The rows are collected in datagridTemp first, and only the copy into DgCardSource
            // runs through the dispatcher.
            datagridTemp = new ObservableCollection<CardDataGridModel>();
            // "ds" is the table name the query helper gives its result.
            foreach (DataRow cardInfodr in cardInfoDS.Tables["ds"].Select())
            {
                // Each card costs two more queries: one for its detail (type, value) pairs and one
                // for its attachment paths, both filtered by the same account and status "1".
                DataRow[] cardDetailInfo = ServiceHelper.Instance().SQLite.Query($"SELECT ts_card_detail_info.card_detail_info_type, ts_card_detail_info.card_detail_info_value FROM ts_card_detail_info WHERE ts_card_detail_info.card_id = " +
                    $"{cardInfodr[0].ToString()} AND ts_card_detail_info.update_user = '{EscapeSql(PathHelper.GetPhoneOrEmail())}' AND ts_card_detail_info.status = {"1"};").Tables["ds"].Select();
                DataRow[] attachInfo = ServiceHelper.Instance().SQLite.Query($"SELECT ts_card_attachment.card_attachment_path FROM ts_card_attachment WHERE ts_card_attachment.card_id = " +
                    $"{cardInfodr[0].ToString()} AND ts_card_attachment.update_user = '{EscapeSql(PathHelper.GetPhoneOrEmail())}' AND ts_card_attachment.status = {"1"};").Tables["ds"].Select();
                // Each display field is the value of the detail row whose type matches a key
                // written by LoadToSQLite, for example "jobTitle" to CardJob. Every key read here
                // must exist for the card, because [1] is applied to the FirstOrDefault result.
                var cardLine = new CardDataGridModel
                {
                    FrontPic = cardInfodr[1].ToString(),
                    BackPic = cardInfodr[3].ToString(),
                    CardThumbPath = cardInfodr[2].ToString(),
                    CardID = cardInfodr[0].ToString(),
                    CardUserName = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "name")[1].ToString(),
                    CardCompanyName = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "company")[1].ToString(),
                    CardJob = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "jobTitle")[1].ToString(),
                    CardPhoneNum = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "contact")[1].ToString(),
                    CardCallNum = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "mobile")[1].ToString(),
                    CardEMail = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "email")[1].ToString(),
                    CardAddress = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "address")[1].ToString(),
                    CardCreateDate = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "createDate")[1].ToString(),
                    CardForm = cardDetailInfo.FirstOrDefault(t => t[0].ToString() == "form")[1].ToString(),
                    AttachmentsPic = attachInfo.OfType<DataRow>().Select(row => Convert.ToString(row[0])).ToArray()
                };
                datagridTemp.Add(cardLine);
            }
            // Dispatcher.Invoke is synchronous, so the method returns only after DgCardSource has
            // been refilled on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // DgCardSource is cleared and refilled in place rather than replaced, so anything
                // bound to it keeps the same collection instance.
                DgCardSource.Clear();
                foreach(CardDataGridModel item in datagridTemp)
                {
                    DgCardSource.Add(item);
                }
                LogHelper.LogInfo("load sqlite data pass.");
            }));
        }

        private void LoadToSQLite(CommonCardModel.Data item, CardDataGridModel newLine, int folderId)
        {
            // The stored paths are whatever LoadFrontPath, LoadBackPath and LoadThumbPath return
            // for the item's front, back and thumbnail values.
            var frontPath = LoadFrontPath(item.FrontPic);
            var backPath = LoadBackPath(item.BackPic);
            var cardThumbPath = LoadThumbPath(item.CardThumbUrl);
            // card_id is the INTEGER primary key, so writing a card again replaces its row.
            // folderId is written as a quoted literal.
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("INSERT OR REPLACE INTO ts_card_info (card_id, card_front_path, card_front_thumb, card_back_path, card_message, card_remark, folder_id, status, update_user, update_date) VALUES (" +
                $"'{EscapeSql(item.CardId)}', '{EscapeSql(frontPath)}', '{EscapeSql(cardThumbPath)}', '{EscapeSql(backPath)}', '{EscapeSql(item.Message)}', '{EscapeSql(item.Remark)}', '{folderId}', '{"1"}', '{EscapeSql(PathHelper.GetPhoneOrEmail())}', '{DateTime.Now}');");
            // A null Attachments list writes no attachment rows.
            if (item.Attachments != null)
            {
                foreach (var attach in item.Attachments)
                {
                    // The local path is the attachment folder plus only the file name of the
                    // value, so "x/y/a.jpg" becomes GetCardAttachPath() + "a.jpg".
                    var attachAfterCheck = PathHelper.GetCardAttachPath() + Path.GetFileName(attach);
                    // A missing local file clears isExistPic, which ClearAndLoadElseTable reads,
                    // and stores an empty path; with the unique pair on (card_id, path), several
                    // missing files of one card share a single row.
                    if (!File.Exists(attachAfterCheck))
                    {
                        isExistPic = false;
                        attachAfterCheck = string.Empty;
                    }
                    ServiceHelper.Instance().SQLite.ExecuteNonQuery("INSERT OR REPLACE INTO ts_card_attachment(card_attachment_path, card_id, status, update_user, update_date) VALUES (" +
                    $"'{EscapeSql(attachAfterCheck)}', '{EscapeSql(item.CardId)}', '{"1"}', '{EscapeSql(PathHelper.GetPhoneOrEmail())}', '{DateTime.Now}');");
                }
            }
            // The detail values come from the grid row newLine, not from item. "ID" and "other"
            // are stored as well, though LoadSqliteCard reads neither, and "other" is always
            // empty.
            var dic = new Dictionary<string, string>
            {
                { "ID", newLine.ID },
                { "name", newLine.CardUserName},
                { "jobTitle", newLine.CardJob},
                { "contact", newLine.CardPhoneNum},
                { "mobile", newLine.CardCallNum},
                { "company", newLine.CardCompanyName},
                { "address", newLine.CardAddress},
                { "email", newLine.CardEMail},
                { "createDate", newLine.CardCreateDate},
                { "form", newLine.CardForm},
                {"other", "" },
            };
            foreach (var p in dic)
            {
                // Interpolating null yields an empty string, so card_detail_info_name is stored as
                // ''.
                ServiceHelper.Instance().SQLite.ExecuteNonQuery("INSERT OR REPLACE INTO ts_card_detail_info(card_detail_info_type, card_detail_info_name, card_detail_info_value, card_id, status, update_user, update_date) VALUES (" +
                    $"'{EscapeSql(p.Key)}', '{null}', '{EscapeSql(p.Value)}', '{EscapeSql(item.CardId)}', '{"1"}', '{EscapeSql(PathHelper.GetPhoneOrEmail())}', '{DateTime.Now}');");
            }
        }

        private void ClearOwnerFolderTable()
        {
            // The delete has no WHERE clause, so folder rows of every account are removed.
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("DELETE FROM ts_owner_folder;");
        }

        private void LoadOwnerFolderTable(GroupInfoModel item, GroupInfoModel data, GroupInfoModel temp)
        {
            // item is stored as a child of data, then every descendant of temp is written by
            // RecursivePersonalFolder under temp's id and name.
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("INSERT OR REPLACE INTO [ts_owner_folder](folder_id, folder_name, parent_id, parent_name, status, user_mobile_number, update_user, update_date)" +
                        $"VALUES ('{EscapeSql(item.FolderId)}', '{EscapeSql(item.FolderName)}', '{EscapeSql(data.FolderId)}', '{EscapeSql(data.FolderName)}', '{"1"}', '{EscapeSql(PathHelper.GetPhoneOrEmail())}', '{EscapeSql(UserInfoDPLService.UserAccount.UserName)}', '{DateTime.Now}');");
            RecursivePersonalFolder(temp, temp.FolderId, temp.FolderName);
        }

        private void ClearAndLoadElseTable()
        {
            // The account's folder ids are read before the card tables are emptied;
            // ts_owner_folder itself is kept and drives the reload.
            DataSet folderIdDS = ServiceHelper.Instance().SQLite.Query($"SELECT folder_id FROM ts_owner_folder WHERE user_mobile_number='{EscapeSql(PathHelper.GetPhoneOrEmail())}';");
            // These deletes have no WHERE clause and remove card data for every account.
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("DELETE FROM ts_card_attachment;");
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("DELETE FROM ts_card_detail_info;");
            ServiceHelper.Instance().SQLite.ExecuteNonQuery("DELETE FROM ts_card_info;");
            // isExistPic starts true, and any attachment write that finds a missing file during
            // the reload sets it false.
            isExistPic = true;
            foreach (DataRow folderIdDr in folderIdDS.Tables["ds"].Select())
            {
                // Each folder is fetched as one page of up to 99999 cards, and Thread.Sleep pauses
                // the calling thread 400 ms between folders, so 5 folders add 2 s of waiting.
                GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Personal, 1, 99999, Convert.ToInt32(folderIdDr[0]));
                Thread.Sleep(400);
            }
            // The import view closes only after every folder has been requested.
            ViewModelLocator.GetInstance().CardImportVM.CloseCardImportView();
            // The tooltip reports up-to-date data when no attachment was missing, and pictures
            // still downloading otherwise.
            if (isExistPic)
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("MainView_DataIsNew");
                ToolTipVisibility = Visibility.Visible;
                LogHelper.LogInfo("load personal data to sqlite pass.");
            }
            else
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_PictureDownloading");
                ToolTipVisibility = Visibility.Visible;
            }
        }

        private void DataGridAllCheckAction(object obj)
        {
            // Every row takes the IsAllChecked value, so after this either all rows or none are
            // checked.
            if (IsAllChecked)
            {
                foreach (var line in DgCardSource)
                {
                    line.IsCheck = true;
                }
            }
            else
            {
                foreach (var line in DgCardSource)
                {
                    line.IsCheck = false;
                }
            }
            // The count is recomputed rather than assumed: with an empty grid it stays 0, so the
            // header shows MainView_Card and the buttons stay disabled even when IsAllChecked is
            // true.
            var iCount = DgCardSource.Count(t => t.IsCheck);
            SelectedCardNumber = iCount.ToString();
            if (iCount == 0)
            {
                CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
                ControlBtnIsEnabled = false;
            }
            else
            {
                CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_CheckAll");
                ControlBtnIsEnabled = true;
            }
        }
        private void DataGridIsCheckAction(object obj)
        {
            var buttonCheck = obj as CardDataGridModel;
            // In the group-folder view only one card may be checked: every other checked row is
            // unchecked.
            if (IsCheckedGroupCardFolder)
            {
                var buttonTrue = DgCardSource.Where(t => t.IsCheck);
                if (buttonTrue != null && buttonTrue.Count() > 0)
                {
                    foreach (var line in buttonTrue)
                    {
                        if (line != buttonCheck)
                        {
                            line.IsCheck = false;
                        }
                    }
                }
            }
            // With IsOldItem true the click simply toggles that row. Otherwise a selection change
            // came just before, and the row at ClickItemNo is set opposite to ClickItemIs, its
            // state before that change. For example, a row unchecked when selected ends up
            // checked.
            if (IsOldItem)
            {
                if (buttonCheck.IsCheck)
                    buttonCheck.IsCheck = false;
                else
                    buttonCheck.IsCheck = true;
            }
            else
            {
                if (!ClickItemIs)
                {
                    DgCardSource[ClickItemNo].IsCheck = true;
                }
                else
                {
                    DgCardSource[ClickItemNo].IsCheck = false;
                }
            }
            // From here on, further clicks toggle directly until the next selection change clears
            // IsOldItem.
            IsOldItem = true;
            ControlBtnEnabledSet();
        }

        private void DataGridSelectionChangedAction(EventCommandParameter obj)
        {
            // Sender must be the DataGrid. Check state is updated only for selection changes that
            // happen while the mouse is over the grid.
            var buttonCheck = obj.Sender as DataGrid;
            if (buttonCheck.IsMouseOver)
            {
                if (DataGridItem != null)
                {
                    // DealGroupCardSingleChoice runs first; then the row's check state and index
                    // are recorded for DataGridIsCheckAction.
                    DealGroupCardSingleChoice();
                    ClickItemIs = DataGridItem.IsCheck;
                    ClickItemNo = DgCardSource.IndexOf(DataGridItem);     
                    // With IsOldItem true the newly selected row is checked and kept in OldDGItem;
                    // otherwise DealCardMultiChoice handles it.
                    if (IsOldItem)
                    {
                        DataGridItem.IsCheck = true;
                        OldDGItem = DataGridItem;
                    }
                    else { DealCardMultiChoice(); }
                    // Clearing IsOldItem makes the next DataGridIsCheckAction use the recorded
                    // ClickItemIs and ClickItemNo.
                    IsOldItem = false;
                    ControlBtnEnabledSet();
                }
            }
            // In the personal-folder view, the detail pane reloads for any selection change that
            // has an item, whether or not the mouse is over the grid.
            if (IsCheckedPersonalCardFolder)
            {
                if (DataGridItem != null)
                {
                    LoadCardDetailData();
                }
            }
            
        }


        private void DataGridScrollTurnPageAction(object obj)
        {
            // Only a ScrollChangedEventArgs parameter is handled; anything else is ignored.
            var e = obj as ScrollChangedEventArgs;
            if (e != null)
            {
                var scrollViewer = e.OriginalSource as ScrollViewer;
                // Reaching the bottom sets IsTurnPage and asks ScrollUpdateData for the next data.
                if (IsScrollBarAtBottom(scrollViewer))
                {
                    IsTurnPage = true;
                    ScrollUpdateData();
                }
            }
        }

        private void SearchKeyDownAction(object obj)
        {
            var eventArgs = obj as EventCommandParameter;
            var args = eventArgs.EventArgs as KeyEventArgs;
            if (args.KeyboardDevice.IsKeyDown(Key.Return))
            {
                
            }
        }

        private void SearchTextChangedAction(object obj)
        {
            // Non-empty text clears the grid, resets the count and queries page 1 with 30 results.
            // The search type is chosen by view: group folder uses Group, either shared view uses
            // Shared, and any other view uses Other. Empty text only clears IsSearch and leaves
            // the grid as it is.
            if (!string.IsNullOrEmpty(SearchText))
            {
                DgCardSource.Clear();
                SelectedCardNumber = "0";
                IsSearch = true;
                SetDataGridColumnVisibility(true, true, true, true, false, true, false, false);
                if(IsCheckedGroupCardFolder)
                {
                    QueryAllCard(PathHelper.GetPhoneOrEmail(), SearchCardTypeEnum.Group, SearchText, 1, 30);
                }
                else if(IsCheckedOtherShared || IsCheckedMyShared)
                {
                    QueryAllCard(PathHelper.GetPhoneOrEmail(), SearchCardTypeEnum.Shared, SearchText, 1, 30);
                }
                else
                {
                    QueryAllCard(PathHelper.GetPhoneOrEmail(), SearchCardTypeEnum.Other, SearchText, 1, 30); 
                }
            }
            else { IsSearch = false; }
        }

        private void CopyCardInfo(object obj)
        {
            if (DataGridItem == null) return;
            // Builds one "label:value" line per field, each ending in CRLF, with localized labels;
            // a null field value just leaves the value empty.
            Clipboard.SetText(ResourceHelper.LoadLanFromKey("MainView_Name") + ":" + DataGridItem.CardUserName + "\r\n" + ResourceHelper.LoadLanFromKey("MainView_Company") + ":" + DataGridItem.CardCompanyName + "\r\n" +
                ResourceHelper.LoadLanFromKey("MainView_CardJob") + ":" + DataGridItem.CardJob + "\r\n" + ResourceHelper.LoadLanFromKey("MainView_CardPhoneNum") + ":" + DataGridItem.CardPhoneNum + "\r\n" +
                ResourceHelper.LoadLanFromKey("MainView_CardEMail") + ":" + DataGridItem.CardEMail + "\r\n" + ResourceHelper.LoadLanFromKey("MainView_CardAddress") + ":" + DataGridItem.CardAddress + "\r\n" +
                ResourceHelper.LoadLanFromKey("MainView_CardNote") + ":" + DataGridItem.CardNote + "\r\n" + ResourceHelper.LoadLanFromKey("MainView_CardCreateTime") + ":" + DataGridItem.CardCreateDate + "\r\n" +
                ResourceHelper.LoadLanFromKey("MainView_CardMessage") + ":" + DataGridItem.Message + "\r\n" + ResourceHelper.LoadLanFromKey("MainView_CardForm") + ":" + DataGridItem.CardForm + "\r\n" +
                ResourceHelper.LoadLanFromKey("MainView_CardToShare") + ":" + DataGridItem.CardTo + "\r\n");
            ToolTipText = ResourceHelper.LoadLanFromKey("MainView_CopySuc");
            ToolTipVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 加载名片详情
        /// </summary>
        private void LoadCardDetailData()
        {
            // Local paths are rebuilt from the file name alone. Path.GetFileName(null) returns
            // null, which leaves the bare folder path, so the null checks below are needed as well
            // as File.Exists.
            var frontPath = PathHelper.GetCardFrontPath() + Path.GetFileName(DataGridItem.FrontPic);
            var backPath = PathHelper.GetCardBackPath() + Path.GetFileName(DataGridItem.BackPic);
            // An empty path is what the front and back click handlers treat as nothing to show.
            if (DataGridItem.FrontPic == null || !File.Exists(frontPath))
            {
                PersonalCardFrontImg = string.Empty;
            }
            else
            {
                PersonalCardFrontImg = frontPath;
            }
            if (DataGridItem.BackPic == null || !File.Exists(backPath))
            {
                PersonalCardBackImg = string.Empty;
            }
            else
            {
                PersonalCardBackImg = backPath;
            }
            // AttachNum is only updated when attachments exist; otherwise it keeps its previous
            // value and only IfAttachExist is cleared.
            if (DataGridItem.AttachmentsPic != null && DataGridItem.AttachmentsPic.Count() > 0)
            {
                AttachNum = DataGridItem.AttachmentsPic.Count().ToString();
                IfAttachExist = true;
            }
            else
            {
                IfAttachExist = false;
            }
        }

        /// <summary>
        /// 控制按钮使能以及名片选中的数目
        /// </summary>
        private void ControlBtnEnabledSet()
        {
            // Three cases: none, all or some rows checked. For example, 3 of 10 checked gives "(3"
            // + MainView_Selected + ")". In the group-folder view the header text is left
            // unchanged for the all and some cases.
            var iCount = DgCardSource.Count(t => t.IsCheck);
            SelectedCardNumber = iCount.ToString();
            if (iCount == 0)
            {
                IsAllChecked = false;
                CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
            }
            else if (iCount == DgCardSource.Count)
            {
                IsAllChecked = true;
                if(!IsCheckedGroupCardFolder) CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_CheckAll");
            }
            else 
            { 
                IsAllChecked = false;
                if (!IsCheckedGroupCardFolder) CardThumbHeaderText = "(" + iCount.ToString() + ResourceHelper.LoadLanFromKey("MainView_Selected") + ")";
            }
            // The buttons are enabled exactly when at least one row is checked, which matches
            // iCount being above zero.
            if (DgCardSource.FirstOrDefault(t => t.IsCheck) != null) ControlBtnIsEnabled = true;
            else ControlBtnIsEnabled = false;
        }

        /// <summary>
        /// 打开名片查看界面
        /// </summary>
        /// <param name="isBack">正反面或附件</param>
        /// <param name="isAttach">是否是附件</param>
        private void StartOpenCardView(bool isBack, bool isAttach)
        {
            // Without a selected card, or when CheckNetwork returns true, no viewer opens.
            if (DataGridItem == null) return;
            if (CheckNetwork()) return;
            IsShowMainViewMasking = true;
            // The side and attachment mode are written to the shared LookCardVM before the window
            // is shown or created.
            ViewModelLocator.GetInstance().LookCardVM.IsBack = isBack;
            ViewModelLocator.GetInstance().LookCardVM.IsAttach = isAttach;
            if (WindowOprHelper.IsExist(Resources.LookCardView))
            {
                WindowOprHelper.ShowWindow(Resources.LookCardView);
            }
            else
            {
                WindowOprHelper.CreateDialogWindow(Resources.LookCardView);
            }
        }
        #endregion
    }
}
