/*
 * Helper members of the main view model that drive the card list and the card capture flow. They
 * reset page state and grid columns, make sure the local image folders exist, and delete the
 * checked cards of the selected list. They also fetch the next page of 30 cards when the list is
 * scrolled to its end. Which list is acted on is picked by the IsChecked... flags, and paging
 * reads and advances the counters kept in MainCardListDPLService. After recognition, results are
 * normalized and merged into the stored card on a background task, while the scan view model,
 * fetched through ViewModelLocator, has its pictures marked, removed or paired with the created
 * cards held in CompleteCard.
 */
using HttpService;
using HttpService.model;
using MControls;
using Microsoft.Win32;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using CmCaptureService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TwainService;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;
using IxlaRix.Service;
using System.Windows.Forms;



namespace IxlaRix.ViewModel
{
    public partial class MainViewModel : BaseViewModel
    {
        #region 私有方法
        /// <summary>
        /// 页面初始化
        /// </summary>
        private void PersonalFolderInit()
        {
            // Resets the card page to its start state: no search, no selection, an empty grid and
            // preview images, and the control buttons disabled until cards are checked again.
            InitLeftTreeBackground = Brushes.Transparent;
            LeftTreeViewBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
            SearchText = string.Empty;
            IsSearch = false;
            CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
            IsAllChecked = false;
            IsAllCheckVisibility = false;
            IsCheckedLeft134 = true;
            IsCheckedLeft2 = Visibility.Collapsed;
            IsCheckedLeft5 = Visibility.Collapsed;
            IsCheckedLeft6 = false;
            DgCardSource.Clear();
            ControlBtnIsEnabled = false;
            PersonalCardFrontImg = string.Empty;
            PersonalCardBackImg = string.Empty;
            IfAttachExist = false;
            IsSqlite = false;
            IsTurnPage = false;
        }
        /// <summary>
        /// 设置各类名片显示时的列显示隐藏
        /// </summary>
        private void SetDataGridColumnVisibility(bool job, bool phone, bool email, bool group, bool address, bool note, bool form, bool to)
        {
            // Each flag maps to Visible or Collapsed; Collapsed, unlike Hidden, takes the column
            // out of layout instead of leaving a blank space.
            if (job) { CardJobColumnVisibility = Visibility.Visible; } else { CardJobColumnVisibility = Visibility.Collapsed; }
            if (phone) { CardPhoneNumColumnVisibility = Visibility.Visible; } else { CardPhoneNumColumnVisibility = Visibility.Collapsed; }
            if (email) { CardEMailColumnVisibility = Visibility.Visible; } else { CardEMailColumnVisibility = Visibility.Collapsed; }
            if (group) { CardGroupNameColumnVisibility = Visibility.Visible; } else { CardGroupNameColumnVisibility = Visibility.Collapsed; }
            if (address) { CardAddressColumnVisibility = Visibility.Visible; } else { CardAddressColumnVisibility = Visibility.Collapsed; }
            if (note) { CardNoteColumnVisibility = Visibility.Visible; } else { CardNoteColumnVisibility = Visibility.Collapsed; }
            if (form) { CardFormColumnVisibility = Visibility.Visible; } else { CardFormColumnVisibility = Visibility.Collapsed; }
            if (to) { CardToColumnVisibility = Visibility.Visible; } else { CardToColumnVisibility = Visibility.Collapsed; }
        }
        /// <summary>
        /// 创建路径
        /// </summary>
        private void CreateCardPath()
        {
            // Each folder is checked and created on its own, so a missing one is created even when
            // the others already exist; DirectoryInfo.Create also creates any missing parent
            // folders.
            if (!Directory.Exists(PathHelper.GetCardFrontPath()))
            {
                DirectoryInfo currPath = new DirectoryInfo(PathHelper.GetCardFrontPath());
                currPath.Create();
            }
            if (!Directory.Exists(PathHelper.GetCardBackPath()))
            {
                DirectoryInfo currPath = new DirectoryInfo(PathHelper.GetCardBackPath());
                currPath.Create();
            }
            if (!Directory.Exists(PathHelper.GetCardThumbPath()))
            {
                DirectoryInfo currPath = new DirectoryInfo(PathHelper.GetCardThumbPath());
                currPath.Create();
            }
            if (!Directory.Exists(PathHelper.GetCardAttachPath()))
            {
                DirectoryInfo currPath = new DirectoryInfo(PathHelper.GetCardAttachPath());
                currPath.Create();
            }
            if (!Directory.Exists(PathHelper.GetCardAdverPath()))
            {
                DirectoryInfo currPath = new DirectoryInfo(PathHelper.GetCardAdverPath());
                currPath.Create();
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void DoDelete()
        {
            // The header text and the select-all box are reset first, since the checked rows they
            // describe are about to be removed.
            CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
            IsAllChecked = false;

            // The checked IDs are turned into the comma string before DgCardSource is cleared
            // below, because clearing empties the rows this query reads; e.g. checked cards with
            // IDs 12 and 40 give "12,40".
            List<CardDataGridModel> delCardItem = DgCardSource.Where(t => t.IsCheck).ToList();
            string cardIdString = string.Join(",", delCardItem.Select(t => t.ID).ToArray());
            // The grid, selected count and attachment count are reset before the delete request is
            // made, whatever its outcome.
            DgCardSource.Clear();
            SelectedCardNumber = "0";
            AttachNum = "0";
            ControlBtnIsEnabled = false;
            // Only the first selected view in this order decides the list type sent; if none of
            // these five views is selected, the grid is still cleared but no delete request is
            // made.
            if (IsCheckedLastViewed)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.RecentViewCardList, cardIdString);
            }
            else if (IsCheckedPersonalCardFolder)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.PersonalCardList, cardIdString);
            }
            else if (IsCheckedRecycleBin)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.RecycleCardList, cardIdString);
            }
            else if (IsCheckedMyShared)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.MySharedCardList, cardIdString);
            }
            else if (IsCheckedOtherShared)
            {
                DeleteCard(PathHelper.GetPhoneOrEmail(), CardListType.OtherSharedCardList, cardIdString);
            }
        }
        /// <summary>
        /// 需要下载的名片图片是否正在被下载
        /// </summary>
        /// <returns></returns>
        private bool isDownloading(List<string> pathList = null)
        {
            // With a list, each path's file name is looked up in the front image folder, whatever
            // folder it came from, and the first locked file returns true.
            if (pathList != null)
            {
                foreach (var item in pathList)
                {
                    if (IsPictureBeOccupied(PathHelper.GetCardFrontPath() + Path.GetFileName(item))) return true;
                }
            }
            else
            {
                // Without a list the selected row is checked, but only its first non-empty source
                // in the order front, back, attachments: a card with a front picture never has its
                // back or attachments checked.
                if (!string.IsNullOrEmpty(DataGridItem.FrontPic))
                {
                   return IsPictureBeOccupied(PathHelper.GetCardFrontPath() + Path.GetFileName(DataGridItem.FrontPic));
                }
                else if (!string.IsNullOrEmpty(DataGridItem.BackPic))
                {
                    return IsPictureBeOccupied(PathHelper.GetCardBackPath() + Path.GetFileName(DataGridItem.BackPic));
                }
                else if (DataGridItem.AttachmentsPic != null && DataGridItem.AttachmentsPic.Length != 0)
                {
                    foreach (var item in DataGridItem.AttachmentsPic)
                    {
                        if (IsPictureBeOccupied(PathHelper.GetCardAttachPath() + Path.GetFileName(item))) return true;
                    }
                }
            }
            return false;
        }


        private bool IsPictureBeOccupied(string path)
        {
            try
            {
                // File.Open with FileMode.Open and no share argument asks for read-write access
                // with no sharing, so it fails while another stream, such as a running download,
                // still holds the file.
                FileStream fs = File.Open(path, FileMode.Open);
                fs.Close();
            }
            catch
            {
                // Any exception counts as occupied, a missing file included, and the downloading
                // tooltip is shown before returning true.
                ToolTipText = ResourceHelper.LoadLanFromKey("Common_PictureDownloading");
                ToolTipVisibility = Visibility.Visible;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 原始图像识别结果
        /// </summary>
        private void SetRecognitionResult(string path, bool val)
        {
            // IsProcessing is set to 1 when recognition succeeded (val true) and to 2 when it
            // failed; the picture is looked up by exact path.
            var businessCardScanVM = ViewModelLocator.GetInstance().BusinessCardScanVM;

            // Front/back mode searches the fronts before the backs, while single and multi scan
            // both search Pictures; if no mode matches or the path is not found, nothing changes.
            if (businessCardScanVM.IsCheckFrontBackScan && businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path) != null)
            {
                if (val)
                {
                    businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path).IsProcessing = 1;
                }
                else
                {
                    businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path).IsProcessing = 2;
                }
            }
            else if (businessCardScanVM.IsCheckFrontBackScan && businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path) != null)
            {
                if (val)
                {
                    businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path).IsProcessing = 1;
                }
                else
                {
                    businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path).IsProcessing = 2;
                }
            }
            else if (businessCardScanVM.IsCheckSingleScan && businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path) != null)
            {
                if (val)
                {
                    businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path).IsProcessing = 1;
                }
                else
                {
                    businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path).IsProcessing = 2;
                }
            }
            else if (businessCardScanVM.IsCheckMultiScan && businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path) != null)
            {
                if (val)
                {
                    businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path).IsProcessing = 1;
                }
                else
                {
                    businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path).IsProcessing = 2;
                }
            }
        }
        /// <summary>
        /// OCR识别结果数据处理
        /// </summary>
        private HttpService.model.Attributelist[] RecogResultAdd(IxlaRix.Model.RecognitionCardModel cardInfo)
        {
            // Null input is replaced with empty models so DealRecogResult always gets a card with
            // a words_result to read.
            if (cardInfo == null)
                cardInfo = new RecognitionCardModel();
            if (cardInfo.words_result == null)
                cardInfo.words_result = new Words_Result();
            var list = DealRecogResult(cardInfo);
            //如果没有返回群识别结果 则返回她的值为“[]"
            foreach (var item in list)
            {
                // A missing array and one holding a single empty string both become an empty
                // array; e.g. {""} becomes {}, while {"", "x"} is kept as it is. Arrays built here
                // can then be concatenated without a null check.
                if (item.detailInfoArray == null || (item.detailInfoArray.Length == 1 && string.IsNullOrEmpty(item.detailInfoArray[0])))
                {
                    item.detailInfoArray = new string[] { };
                }
            }
            list = JudgmentThreeResults(list);
            return list;
        }
        /// <summary>
        /// OCR识别失败删除图片
        /// </summary>
        private void RecogWarning(string warningText, string path)
        {
            var businessCardScanVM = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // The scan window is only changed while it is open; the main view's tooltip below is
            // set either way.
            if (WindowOprHelper.IsExist(Resources.BusinessCardScanView))
            {
                businessCardScanVM.ToolTipText = warningText;
                businessCardScanVM.ToolTipVisibility = Visibility.Visible;
                if (businessCardScanVM.IsCheckFrontBackScan)
                {
                    // Front/back pictures are not simply removed here, since fronts and backs are
                    // paired by index; DealFrontBackScanDelete decides whether the slot can be
                    // dropped.
                    DealFrontBackScanDelete(path);
                }
                else
                {
                    // In single or multi scan mode the failed picture is removed from Pictures
                    // outright.
                    businessCardScanVM.Pictures.Remove(businessCardScanVM.Pictures.FirstOrDefault(t => t.Path == path));
                }
                LogHelper.LogInfo("Recog fail and remove:" + path);
            }
            ToolTipText = warningText;
            ToolTipVisibility = Visibility.Visible;
        }
        private void DealFrontBackScanDelete(string path)
        {
            var businessCardScanVM = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // For a front, the back list decides: with no backs, or with fewer backs than the
            // front's index, the front has no partner and is dropped. Example: five fronts, the
            // path at index 3 and two backs give 2 < 3, so it is removed; with four backs it
            // stays.
            if (businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path) != null)
            {
                if (businessCardScanVM.BackPictures == null || businessCardScanVM.BackPictures.Count == 0 || businessCardScanVM.BackPictures.Count < businessCardScanVM.FrontPictures.IndexOf(businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path)))
                {
                    // CardShootDelete gets the picture before it leaves FrontPictures, while it
                    // can still be found by path.
                    ViewModelLocator.GetInstance().MainVM.CardShootDelete(businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path));
                    businessCardScanVM.FrontPictures.Remove(businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path));
                }
                else
                {
                    // Otherwise the front stays in the list, flagged IsDeleted, and its index goes
                    // to CardShootDeletePic with side "1"; keeping the entry leaves every later
                    // front's index unchanged, so front i still pairs with back i.
                    businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path).IsDeleted = true;
                    ViewModelLocator.GetInstance().MainVM.CardShootDeletePic(businessCardScanVM.FrontPictures.IndexOf(businessCardScanVM.FrontPictures.FirstOrDefault(t => t.Path == path)), "1");
                }
            }
            else
            {

                // The same rule mirrored for a back picture, with the front list as the partner
                // and side "2"; the path is taken to be a back because it was not found among the
                // fronts.
                if (businessCardScanVM.FrontPictures == null || businessCardScanVM.FrontPictures.Count == 0 || businessCardScanVM.FrontPictures.Count < businessCardScanVM.BackPictures.IndexOf(businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path)))
                {
                    ViewModelLocator.GetInstance().MainVM.CardShootDelete(businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path));
                    businessCardScanVM.BackPictures.Remove(businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path));
                }
                else
                {
                    businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path).IsDeleted = true;
                    ViewModelLocator.GetInstance().MainVM.CardShootDeletePic(businessCardScanVM.BackPictures.IndexOf(businessCardScanVM.BackPictures.FirstOrDefault(t => t.Path == path)), "2");
                }
            }
        }

        /// <summary>
        /// ProsCons扫描添加名片背面文件
        /// </summary>
        public void CardAddBackFile()
        {
            var businessCardScanVM = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // Backs are attached only once every front has a completed card (CompleteCard holds the
            // merged backs too). Fronts and backs are paired by list index, and only as many pairs
            // as the shorter list holds are sent.
            if (businessCardScanVM.FrontPictures.All(t => CompleteCard.ContainsKey(t.Path)) && businessCardScanVM.BackPictures.Count > 0)
            {
                if (businessCardScanVM.BackPictures.Count > businessCardScanVM.FrontPictures.Count)
                {
                    for (int i = 0; i < businessCardScanVM.FrontPictures.Count; i++)
                    {
                        // "2" is the side code this file also uses for back pictures with
                        // CardShootDeletePic. Example: three fronts and five backs attach backs 0
                        // to 2 to the cards of fronts 0 to 2, and backs 3 and 4 are not sent.
                        CardShootAddBack(businessCardScanVM.BackPictures[i].Path, CompleteCard[businessCardScanVM.FrontPictures[i].Path].CardId, "2");
                    }
                }
                else
                {
                    for (int i = 0; i < businessCardScanVM.BackPictures.Count; i++)
                    {
                        CardShootAddBack(businessCardScanVM.BackPictures[i].Path, CompleteCard[businessCardScanVM.FrontPictures[i].Path].CardId, "2");
                    }
                }
            }
        }
        /// <summary>
        /// 判断文件滚动条是否到达底部
        /// </summary>
        /// <param name="sv"></param>
        /// <returns></returns>
        private bool IsScrollBarAtBottom(ScrollViewer sv)
        {
            // Example: offset 400, viewport 300 and extent 700 give 400 + 300 = 700, so the bottom
            // is reached; the comparison is exact, so a sum of 699.5 would not count.
            bool num = false;

            double offsetHeight = sv.VerticalOffset;
            double viewportH = sv.ViewportHeight;
            double extentH = sv.ExtentHeight;
            // An offset of 0 never counts as the bottom, so a list still at its top is reported as
            // not at the bottom.
            if (offsetHeight != 0)
            {
                if (offsetHeight + viewportH == extentH)//到达底部
                {
                    num = true;
                }
                else
                {
                    num = false;
                }
            }
            else
            {
                num = false;
            }

            // A disabled or hidden vertical scroll bar overrides the result above and always
            // reports the bottom.
            if (sv.VerticalScrollBarVisibility == ScrollBarVisibility.Disabled || sv.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden)
            {
                num = true;
            }

            return num;
        }
        /// <summary>
        /// 滚动条滚动更新数据
        /// </summary>
        private void ScrollUpdateData()
        {
            // Each list loads pages of 30, and another page is requested only while the page index
            // times 30 is below the list's total. Example: page index 2 and 75 cards give 60 < 75,
            // so page 3 is fetched; then 90 is not below 75 and paging stops.
            if (IsCheckedLastViewed)
            {
                if (MainCardListDPLService.RecentViewPageIndex * 30 < MainCardListDPLService.RecentViewDataCount)
                {
                    // The prefix increment stores the new page index in the service before the
                    // request is made, so a later scroll event sees the advanced index.
                    GetRecentViewCard(PathHelper.GetPhoneOrEmail(), ++MainCardListDPLService.RecentViewPageIndex, 30, "");
                }
            }
            else if (IsCheckedGroupCardFolder)
            {
                if (MainCardListDPLService.CompanyCardPageIndex * 30 < MainCardListDPLService.CompanyCardDataCount)
                {
                    // Company cards are always fetched with folder 0, while personal cards below
                    // pass the current folder id.
                    GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Group, ++MainCardListDPLService.CompanyCardPageIndex, 30, 0);
                }
            }
            else if (IsCheckedPersonalCardFolder)
            {
                if (MainCardListDPLService.PersonalCardPageIndex * 30 < MainCardListDPLService.PersonalCardDataCount)
                {
                    // Convert.ToInt32 throws if CurrFolderId is not a number and returns 0 for
                    // null.
                    GetCommonViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Personal, ++MainCardListDPLService.PersonalCardPageIndex, 30, Convert.ToInt32(CurrFolderId));
                }
            }
            else if (IsCheckedMyShared)
            {
                if (MainCardListDPLService.MySharedPageIndex * 30 < MainCardListDPLService.MySharedDataCount)
                {
                    GetSharedViewCard(PathHelper.GetPhoneOrEmail(), HttpService.SharedTypeEnum.MyShared, ++MainCardListDPLService.MySharedPageIndex, 30, "");
                }
            }
            else if (IsCheckedOtherShared)
            {
                if (MainCardListDPLService.OtherSharedPageIndex * 30 < MainCardListDPLService.OtherSharedDataCount)
                {
                    GetSharedViewCard(PathHelper.GetPhoneOrEmail(), HttpService.SharedTypeEnum.OtherShared, ++MainCardListDPLService.OtherSharedPageIndex, 30, "");
                }
            }
            else if (IsCheckedRecycleBin)
            {
                if (MainCardListDPLService.RecycledPageIndex * 30 < MainCardListDPLService.RecycledDataCount)
                {
                    GetRecycleViewCard(PathHelper.GetPhoneOrEmail(), BusinessCardTypeEnum.Recycle, ++MainCardListDPLService.RecycledPageIndex, 30);
                }
            }
        }
        private string GetCurrFolderId()
        {
            // Ids below 6 all map to the default personal folder id and others are returned
            // unchanged; e.g. "3" gives Resources.PersonalDefaultId and "7" gives "7". A null id
            // converts to 0 and also maps to the default.
            if (Convert.ToInt32(CurrFolderId) < 6)
            {
                return Resources.PersonalDefaultId;
            }
            else
            {
                return CurrFolderId;
            }
        }
        /// <summary>
        /// 卡片更新后，上传文件以后的操作
        /// </summary>
        private void AddCardFileAfterUpdate(string cardId)
        {
            // Scan takes priority over import when both flags are set, and CardEditUpdate(2) runs
            // at once for a scan.
            if (IsCardScan)
            {
                LogHelper.LogInfo("Add Card front file Scan pass. id=" + cardId);
                CardEditUpdate(2);
            }
            else if (IsCardImport)
            {
                LogHelper.LogInfo("Add Card front file Import pass. id=" + cardId);
                // Each finished import raises the count and the progress: the bar value is the
                // done fraction times 228 and the label is the percentage with two digits.
                // Example: 3 of 4 cards give 171 and "75".
                CardImportNum++;
                ViewModelLocator.GetInstance().CardImportVM.ProgressValue = (CardImportNum * 1.0 / ListContentProgress.Count) * 228;
                ViewModelLocator.GetInstance().CardImportVM.ProgressValuePer = string.Format("{0:00}", ((CardImportNum * 1.0 / ListContentProgress.Count) * 100));
                // Only the last card of the import, when the count reaches the list size, runs
                // CardEditUpdate(2) and closes the import view.
                if (ListContentProgress.Count == CardImportNum)
                {
                    CardEditUpdate(2);
                    ViewModelLocator.GetInstance().CardImportVM.CloseCardImportView();
                }
            }
            else
            {
                LogHelper.LogInfo("Add Card front file pass. id=" + cardId);
            }
        }
        /// <summary>
        /// 设置备注信息(当摄像头扫描到名片，从识别后的名片信息界面跳转到共享页面时)
        /// </summary>
        private string GetShootViewRemark()
        {
            // Both notes are joined by a comma, e.g. "A" and "B" give "A,B"; a single note is
            // returned alone, and no notes give an empty string.
            if (!string.IsNullOrEmpty(ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote1) && !string.IsNullOrEmpty(ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote2))
            {
                return ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote1 + "," + ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote2;
            }
            else if (!string.IsNullOrEmpty(ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote1))
            {
                return ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote1;
            }
            else if (!string.IsNullOrEmpty(ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote2))
            {
                return ViewModelLocator.GetInstance().BusinessCardScanVM.BusinessCardNote2;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 查询名片信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <param name="result"></param>
        private void QueryAndModifyCardInfo(string cardId, Attributelist[] result)
        {
            // The query and the modify run on a background task that is not awaited, so the method
            // returns at once and failures only reach the log.
            Task.Factory.StartNew(() =>
            {
                var queryResult = ServiceHelper.Instance().BusinessCard.QueryCardDetailInfo<CardDetailModel>(PathHelper.GetPhoneOrEmail(), cardId);
                if (queryResult != null && queryResult.Result == Resources.True)
                {
                    // 取得每个字段的值
                    var queriedAttributes = AttributeItemToList(queryResult.Data.attributeList);
                    // 将插入前查询的值和插入后识别出来的值组合成新的值,并更新名片档案信息
                    var newDetailInfoArray = MergeAttributeItemAndList(queriedAttributes, result);
                    // 可能会出现电话号码，邮箱名空字符串的情况；则将该键值对删掉 
                    newDetailInfoArray = JudgmentThreeResults(newDetailInfoArray);
                    // The modify request keeps the stored remark and share message and sends the
                    // card id in folderID; only the attribute list changes.
                    var modifyBusinessInfoModel = new ModifyBusinessCardInfoModel
                    {
                        remark = queryResult.Data.remark,
                        ShareMessage = queryResult.Data.shareMessage,
                        folderID = cardId,
                        mobileNumber = PathHelper.GetPhoneOrEmail(),
                        attributeList = newDetailInfoArray
                    };
                    var modifyResult = ServiceHelper.Instance().BusinessCard.ModifyBusinessCard<object>(modifyBusinessInfoModel);
                    if (modifyResult != null && modifyResult.Result == Resources.True)
                    {
                        // success
                    }
                    else
                    {
                        LogHelper.LogError("Modify BusinessCard Info Failed");
                    }
                }
                else
                {
                    LogHelper.LogError("QueryCardDetail Failed");
                }
            });
        }
        /// <summary>
        /// 将两个AttributeList的值合并成一个
        /// </summary>
        /// <param name="val"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        private Attributelist[] MergeAttributeItemAndList(Attributelist[] val, Attributelist[] val2)
        {
            // Both arrays need at least eight entries in the order name, contact, jobTitle,
            // company, address, email, website, other, each with a non-null detailInfoArray;
            // entries are matched by index, not by attributeNameEn. Stored values come before
            // recognized ones and duplicates are kept, e.g. {"a"} and {"a"} give {"a","a"}.
            return new[]{
                   new Attributelist { attributeNameEn = "name", detailInfoArray = (val[0].detailInfoArray.Concat(val2[0].detailInfoArray)).ToArray() },
                   new Attributelist { attributeNameEn = "contact", detailInfoArray = (val[1].detailInfoArray.Concat(val2[1].detailInfoArray)).ToArray()},
                   new Attributelist { attributeNameEn = "jobTitle", detailInfoArray = (val[2].detailInfoArray.Concat(val2[2].detailInfoArray)).ToArray() },
                    new Attributelist { attributeNameEn = "company", detailInfoArray = (val[3].detailInfoArray.Concat(val2[3].detailInfoArray)).ToArray() },
                   new Attributelist { attributeNameEn = "address", detailInfoArray = (val[4].detailInfoArray.Concat(val2[4].detailInfoArray)).ToArray() },
                   new Attributelist { attributeNameEn = "email", detailInfoArray = (val[5].detailInfoArray.Concat(val2[5].detailInfoArray)).ToArray() },
                   new Attributelist { attributeNameEn = "website", detailInfoArray = (val[6].detailInfoArray.Concat(val2[6].detailInfoArray)).ToArray() },
                   new Attributelist { attributeNameEn = "other", detailInfoArray = (val[7].detailInfoArray.Concat(val2[7].detailInfoArray)).ToArray() }
                    };
        }
        #endregion
    }
}
