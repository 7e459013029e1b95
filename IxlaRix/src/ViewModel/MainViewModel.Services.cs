/*
 * Service calls of the main view model, each run on a worker task. AddCardFile compresses and
 * uploads a card picture, keeps a local copy in the front or back folder, then refreshes on the UI
 * thread. GetAdvertising first refreshes the company group code, then fetches the advert and
 * downloads its picture. TencentResultConvert sorts recognised fields into eight fixed attribute
 * groups, and BusinessCardOcr queues an image with the OCR service chosen in settings.
 */
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxlaRix.Global;
using IxlaRix.Model;
using HttpService.model;
using MToolkit.Log;
using System.Windows.Threading;
using MControls.Controls;
using System.Threading.Tasks;
using IxlaRix.Service;
using System.IO;
using SQLService;

namespace IxlaRix.ViewModel
{
    public partial class MainViewModel : BaseViewModel
    {
        private static readonly object _lock = new object();

        public bool IsCurrCardGrouping = false;
        public bool IsCurrCardSharing = false;
        private bool IsSqlite = false;
        private CardDataGridModel OldDGItem = new CardDataGridModel();
        private bool IsOldItem = false;
        private bool IsTurnPage = false;
        /// <summary>
        /// Maps a string key to the ids the server returned when a card was added.
        /// </summary>
        public Dictionary<string, AddCardInfoResultModel> CompleteCard = new Dictionary<string, AddCardInfoResultModel>();
        private string adverUrl = string.Empty;
        public List<string> ListContentProgress = new List<string>();
        /// <summary>
        /// Company group code set by GetAdvertising from GetGroupCode; it is 0 when the lookup
        /// fails or returns nothing.
        /// </summary>
        private int GroupCode = 0;

        private bool isCurrCardEditing = false;
        private bool isShowNewCardPopup = false;
        private bool mainSettingIsOpen = false;
        private bool userSettingIsOpen = false;
        private bool messageIsOpen = false;
        private bool ifAttachExist = false;
        private bool isAllCheckVisibility = false;

        private ObservableCollection<OrganizationInfoModel> groupCardModels = new ObservableCollection<OrganizationInfoModel>();
        private ObservableCollection<GroupInfoModel> personalCardModels = new ObservableCollection<GroupInfoModel>();
        private ObservableCollection<CardDataGridModel> dgCardSource = new ObservableCollection<CardDataGridModel>();

