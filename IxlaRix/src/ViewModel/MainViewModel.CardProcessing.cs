/*
 * Handles the card side of the main window's view model. It turns recognition output into a fixed
 * eight-slot attribute array and sends new cards to the server. Each uploaded picture path is
 * recorded with its server card in CompleteCard, so the matching front or back picture later
 * reuses that card instead of creating one. It also plans which thumbnail, front, back and
 * attachment images are missing locally, downloads them on a background task, and points grid rows
 * at the new thumbnails on the UI thread. The remaining methods reset and refill the card grid
 * (DgCardSource), its paging counters, row checking and the left-tree mode flags. They share state
 * with the scan and edit view models fetched through ViewModelLocator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;
using System.Threading.Tasks;

using MToolKit.Helper;
using MToolkit.Log;
using MToolKit.MVVM.Framework;
using MControls.Controls;

using IxlaRix.Service;
using IxlaRix.Model;
using IxlaRix.Global;


namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 主窗体ViewModel
    /// </summary>
    public partial class MainViewModel : BaseViewModel
    {
        #region private method

        /// <summary>
        /// 将组合后的AttributeItem信息转换为http模块的Attributelist信息
        /// </summary>
        /// <param name="val">AttributeItem</param>
        /// <returns>http模块的Attributelist信息</returns>
        private HttpService.model.Attributelist[] AttributeItemToList(IxlaRix.Model.AttributeItem[] val)
        {
            // The result always has eight slots in the fixed order name, contact, jobTitle,
            // company, address, email, website, other. JudgmentThreeResults,
            // DealEditCardReIdentification and the server read them by position, so the order must
            // not change.
            HttpService.model.Attributelist[] resArray = new HttpService.model.Attributelist[8];
            

            //name
            if (val.Length != 0 && "name" == val[0].attributeNameEn)
            {
                // A slot takes the input's details only when the item at the same position carries
                // the matching English name. The input is never searched, so an item out of place
                // is dropped. Example: an input of length 3 with jobTitle at index 1 gives empty
                // contact and jobTitle slots, and a name at index 0 still fills slot 0.
                resArray[0] = new HttpService.model.Attributelist() { attributeNameEn = "name", detailInfoArray = val[0].detailInfoArray };
            }
            else
            {
                // The fallback is an empty array rather than null, so code that joins or indexes
                // detailInfoArray sees zero elements instead of a null reference.
                resArray[0] = new HttpService.model.Attributelist() { attributeNameEn = "name", detailInfoArray = new string[0] };
            }

            //contact
            if (val.Length > 1 && "contact" == val[1].attributeNameEn)
            {
                resArray[1] = new HttpService.model.Attributelist() { attributeNameEn = "contact", detailInfoArray = val[1].detailInfoArray };
            }
            else
            {
                resArray[1] = new HttpService.model.Attributelist() { attributeNameEn = "contact", detailInfoArray = new string[0] };
            }

            //jobTitle
            if (val.Length > 2 && "jobTitle" == val[2].attributeNameEn)
            {
                resArray[2] = new HttpService.model.Attributelist() { attributeNameEn = "jobTitle", detailInfoArray = val[2].detailInfoArray };
            }
            else
            {
                resArray[2] = new HttpService.model.Attributelist() { attributeNameEn = "jobTitle", detailInfoArray = new string[0] };
            }

            //company
            if (val.Length > 3 && "company" == val[3].attributeNameEn)
            {
                resArray[3] = new HttpService.model.Attributelist() { attributeNameEn = "company", detailInfoArray = val[3].detailInfoArray };
            }
            else
            {
                resArray[3] = new HttpService.model.Attributelist() { attributeNameEn = "company", detailInfoArray = new string[0] };
            }

            //address
            if (val.Length > 4 && "address" == val[4].attributeNameEn)
            {
                resArray[4] = new HttpService.model.Attributelist() { attributeNameEn = "address", detailInfoArray = val[4].detailInfoArray };
            }
            else
            {
                resArray[4] = new HttpService.model.Attributelist() { attributeNameEn = "address", detailInfoArray = new string[0] };
            }

            //email
            if (val.Length > 5 && "email" == val[5].attributeNameEn)
            {
                resArray[5] = new HttpService.model.Attributelist() { attributeNameEn = "email", detailInfoArray = val[5].detailInfoArray };
            }
            else
            {
                resArray[5] = new HttpService.model.Attributelist() { attributeNameEn = "email", detailInfoArray = new string[0] };
            }

            //website
            if (val.Length > 6 && "website" == val[6].attributeNameEn)
            {
                resArray[6] = new HttpService.model.Attributelist() { attributeNameEn = "website", detailInfoArray = val[6].detailInfoArray };
            }
            else
            {
                resArray[6] = new HttpService.model.Attributelist() { attributeNameEn = "website", detailInfoArray = new string[0] };
            }

            //other
            if (val.Length > 7 && "other" == val[7].attributeNameEn)
            {
                resArray[7] = new HttpService.model.Attributelist() { attributeNameEn = "other", detailInfoArray = val[7].detailInfoArray };
            }
            else
            {
                resArray[7] = new HttpService.model.Attributelist() { attributeNameEn = "other", detailInfoArray = new string[0] };
            }

            // The outer array is new, but any detail array taken from the input is the same array
            // object, so later in-place changes to it are shared with the caller's AttributeItem.
            return resArray;
        }

        /// <summary>
        /// 判定姓名、电话、邮箱信息是否为空信息
        /// </summary>
        /// <param name="att">Http模块Attributelist信息</param>
        /// <returns>Http模块Attributelist信息</returns>
        private HttpService.model.Attributelist[] JudgmentThreeResults(HttpService.model.Attributelist[] att)
        {
            // IsNeedTcProc is reset here and then counts how many of the three checked slots (0
            // name, 1 contact, 3 company) were empty, so it ends between 0 and 3.
            IsNeedTcProc = 0;
            // A slot counts as empty when its array is null, has no elements, or has a null or
            // empty first entry. Later entries are not looked at, so {"", "x"} counts as empty and
            // is replaced whole.
            if ((att[0].detailInfoArray == null ||
                att[0].detailInfoArray.Length == 0 ||
                string.IsNullOrEmpty(att[0].detailInfoArray[0])))
            {
                IsNeedTcProc += 1;
                // The empty slot gets a one-element array holding the localized error text. It is
                // changed in place on the passed array, which is also returned.
                att[0].detailInfoArray = new[] { ResourceHelper.LoadLanFromKey("Common_Error") };

            }
            if (att[1].detailInfoArray == null ||
                att[1].detailInfoArray.Length == 0 ||
                string.IsNullOrEmpty(att[1].detailInfoArray[0]))
            {

                IsNeedTcProc += 1;
                att[1].detailInfoArray = new[] { ResourceHelper.LoadLanFromKey("Common_Error") };
            }
            // Slot 2 (jobTitle) is skipped; index 3 is company in the fixed order built by
            // AttributeItemToList and DealRecogResult.
            if (att[3].detailInfoArray == null ||
                att[3].detailInfoArray.Length == 0 ||
                string.IsNullOrEmpty(att[3].detailInfoArray[0])
                )
            {
                IsNeedTcProc += 1;
                att[3].detailInfoArray = new[] { ResourceHelper.LoadLanFromKey("Common_Error") };
            }

            return att;

        }

        #endregion
  
        /// <summary>
        /// 名片导出
        /// </summary>
        /// <returns>导出路径</returns>
        public string DoExportCard()
        {
            //弹出窗体
            try
            {
                // The Windows Forms folder dialog is used. Cancelling returns an empty string
                // without touching any files.
                var dlg = new System.Windows.Forms.FolderBrowserDialog();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only rows whose IsCheck is set are exported, in grid order.
                    List<CardDataGridModel> listCard = DgCardSource.Where(t => t.IsCheck).ToList();

                    // When isDownloading returns true for the non-empty front picture URLs of the
                    // checked rows, nothing is copied and an empty string is returned.
                    if (isDownloading(listCard.Where(t => !string.IsNullOrEmpty(t.FrontPic)).Select(t => t.FrontPic).ToList()))
                    {
                        return string.Empty;
                    }
                    else
                    {
                        CycleExportFile(listCard, dlg.SelectedPath);
                        // The returned path uses the same naming as CycleExportFile, for the first
                        // checked row only: creation time as yyyyMMddHHmmss, then CardID padded
                        // with leading zeros to five characters. For example, CardID "42" ends in
                        // "(00042).jpg". With no checked row, listCard[0] throws and the catch
                        // below returns an empty string.
                        return dlg.SelectedPath + "\\" + DateTime.Parse(listCard[0].CardCreateDate).ToString("yyyyMMddHHmmss") + "(" + listCard[0].CardID.PadLeft(5, '0') + ").jpg";
                    }

                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Any failure is logged with the account from PathHelper.GetPhoneOrEmail and
                // reaches the caller only as an empty string.
                LogHelper.LogError(IxlaRix.Global.PathHelper.GetPhoneOrEmail() + " Export picture fail:" + ex.Message);
                return string.Empty;
            }

        }


        /// <summary>
        /// Copies each card's local front image into the chosen folder, overwriting a file of the
        /// same name. A card whose local file is absent is skipped without a log. A card with no
        /// front URL is logged and skipped.
        /// </summary>
        private void CycleExportFile(List<CardDataGridModel> fileList, string path)
        {
            foreach (var card in fileList)
            {
                // DateTime.Parse uses the current culture and throws on an unparsable
                // CardCreateDate. The exception ends the loop, so cards after it are not copied,
                // and it propagates to the caller.
                string sourceFile = DateTime.Parse(card.CardCreateDate).ToString("yyyyMMddHHmmss") + "(" + card.CardID.PadLeft(5, '0') + ").jpg";
                if (!string.IsNullOrEmpty(card.FrontPic))
                {
                    // The local file is found by the URL's file name under the front folder, which
                    // is the same target GetTwoSideFiles plans for downloads.
                    string frontPicPath = PathHelper.GetCardFrontPath() + Path.GetFileName(card.FrontPic);
                    if (File.Exists(frontPicPath))
                    {
                        File.Copy(frontPicPath, path + "\\" + sourceFile, true);
                    }
                }
                else
                {
                    LogHelper.LogError("Export null picture:" + sourceFile);
                }
            }

        }


        /// <summary>
        /// 获取双面名片文件地址集合
        /// </summary>
        /// <param name="frontFiles">正面名片文件地址集合</param>
        /// <param name="backFiles">反面名片文件地址集合</param>
        /// <returns>双面名片文件地址集合（下载地址—本地地址）</returns>
        private Dictionary<string, string> GetTwoSideFiles(List<string> frontFiles, List<string> backFiles)
        {
            // Keys are remote URLs and values are local target paths; the result feeds
            // DownloadCardFile.
            var res = new Dictionary<string, string>();
            //正面
            foreach (var selectedImage in frontFiles)
            {
                string desPath = PathHelper.GetCardFrontPath() + Path.GetFileName(selectedImage);
                // Files already on disk are skipped. A URL seen earlier keeps its first target, so
                // a URL in both lists is planned only into the front folder.
                if (!File.Exists(desPath) && !res.ContainsKey(selectedImage))
                {
                    res.Add(selectedImage, desPath);
                }
            }

            foreach (var selectedImage in backFiles)
            {
                string desPath = PathHelper.GetCardBackPath() + Path.GetFileName(selectedImage);
                if (!File.Exists(desPath) && !res.ContainsKey(selectedImage))
                {
                    res.Add(selectedImage, desPath);
                }
            }
            return res;
        }

        /// <summary>
        /// 获取名片附件文件地址集合
        /// </summary>
        /// <param name="attachFiles">名片附件文件地址集合</param>
        /// <returns>名片附件文件地址集合</returns>
        private Dictionary<string, string> GetAttachmentsFiles(List<string> attachFiles)
        {
            // Same mapping as GetTwoSideFiles, but for attachments and into the attach folder,
            // skipping files already present and repeated URLs.
            var res = new Dictionary<string, string>();
            //资料附件
            string attachPath;
            // The loop only builds paths and checks the disk. Any exception is reported as a
            // network-unstable tooltip and whatever was collected so far is still returned.
            try
            {
                foreach (var selectedImage in attachFiles)
                {
                    attachPath = PathHelper.GetCardAttachPath() + Path.GetFileName(selectedImage);
                    if (!File.Exists(attachPath) && !res.ContainsKey(selectedImage))
                    {
                        res.Add(selectedImage, attachPath);
                    }
                }
            }
            catch (Exception ie)
            {
                //加载配图---网络模块 访问异常，提示网络不稳定
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The properties are set through Dispatcher.Invoke because this method runs on
                    // the background task started by DownloadCardThumb.
                    ToolTipText = ResourceHelper.LoadLanFromKey("Common_NetworkUnstable");
                    ToolTipVisibility = Visibility.Visible;
                    LogHelper.LogError("GetAttachmentsFiles MWebClient:" + ie.Message);
                }));
            }
            return res;
        }

        /// <summary>
        /// 控制按钮的Visbility 
        /// </summary>
        /// <param name="mode">状态</param>
        private void SetControlBtnVisibility(int mode)
        {
            // Flags are only turned on here. TreeFolderInit turns them all off, so calling it
            // first leaves only the chosen mode's flags set. Any value other than 6, 2 or 5 falls
            // to the last branch.
            if (mode == 6)
            {
                //照片
                IsCheckedLeft6 = true;
            }
            else if (mode == 2)
            {
                //已交换
                IsAllCheckVisibility = true;
                CardThumbHeaderVisibility = Visibility.Collapsed;
                IsCheckedLeft2 = Visibility.Visible;
            }
            else if (mode == 5)
            {
                //回收站
                IsCheckedLeft5 = Visibility.Visible;
            }
            else
            {
                //1，3，4
                IsCheckedLeft134 = true;
            }
        }

        /// <summary>
        /// 检查网络状态
        /// </summary>
        /// <returns>网络状态</returns>
        private bool CheckNetwork()
        {
            // Returns true when no connection is detected, after showing the no-network tooltip.
            // Callers therefore continue only on false.
            if (!HttpHelper.IsInternetConnected())
            {
                ToolTipText = ResourceHelper.LoadLanFromKey("MainView_NoNetwork");
                ToolTipVisibility = Visibility.Visible;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 文件夹集合初始化
        /// </summary>
        private void TreeFolderInit()
        {
            // Puts search, tree backgrounds, paging, row checking, button enabling and every mode
            // flag back to the off state that SetControlBtnVisibility starts from.
            SearchText = string.Empty;
            IsSearch = false;
            LeftTreeViewBackground = Brushes.Transparent;
            InitLeftTreeBackground = Brushes.Transparent;
            IsCheckedLeft134 = false;
            ControlBtnIsEnabled = false;
            IsTurnPage = false;
            CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
            IsAllChecked = false;
            IsAllCheckVisibility = false;
            IsCheckedLeft6 = false;
            IsCheckedLeft2 = Visibility.Collapsed;
            IsCheckedLeft5 = Visibility.Collapsed;
        }

        /// <summary>
        /// 名片缩略图下载
        /// </summary>
        /// <param name="thumb">缩略图列表</param>
        /// <param name="front">正面web文件列表</param>
        /// <param name="back">反面web文件列表</param>
        /// <param name="attach">附件web文件列表</param>
        private void DownloadCardThumb(Dictionary<string, int> thumb, List<string> front, List<string> back, List<string> attach)
        {
            // The work runs on a thread-pool task so the caller returns at once. Thumbnails are
            // fetched first, then the other files on the same task.
            Task.Factory.StartNew(() =>
            {
                CreateCardPath();
                // thumb maps each thumbnail URL to its row index in DgCardSource. If the grid now
                // has fewer rows than thumbnails, for example after a refresh cleared it, the
                // whole task stops and the other files are not fetched either.
                if (DgCardSource.Count < thumb.Count) return;
                //缩略图
                using (var dh = new SWebClient())
                {
                    // The first failed thumbnail aborts the remaining ones; the error is logged
                    // and the task still goes on to DownloadCardFile.
                    try
                    {
                        foreach (var fileUrl in thumb.Keys)
                        {
                            dh.DownloadFile(fileUrl, PathHelper.GetCardThumbPath() + Path.GetFileName(fileUrl));//缩略图
                            // The row is updated on the UI thread because DgCardSource is bound to
                            // the view. Invoke is synchronous, so each row is set before the next
                            // download starts. The inner empty catch ignores an index that no
                            // longer exists because the grid changed meanwhile.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                try
                                {
                                    DgCardSource[thumb[fileUrl]].CardThumbPath = PathHelper.GetCardThumbPath() + Path.GetFileName(fileUrl);
                                }
                                catch
                                {

                                }
                            }));
                        }
                    }
                    catch (Exception wc)
                    {
                        LogHelper.LogError("Download Card Thumb Files - MWebClient:" + wc.Message);
                    }
                }

                //其余文件
                DownloadCardFile(front, back, attach);
            });
        }

        /// <summary>
        /// 名片原文件下载
        /// </summary>
        /// <param name="front">正面web文件列表</param>
        /// <param name="back">反面web文件列表</param>
        /// <param name="attach">附件web文件列表</param>
        private void DownloadCardFile(List<string> front, List<string> back, List<string> attach)
        {
            // The start time is only used for the info log below.
            DateTime t1 = DateTime.Now;
            //获取要下载的文件集合
            var files = new Dictionary<string, string>();
            // Each source dictionary is deduplicated only within itself. If a URL appears in both
            // the two-side and the attachment sets, ToDictionary throws ArgumentException before
            // any download starts.
            files = GetTwoSideFiles(front, back).Concat(GetAttachmentsFiles(attach)).ToDictionary(k => k.Key, v => v.Value);
            using (var dh = new MWebClient())
            {
                try
                {
                    // Files are fetched one at a time with a single client. The first failure
                    // stops the rest and is logged.
                    foreach (var fileUrl in files)
                    {
                        dh.DownloadFile(fileUrl.Key, fileUrl.Value);
                    }
                }
                catch (Exception wc)
                {
                    LogHelper.LogError("Get Card Files - MWebClient:" + wc.Message);
                }
            }

            TimeSpan timeElapsed = DateTime.Now - t1;
            // The duration is logged whenever something was planned, even if a download failed
            // part way.
            if(files.Count>0) LogHelper.LogInfo("download card file pass, and cost " + timeElapsed.TotalSeconds);
        }

        /// <summary>
        /// 用TPL实现多线程下载 “随机”访问队列集合DGCardSouce中的数据
        /// </summary>
        /// <param name="file"> URL地址   -  本地地址</param>
        private void MultithreadingDownloading(Dictionary<string,string> file)
        {
            //TPL
            Parallel.ForEach(file.Keys,
                new ParallelOptions { MaxDegreeOfParallelism = 5 },//并发下载5个文件
                (url) =>
                {
                    // Each download uses its own client instance, released also when DownloadFile throws.
                    using (MWebClient wc = new MWebClient())
                        wc.DownloadFile(new Uri(url), file[url]);
                });
        }
        

        /// <summary>
        /// 添加名片信息
        /// </summary>
        /// <param name="att"></param>
        /// <param name="path"></param>
        /// <param name="type"></param>
        private void AddCardInfoAndFile(HttpService.model.Attributelist[] att, string path, string type)
        {
            // First creates the card record on the server. Only on success does it upload the
            // picture under the returned CardId. The type is "1" for a new front and "2" for a
            // back side, as chosen by DealAddNewCard.
            HttpService.model.AddBusinessCardInfoModel addCard = new HttpService.model.AddBusinessCardInfoModel();
            addCard.folderID = GetCurrFolderId();
            addCard.remark = GetShootViewRemark();
            addCard.mobileNumber = PathHelper.GetPhoneOrEmail();
            addCard.attributeList = att;

            // The call is synchronous. Success is judged by comparing Result with the string in
            // Properties.Resources.True.
            var model = ServiceHelper.Instance().BusinessCard.AddBusinessCardToServer<AddCardInfoResultModel>(PathHelper.GetPhoneOrEmail(), addCard);
            if (model !=null && model.Result == Properties.Resources.True)
            {
                HttpService.model.AddCardFileModel addModel = new HttpService.model.AddCardFileModel();
                addModel.File = path;
                addModel.Param = new HttpService.model.Params() { MobileNumber = PathHelper.GetPhoneOrEmail(), Type = type, CardId = model.Data.CardId };
                LogHelper.LogInfo("Add Card Info pass and id=" + addModel.Param.CardId);
                // Recording path to server card here is what lets DealWithoutNewCard find this
                // card when the other side of the same card is processed.
                CompleteCard.Add(path, model.Data);
                // The file upload runs only after the card record exists and the path is recorded.
                AddCardFile(addModel);
            }
            else
            {
                // A null result is not logged. On any failure no card is recorded, so a paired
                // picture later falls back to DealAddNewCard and creates its own card.
                if (model!=null)
                {
                    LogHelper.LogError("AddBusinessCard:" + model.Msg);
                }                
            }
        }

        /// <summary>
        /// 传图处理完成
        /// </summary>
        private void CardDealPass()
        {
            // Sets IsProcessing to 2 on every picture in the front, back and combined lists,
            // whichever picture actually finished. It assigns only where the value differs.
            var businessCardScanViewModel = ViewModelLocator.GetInstance().BusinessCardScanVM;
            //名片重新检查
            foreach (var picture in businessCardScanViewModel.FrontPictures)
            {
                if (picture.IsProcessing != 2)
                    picture.IsProcessing = 2;
            }

            foreach (var picture in businessCardScanViewModel.BackPictures)
            {
                if (picture.IsProcessing != 2)
                    picture.IsProcessing = 2;
            }

            foreach (var picture in businessCardScanViewModel.Pictures)
            {
                if (picture.IsProcessing != 2)
                    picture.IsProcessing = 2;
            }

        }

        /// <summary>
        /// 处理重复添加名片
        /// </summary>
        /// <param name="att"></param>
        /// <param name="path"></param>
        private void DealWithoutNewCard(HttpService.model.Attributelist[] att, string path)
        {
            //服务器存在该名片，修改卡片信息
            var businessCardScanViewModel = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // cardId is set in both branches below; when no paired card is found, the method hands
            // off to DealAddNewCard and returns before cardId is used.
            string cardId;
            // A path found in BackPictures is treated as a back side; any other path is treated as
            // a front side.
            if (businessCardScanViewModel.BackPictures.FirstOrDefault(t => t.Path == path) != null)
            {
                AddCardInfoResultModel aimedCard;
                // A back picture is paired with the front at the same index. The
                // card created for that front is reused, so both sides share one CardId.
                CompleteCard.TryGetValue(businessCardScanViewModel.FrontPictures[businessCardScanViewModel.BackPictures.IndexOf(businessCardScanViewModel.BackPictures.FirstOrDefault(t => t.Path == path))].Path,out aimedCard);
                // TryGetValue leaves aimedCard null if the paired side was never recorded; the
                // picture then makes a card of its own.
                if (aimedCard == null) { DealAddNewCard(att, path); return; }
                // This side is recorded under the same server card, so later lookups by either
                // path find it.
                CompleteCard.Add(path, aimedCard);
                cardId = aimedCard.CardId;
            }
            else
            {
                AddCardInfoResultModel aimedCard;
                // For a front picture, the partner is the back picture at the same index. If the
                // path is in neither list, IndexOf gives -1 and the indexer throws; a BackPictures
                // list shorter than that index also throws.
                CompleteCard.TryGetValue(businessCardScanViewModel.BackPictures[businessCardScanViewModel.FrontPictures.IndexOf(businessCardScanViewModel.FrontPictures.FirstOrDefault(t => t.Path == path))].Path, out aimedCard);
                if (aimedCard == null) { DealAddNewCard(att, path); return; }
                CompleteCard.Add(path, aimedCard);
                cardId = aimedCard.CardId;
            }

            //更新后台,和恢复扫描状态
            QueryAndModifyCardInfo(cardId, att);

            //单张重新识别-准备与Ideal识别调用同样的方法，Confirm调用。
            SetRecognitionResult(path, false);

            //名片图片处理完成后开始下一个图片处理
            if (path == businessCardScanViewModel.PassPath)
            {
                // When this picture is the one the scan view waits on (PassPath), shooting is
                // re-enabled, the button text reset, PassPath cleared and every picture marked
                // finished.
                businessCardScanViewModel.ShootIsEnabled = true;
                businessCardScanViewModel.ShootBtnContent = ResourceHelper.LoadLanFromKey("BusinessCardScanView_Scan");
                businessCardScanViewModel.PassPath = String.Empty;

                CardDealPass();
            }
        }

        /// <summary>
        /// 添加新的名片
        /// </summary>
        /// <param name="att"></param>
        /// <param name="path"></param>
        private void DealAddNewCard(HttpService.model.Attributelist[] att, string path)
        {
            var businessCardScanViewModel = ViewModelLocator.GetInstance().BusinessCardScanVM;
            // In re-identification mode from the edit view, nothing is uploaded; the recognized
            // values only go back to the edit view.
            if (ViewModelLocator.GetInstance().EditCardVM.IsReIdentification)
            {
                DealEditCardReIdentification(att);
            }
            else
            {
                // The upload type follows the list the path is in: "2" for back pictures, "1" for
                // everything else.
                if (businessCardScanViewModel.BackPictures.FirstOrDefault(t => t.Path == path) != null)
                {
                    //换面
                    AddCardInfoAndFile(att, path, "2");
                }
                else
                {
                    //新增名片
                    AddCardInfoAndFile(att, path, "1");
                }

                //单张重新识别-准备与Ideal识别调用同样的方法，Confirm调用。
                SetRecognitionResult(path, false);

                //名片图片处理完成后开始下一个图片处理
                if (!string.IsNullOrEmpty(businessCardScanViewModel.PassPath) && businessCardScanViewModel.PassPath == path)
                {
                    // ScanAfterUpdateView runs before PassPath is cleared below. The next check
                    // compares path with PassPath again, so swapping the order would skip the
                    // reset block.
                    ScanAfterUpdateView();
                }
                // Unlike the check above, this one has no empty guard, so an empty path with an
                // empty PassPath still runs the reset.
                if (path == businessCardScanViewModel.PassPath)
                {
                    businessCardScanViewModel.ShootIsEnabled = true;

                    // In auto-scan mode the button text is left as it is.
                    if (!businessCardScanViewModel.IsAutoScan)
                        businessCardScanViewModel.ShootBtnContent = ResourceHelper.LoadLanFromKey("BusinessCardScanView_Scan");
                    businessCardScanViewModel.PassPath = "";
                    CardDealPass();
                }
                // Finishing the last picture in Pictures also marks all pictures finished, even
                // when PassPath points elsewhere. The Count check keeps LastOrDefault from
                // returning null here.
                if (businessCardScanViewModel.Pictures.Count > 0 && path == businessCardScanViewModel.Pictures.LastOrDefault().Path)
                    CardDealPass();
            }

        }

        /// <summary>
        /// 处理新增单重新识别
        /// </summary>
        /// <param name="att"></param>
        private void DealEditCardReIdentification(HttpService.model.Attributelist[] att)
        {
            // The slot indexes follow the fixed order built by AttributeItemToList and
            // DealRecogResult: 2 is jobTitle, 3 is company. RecogResultAdd and TencentResultConvert
            // have made every missing detail array empty, so it joins as an empty string.
            CardDataGridModel cardDataModel = new CardDataGridModel()
            {
                CardUserName = string.Join(",", att[0].detailInfoArray),
                CardCompanyName = string.Join(",", att[3].detailInfoArray),
                CardJob = string.Join(",", att[2].detailInfoArray),
                CardPhoneNum = string.Join(",", att[1].detailInfoArray),
                CardEMail = string.Join(",", att[5].detailInfoArray),
                CardAddress = string.Join(",", att[4].detailInfoArray),
                CardWebsite = String.Join(",", att[6].detailInfoArray),
                CardOther = String.Join(",", att[7].detailInfoArray)
            };
            // The edit view gets a row model built from the comma-joined details. Nothing is sent
            // to the server from this method.
            ViewModelLocator.GetInstance().EditCardVM.DealReIdentification(cardDataModel);
        }

        /// <summary>
        /// 显示前的设置
        /// </summary>
        private void InitShowSetting()
        {
            // Resets the main view before it is shown. PersonalCardModels is emptied here, so it
            // must be refilled before InitChoosePersonalCard indexes it.
            ToolTipVisibility = Visibility.Collapsed;
            IsShowMainViewMasking = false;
            PersonalCardModels.Clear();
            ListContentProgress.Clear();
            CardImportNum = 0;
            // The avatar and name come from the logged-in account in UserInfoDPLService. HasAvatar
            // is false when Avatar is null or empty.
            StringAvatar = UserInfoDPLService.UserAccount.Avatar;
            HasAvatar = !string.IsNullOrEmpty(StringAvatar);
            StringName = UserInfoDPLService.UserAccount.UserName;
            // Layout heights and the image width go back to fixed defaults.
            TreeScrollViewerHeight = 80;
            CardDetailHeight = 153;
            CardDetailHeightAdd = 183;
            CardImageWidth = 207;
            IsShowMore = false;
            IsCheckedLeft134 = true;

            // The grid is cleared last, after the flags that control its header and checking.
            DgCardSource.Clear();
        }

        /// <summary>
        /// 默认或切换账号后选择“我的备份名片”
        /// </summary>
        private void InitChoosePersonalCard()
        {
            //注意：此处将“IsSqlite”预先设置为“No”，是为了在更新名片列表时，避免刷新恢复名片之前，
            //出现当前名片信息为恢复名片的情况，导致显示到主界面时删除名片，修改文件夹，修改字段名称，
            //替换名片，加入"我的名片"，更新名片，转入回收站按钮被被误激活。
            IsSqlite = false;
            // Personal card images and the attachment flag are cleared so the previous account's
            // card is not shown while the list reloads.
            PersonalCardFrontImg = string.Empty;
            PersonalCardBackImg = string.Empty;
            IfAttachExist = false;
            LeftTreeViewBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
            //文件名选择“我的备份名片”，如果按上次选择，可能选错文件名
            PersonalCardModels[0].IsSelected = true;
            // CurrFolderId is a string that UpdateListRecord later parses as an integer.
            CurrFolderId = Properties.Resources.PersonalDefaultId;

        }

        /// <summary>
        /// 更新名片列表视图
        /// </summary>
        private void UpdateListRecord()
        {
            // Convert.ToInt32 throws FormatException on a non-numeric CurrFolderId. Ids above 5
            // load a personal folder from the server; ids of 5 or less only switch column
            // visibility through DataGridColumnVisibilitySet.
            if (Convert.ToInt32(CurrFolderId) > 5)
            {
                PersonalFolderInit();
                SetDataGridColumnVisibility(true, true, false, false, true, true, true, false);
                // The request asks for page 1 with 30 cards per page, for the folder id parsed
                // from CurrFolderId.
                GetCommonViewCard(PathHelper.GetPhoneOrEmail(), HttpService.BusinessCardTypeEnum.Personal, 1, 30, Convert.ToInt32(CurrFolderId));
            }
            else
            {
                DataGridColumnVisibilitySet(Convert.ToInt32(CurrFolderId));
                if (Convert.ToInt32(CurrFolderId) == 1)
                {
                    // Folder 1 also gets the same grey left-tree background that
                    // InitChoosePersonalCard uses.
                    InitLeftTreeBackground = new SolidColorBrush(Color.FromRgb(239, 240, 244));
                }
            }
        }

        /// <summary>
        /// 名片数据单选处理，只有单选按钮被激活才可以，“我的备份名片文件夹”未选择时，数据控件列表被设传不能
        /// </summary>
        private void DealGroupCardSingleChoice()
        {
            // Single choice is enforced only while the group-card folder is checked; otherwise
            // several rows may stay checked.
            if (IsCheckedGroupCardFolder)
            {
                // Only one row stays checked: every checked row other than the current
                // DataGridItem is cleared.
                var tempData = DgCardSource.Where(t => t.IsCheck);
                if (tempData != null && tempData.Count() > 0)
                {
                    foreach (var item in tempData)
                    {
                        // Changing IsCheck does not change DgCardSource itself, so clearing flags
                        // while enumerating the filtered query does not throw. Only DataGridItem
                        // keeps its check.
                        if (item != DataGridItem)
                        {
                            item.IsCheck = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 进入多行选择模式时，将当前选择行置为checked=true
        /// </summary>
        private void DealCardMultiChoice()
        {

            // Acts only when the current row is unchecked: it checks it, unchecks the previous row
            // and remembers the current one. OldDGItem must not be null; DealCommonListAfter sets
            // it when a personal list loads.
            if (!DataGridItem.IsCheck)
            {
                DataGridItem.IsCheck = true;//此时会发生更新
                if (OldDGItem.IsCheck)
                {
                    OldDGItem.IsCheck = false;
                }
                OldDGItem = DataGridItem;
            }
        }

        /// <summary>
        /// 处理识别得到的Http模块Attributelist信息
        /// </summary>
        /// <param name="cardInfo">识别得到的的名片信息</param>
        /// <returns>Http模块Attributelist信息</returns>
        private HttpService.model.Attributelist[] DealRecogResult(RecognitionCardModel cardInfo)
        {
            // The recognition fields go into the same eight-slot order as AttributeItemToList.
            // Contact merges MOBILE then TEL, and other merges FAX then PC. Single-field slots
            // stay null when the recognizer returns none, while the merged slots are never null.
            HttpService.model.Attributelist[] valueList = new HttpService.model.Attributelist[8];


            valueList[0] = new HttpService.model.Attributelist() { attributeNameEn = "name", detailInfoArray = cardInfo.words_result.NAME };
            valueList[1] = new HttpService.model.Attributelist() { attributeNameEn = "contact", detailInfoArray = MergePhonesArray(cardInfo.words_result.MOBILE, cardInfo.words_result.TEL) };
            valueList[2] = new HttpService.model.Attributelist() { attributeNameEn = "jobTitle", detailInfoArray = cardInfo.words_result.TITLE };
            valueList[3] = new HttpService.model.Attributelist() { attributeNameEn = "company", detailInfoArray = cardInfo.words_result.COMPANY };
            valueList[4] = new HttpService.model.Attributelist() { attributeNameEn = "address", detailInfoArray = cardInfo.words_result.ADDR };
            valueList[5] = new HttpService.model.Attributelist() { attributeNameEn = "email", detailInfoArray = cardInfo.words_result.EMAIL };
            valueList[6] = new HttpService.model.Attributelist() { attributeNameEn = "website", detailInfoArray = cardInfo.words_result.URL };
            valueList[7] = new HttpService.model.Attributelist() { attributeNameEn = "other", detailInfoArray = MergePhonesArray(cardInfo.words_result.FAX, cardInfo.words_result.PC) };

            return valueList;
        }

        /// <summary>
        /// 合并电话数组信息
        /// </summary>
        /// <param name="mobile">移动电话</param>
        /// <param name="tel">固定电话</param>
        /// <returns>合并后的电话数组信息</returns>
        private string[] MergePhonesArray(string[] mobile, string[] tel)
        {
            // Keeps non-empty entries of the first array, then of the second, and skips null
            // arrays. Duplicates are kept. Example: mobile {"m1", ""} and tel null give {"m1"}.
            var res = new List<string>();
            if (mobile != null)
            {
                foreach (var item in mobile)
                {
                    if (!string.IsNullOrEmpty(item))
                        res.Add(item);
                }
            }
            if (tel != null)
            {
                foreach (var item in tel)
                {
                    if (!string.IsNullOrEmpty(item))
                        res.Add(item);
                }
            }


            return res.ToArray();
        }

        /// <summary>
        /// 加载正面图片文件
        /// </summary>
        /// <param name="frontPath">正面文件路径</param>
        /// <returns>加载正面文件原图地址</returns>
        private string LoadFrontPath(string frontPath)
        {
            // Maps the URL to a local path by file name under the front folder. A missing local
            // file clears isExistPic, but this method never sets it back to true. An empty input
            // returns an empty string.
            string temPath = string.Empty;
            if (!string.IsNullOrEmpty(frontPath))
            {
                temPath = PathHelper.GetCardFrontPath() + Path.GetFileName(frontPath);
                if (!File.Exists(temPath)) isExistPic = false;
            }
            return temPath;
        }

        /// <summary>
        /// 加载反面图片文件
        /// </summary>
        /// <param name="backPath">反面文件路径</param>
        /// <returns>加载反面文件原图地址</returns>
        private string LoadBackPath(string backPath)
        {
            // Same as LoadFrontPath but under the back folder; a missing file also clears the
            // shared isExistPic.
            string temPath = string.Empty;
            if (! string.IsNullOrEmpty(backPath))
            {
                temPath = PathHelper.GetCardBackPath() + Path.GetFileName(backPath);
                if (!File.Exists(temPath)) isExistPic = false;
            }
            return temPath;
        }


        /// <summary>
        /// 加载缩略图文件
        /// </summary>
        /// <param name="thumbPath">缩略图文件路径</param>
        /// <returns>加载缩略图文件本地地址</returns>
        private string LoadThumbPath(string thumbPath)
        {
            // Same pattern for thumbnails: a missing file clears isExistPic and the local path is
            // returned anyway, so a later download can fill it.
            string temPath = string.Empty;
            if (!string.IsNullOrEmpty(thumbPath))
            {
                //1. 判断本地是否已经存在
                temPath = PathHelper.GetCardThumbPath() + Path.GetFileName(thumbPath);
                if (!File.Exists(temPath)) isExistPic = false;
            }
            return temPath;
        }

        /// <summary>
        /// 文件需要下载的文件
        /// </summary>
        /// <param name="frontPic"> 正面文件路径</param>
        /// <param name="backPic">反面文件路径</param>
        /// <param name="attachPics">附件文件路径</param>
        /// <param name="frontPicList">传出参数，正面需下载文件URL</param>
        /// <param name="backPicList">传出参数，反面需下载文件URL</param>
        /// <param name="attachPicList">传出参数，附件需下载文件URL</param>
        private void CardFileToDownload(string frontPic, string backPic, string[] attachPics, ref List<string> frontPicList, ref List<string> backPicList, ref List<string> attachPicList)
        {
            // Items are only appended to the caller's lists, which must already exist. No
            // deduplication happens here; GetTwoSideFiles and GetAttachmentsFiles drop repeats
            // later.
            if (!string.IsNullOrEmpty(frontPic)) //如果没有正面图片，不添加
            {
                frontPicList.Add(frontPic);
            }
            if (!string.IsNullOrEmpty(backPic)) //如果没有反面图片，不添加
            {
                backPicList.Add(backPic);
            }
            if (attachPics != null && attachPics.Length != 0)
            {
                foreach (var url in attachPics)
                {
                    // Null or empty attachment entries are skipped individually; a null or empty
                    // array adds nothing.
                    if (!string.IsNullOrEmpty(url)) attachPicList.Add(url);
                }
            }
        }

        /// <summary>
        /// 切换到回收站
        /// </summary>
        /// <param name="data"></param>
        private void DealRecycleViewBefore(CommonCardModel data)
        {
            // The recycle-bin paging values are stored in MainCardListDPLService first. The
            // counters shown in the view are then set on the UI thread, and the selection count is
            // reset to "0".
            MainCardListDPLService.RecycledPageIndex = data.PageIndex;
            MainCardListDPLService.RecycledPageNum = data.PageSize;
            MainCardListDPLService.RecycledPageCount = data.PageCount;
            MainCardListDPLService.RecycledDataCount = data.DataCount;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                AllCardNumber = data.DataCount.ToString();
                SelectedCardNumber = "0";
            }));


        }

        /// <summary>
        /// 分页查询，“已交换名片”显示分页后刷新列表后基础设置
        /// </summary>
        /// <param name="datagridTemp"></param>
        private void DealRecentListAfter(ObservableCollection<CardDataGridModel> datagridTemp)
        {
            // When turning pages, the new rows are appended and the current rows keep their check
            // state. Otherwise the grid is replaced and the header and select-all state are reset.
            if (IsTurnPage)
            {
                foreach (var item in datagridTemp)
                {
                    DgCardSource.Add(item);
                }
            }
            else
            {
                DgCardSource.Clear();
                CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
                IsAllChecked = false;
                foreach (var item in datagridTemp)
                {
                    DgCardSource.Add(item);
                }
                // The code sets IsAllCheckVisibility to true exactly when the refreshed list is
                // empty.
                if (DgCardSource.Count == 0)
                {
                    IsAllCheckVisibility = true;
                }
                else
                {
                    IsAllCheckVisibility = false;
                }
            }
        }

        /// <summary>
        /// 分页查询，(“我的名片模式”）显示分页后刷新列表后基础设置
        /// </summary>
        /// <param name="datagridTemp"></param>
        /// <param name="type"></param>
        private void DealCommonListAfter(ObservableCollection<CardDataGridModel> datagridTemp, HttpService.BusinessCardTypeEnum type)
        {
            if (IsTurnPage)
            {
                foreach (var item in datagridTemp)
                {
                    DgCardSource.Add(item);
                }
            }
            else
            {
                DgCardSource.Clear();
                CardThumbHeaderText = ResourceHelper.LoadLanFromKey("MainView_Card");
                IsAllChecked = false;
                foreach (var item in datagridTemp)
                {
                    DgCardSource.Add(item);
                }
                // Group lists set IsAllCheckVisibility to true whatever their size; other types
                // set it only when the list is empty.
                if (DgCardSource.Count == 0 || type == HttpService.BusinessCardTypeEnum.Group)
                {
                    IsAllCheckVisibility = true;
                }
                else
                {
                    IsAllCheckVisibility = false;
                }
                // For a personal list, the first row is checked and made current, with OldDGItem
                // pointing to it, before its details load. This gives DealCardMultiChoice a
                // non-null previous row.
                if (type == HttpService.BusinessCardTypeEnum.Personal)
                {
                    if (DgCardSource.Count > 0)
                    {
                        DgCardSource[0].IsCheck = true;
                        DataGridItem = DgCardSource[0];
                        OldDGItem = DataGridItem;
                        IsOldItem = false;
                        LoadCardDetailData();
                    }
                    // Button enabling is recalculated even when the personal list is empty.
                    ControlBtnEnabledSet();
                }
                else
                {
                    // Non-personal lists only reset the selection count; no row is picked.
                    SelectedCardNumber = "0";
                }
            }
        }

        /// <summary>
        /// （已交换名片）分页前的各项值设置
        /// </summary>
        /// <param name="data"></param>
        private void DealRecentViewBefore(RecentCardModel data)
        {
            // Same as DealRecycleViewBefore, but the paging values go into the exchanged-card
            // counters of MainCardListDPLService.
            MainCardListDPLService.RecentViewPageIndex = data.PageIndex;
            MainCardListDPLService.RecentViewPageNum = data.PageSize;
            MainCardListDPLService.RecentViewPageCount = data.PageCount;
            MainCardListDPLService.RecentViewDataCount = data.DataCount;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                AllCardNumber = data.DataCount.ToString();
                SelectedCardNumber = "0";
            }));

        }
    }
}