        /// <summary>
        /// 添加照片文件
        /// </summary>
        /// <param name="model"></param>
        private void AddCardFile(AddCardFileModel model)
        {
            // Runs on a worker task, so the method returns before compression and upload finish.
            Task.Factory.StartNew(() =>
            {
                // The path returned by compression replaces model.File, so both the upload and the
                // local copy use the compressed file.
                model.File = ImageHelper.CompressImg(model.File);

                var result = ServiceHelper.Instance().BusinessCard.AddCardFile<AddCardFileResultModel>(model);
                if (result != null && result.Result == Properties.Resources.True)
                {
                    // Only the file name of the server's picture path is kept, so the local copy
                    // takes the stored picture's name; for example, a returned path a/b/x.jpg
                    // gives x.jpg.
                    string picName = Path.GetFileName(result.Data.PicName);
                    // Type "1" copies into the front picture folder, and any other type goes to
                    // the back folder; the copy overwrites a file of the same name.
                    if (model.Param.Type == "1")
                    {
                        File.Copy(model.File, PathHelper.GetCardFrontPath() + picName, true);
                    }
                    else
                    {
                        File.Copy(model.File, PathHelper.GetCardBackPath() + picName, true);
                    }

                    // The follow-up updates view state, so it is sent to the UI thread with a
                    // blocking Invoke.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        AddCardFileAfterUpdate(model.Param.CardId);
                    }));
                }
                else
                {
                    // A null result is dropped without a log; only a reply that carries a message
                    // is logged.
                    if (result != null)
                    {
                        LogHelper.LogError("AddCardFile:" + result.Msg);
                    }
                }
            });
        }

        /// <summary>
        /// 获取广告
        /// </summary>
        private void GetAdvertising()
        {
            // GroupCode is refreshed first, on the same worker task and before the advert query.
            Task.Factory.StartNew(() =>
            {
                GroupCode = GetGroupCode(UserInfoDPLService.UserAccount.CompanyCode, PathHelper.GetPhoneOrEmail(), GetCompanyAdmin());

                var result = ServiceHelper.Instance().BusinessCard.QueryAdvertising<AdvertisingResultModel>();
                if (result != null && result.Result == Properties.Resources.True)
                {
                    adverUrl = result.Data.LinkUrl;
                    string filePath = @PathHelper.GetCardAdverPath() + Path.GetFileName(result.Data.PicUrl);
                    // Any local copy with the same name is deleted first, so the picture is
                    // downloaded again on each call.
                    if (File.Exists(filePath)) File.Delete(filePath);

                    MControls.Controls.MWebClient client = new MControls.Controls.MWebClient();
                    try
                    {
                        // An empty picture URL clears filePath, so AdvertisingPic becomes empty
                        // and no download is tried.
                        if (string.IsNullOrEmpty(result.Data.PicUrl))
                        {
                            filePath = string.Empty;
                        }
                        else
                        {
                            if (!File.Exists(filePath))
                            {
                                client.DownloadFile(result.Data.PicUrl, filePath);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Download errors are logged and not rethrown; filePath keeps its value
                        // and is still assigned to AdvertisingPic below.
                        LogHelper.LogError("MWebClient:" + ex.Message);
                    }
                    client.Dispose();
                    AdvertisingPic = filePath;
                }
                else
                {
                    if (result != null)
                    {
                        LogHelper.LogError("QueryAdvertising:" + result.Msg);
                    }
                }
            });
        }

        /// <summary>
        /// Sorts OCR fields into eight groups in a fixed order: name, contact, jobTitle, company,
        /// address, email, website, other. A field joins the first group whose label test it
        /// passes, and unmatched labels go to other. With a null cardInfo, all eight groups are
        /// built empty before JudgmentThreeResults.
        /// </summary>
        private Attributelist[] TencentResultConvert(TencentBusinessCardResult cardInfo)
        {
            Attributelist[] items = new Attributelist[8];

            List<string> nameList = new List<string>();
            List<string> contactList = new List<string>();
            List<string> jobTitleList = new List<string>();
            List<string> companyList = new List<string>();
            List<string> addressList = new List<string>();
            List<string> emailList = new List<string>();
            List<string> websiteList = new List<string>();
            List<string> otherList = new List<string>();

            if (cardInfo != null)
            {
                foreach (var item in cardInfo.BusinessCardInfos)
                {
                    // Name, job title, company and address labels match by substring, while
                    // contact, email and website labels must match exactly, so a label that only
                    // contains a contact word falls to other.
                    if (item.Name.Contains("姓名")) { nameList.Add(item.Value); }
                    else if (item.Name == "手机" || item.Name == "电话") { contactList.Add(item.Value); }
                    else if (item.Name.Contains("职位")) { jobTitleList.Add(item.Value); }
                    else if (item.Name.Contains("公司")) { companyList.Add(item.Value); }
                    else if (item.Name.Contains("地址")) { addressList.Add(item.Value); }
                    else if (item.Name == "邮箱") { emailList.Add(item.Value); }
                    else if (item.Name == "网址") { websiteList.Add(item.Value); }
                    else { otherList.Add(item.Value); }
                }
            }
            items[0] = new Attributelist() { attributeNameEn = "name", detailInfoArray = nameList.ToArray() };
            items[1] = new Attributelist() { attributeNameEn = "contact", detailInfoArray = contactList.ToArray() };
            items[2] = new Attributelist() { attributeNameEn = "jobTitle", detailInfoArray = jobTitleList.ToArray() };
            items[3] = new Attributelist() { attributeNameEn = "company", detailInfoArray = companyList.ToArray() };
            items[4] = new Attributelist() { attributeNameEn = "address", detailInfoArray = addressList.ToArray() };
            items[5] = new Attributelist() { attributeNameEn = "email", detailInfoArray = emailList.ToArray() };
            items[6] = new Attributelist() { attributeNameEn = "website", detailInfoArray = websiteList.ToArray() };
            items[7] = new Attributelist() { attributeNameEn = "other", detailInfoArray = otherList.ToArray() };

            foreach (var item in items)
            {
                // A group holding exactly one null or empty value is reset to an empty array; for
                // example, [""] becomes [] while ["", "x"] is kept.
                if (item.detailInfoArray == null || (item.detailInfoArray.Length == 1 && string.IsNullOrEmpty(item.detailInfoArray[0])))
                {
                    item.detailInfoArray = new string[] { };
                }
            }

            // The array returned is whatever JudgmentThreeResults gives back for these eight
            // groups.
            items = JudgmentThreeResults(items);

            return items;
        }

        /// <summary>
        /// Queues the image path with the OCR service chosen by CardProcAPI. Only the TencentAPI
        /// value routes to BusinessCardTencent; the BaiduAPI value and every other value use
        /// BusinessCardProc.
        /// </summary>
        public void BusinessCardOcr(string path)
        {
            if (SoftwareInfoModel.Instance.CardProcAPI == Properties.Resources.BaiduAPI)
            {
                ServiceHelper.Instance().BusinessCardProc.AddImage(path);
            }
            else if (SoftwareInfoModel.Instance.CardProcAPI == Properties.Resources.TencentAPI)
            {
                ServiceHelper.Instance().BusinessCardTencent.AddImage(path);
            }
            else
            {
                ServiceHelper.Instance().BusinessCardProc.AddImage(path);
            }
        }

        /// <summary>
        /// Asks the server for the user's company group and returns it as an int. A failed call, a
        /// null result, or null or empty data all give 0; data holding 12 gives 12 through
        /// Convert.ToInt32.
        /// </summary>
        private int GetGroupCode(string companyCode, string account, bool admin)
        {
            var result = ServiceHelper.Instance().BusinessCard.FindUserCompanyGroup<object>(companyCode, account, admin);
            if (result != null && result.Result == Properties.Resources.True)
            {
                if (result.Data == null || string.IsNullOrEmpty(result.Data.ToString()))
                {
                    return 0;
                }
                else
                {
                    LogHelper.LogInfo("FindUserCompanyGroup " + result.Data?.ToString());
                    return Convert.ToInt32(result.Data);
                }
            }
            else
            {
                LogHelper.LogError("FindUserCompanyGroup fail");
                return 0;
            }
        }

        /// <summary>
        /// Reads the admin flag of the shared account, which GetAdvertising passes to the group
        /// lookup.
        /// </summary>
        private bool GetCompanyAdmin()
        {
            return UserInfoDPLService.UserAccount.CompanyAdmin;
        }
    }
}
