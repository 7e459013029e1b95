/*
 * Backs the card editor. On load it fetches attribute types in the interface language, and when
 * editing it fetches the card's detail, turning each value into one row labelled by the type's
 * display name; a new card gets blank rows instead. Saving maps the rows back to English attribute
 * names and sends a modify or add request. It then uploads changed pictures, deletes removed
 * attachments and adds new ones, stopping at the first failure with a tip. Re-identification sends
 * the front picture to the main view model's OCR, and the result returns through
 * DealReIdentification.
 */
using HttpService.model;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 新建、编辑名片：各字段（类型+值）、正反面图片、附件，重新识别
    /// </summary>
    public class EditCardViewModel : BaseViewModel
    {
        /// <summary>The order in which the server keeps a card's attributes.</summary>
        private static readonly string[] AttributeNames = { "name", "contact", "jobTitle", "company", "address", "email", "website", "other" };

        #region 属性
        private CardEditModel cardEdit = new CardEditModel();
        /// <summary>
        /// Maps display names (attributeName) to English keys (attributeNameEn); rows hold display
        /// names, while requests need the keys.
        /// </summary>
        private List<DefaultCardInfoModel> attributeTypes = new List<DefaultCardInfoModel>();
        /// <summary>
        /// Non-null only after an existing card loads; this makes Save modify instead of add, and
        /// lets Delete run.
        /// </summary>
        private CardDetailModel detail;
        private string frontPic, backPic, remark, newItemType, toolTipText;
        /// <summary>
        /// Set only when a new picture is chosen, so pictures shown from local copies are not
        /// uploaded again.
        /// </summary>
        private bool frontChanged, backChanged;
        private Visibility toolTipVisibility = Visibility.Collapsed;
        /// <summary>
        /// Ids of saved attachments removed in this session; they are deleted on the server only
        /// when Save runs.
        /// </summary>
        private readonly List<string> deletedAttachments = new List<string>();

        /// <summary>识别结果用于填写编辑界面，而不是新建名片</summary>
        public bool IsReIdentification { get; set; }
        /// <summary>从编辑界面拍摄附件</summary>
        public bool IsEditCardAttach { get; set; }

        public CardEditModel CardEdit { get { return cardEdit; } set { cardEdit = value; RaisePropertyChanged("CardEdit"); } }
        /// <summary>
        /// Display names for the type drop-downs, filled by LoadAttributeTypes.
        /// </summary>
        public ObservableCollection<string> TypeNames { get; } = new ObservableCollection<string>();
        public string NewItemType { get { return newItemType; } set { newItemType = value; RaisePropertyChanged("NewItemType"); } }
        public string FrontPic { get { return frontPic; } set { frontPic = value; RaisePropertyChanged("FrontPic"); } }
        public string BackPic { get { return backPic; } set { backPic = value; RaisePropertyChanged("BackPic"); } }
        public string Remark { get { return remark; } set { remark = value; RaisePropertyChanged("Remark"); } }
        /// <summary>已保存的附件（attachmentId, 本地或网络路径）与新加的附件（id 为空）</summary>
        public ObservableCollection<Attachment> Attachments { get; } = new ObservableCollection<Attachment>();
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; RaisePropertyChanged("ToolTipText"); } }
        public Visibility ToolTipVisibility { get { return toolTipVisibility; } set { toolTipVisibility = value; RaisePropertyChanged("ToolTipVisibility"); } }

        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> SaveCommand { get; set; }
        public DelegateCommand<object> DeleteCommand { get; set; }
        public DelegateCommand<object> AddItemCommand { get; set; }
        public DelegateCommand<object> RemoveItemCommand { get; set; }
        public DelegateCommand<object> ChooseFrontCommand { get; set; }
        public DelegateCommand<object> ChooseBackCommand { get; set; }
        public DelegateCommand<object> AddAttachmentCommand { get; set; }
        public DelegateCommand<object> RemoveAttachmentCommand { get; set; }
        public DelegateCommand<object> ReIdentifyCommand { get; set; }
        #endregion

        /// <summary>
        /// Looked up through the locator on every access.
        /// </summary>
        private MainViewModel Main => ViewModelLocator.GetInstance().MainVM;

        #region 事件处理
        /// <summary>
        /// 读取字段类型；编辑时读取名片详情，新建时每种类型一行空字段
        /// </summary>
        private void WinLoadedAction(object obj)
        {
            // Every load starts clean: flags, pictures, attachments and the loaded detail from the
            // last session are cleared.
            IsReIdentification = false;
            ToolTipVisibility = Visibility.Collapsed;
            frontChanged = backChanged = false;
            deletedAttachments.Clear();
            Attachments.Clear();
            FrontPic = BackPic = Remark = null;
            detail = null;
            // Must run before any row is built, because NewItem reads attributeTypes and copies
            // TypeNames.
            LoadAttributeTypes();
            var items = new ObservableCollection<CardEditItemModel>();
            // If this query fails, detail stays null, so a later Save adds a new card instead of
            // modifying one.
            if (Main.IsCurrCardEditing && Main.DataGridItem != null)
            {
                var rst = ServiceHelper.Instance().BusinessCard.QueryCardDetailInfo<CardDetailModel>(PathHelper.GetPhoneOrEmail(), Main.DataGridItem.CardID);
                if (rst != null && rst.Result == Resources.True && rst.Data != null)
                {
                    detail = rst.Data;
                    Remark = detail.remark;
                    // Each value becomes its own row, so two numbers under contact give two
                    // contact rows; null arrays count as empty.
                    foreach (var attribute in detail.attributeList ?? new AttributeItem[0])
                        foreach (var value in attribute.detailInfoArray ?? new string[0])
                            items.Add(NewItem(attribute.attributeNameEn, value));
                    // A picture is shown only if a local copy named like the server file exists;
                    // otherwise the field stays null.
                    FrontPic = LocalFile(PathHelper.GetCardFrontPath(), detail.frontPic);
                    BackPic = LocalFile(PathHelper.GetCardBackPath(), detail.backPic);
                    foreach (var attachment in detail.attachments ?? new Attachment[0])
                        Attachments.Add(attachment);
                }
                else
                {
                    // Shows the server's message, or the network text when no response came back.
                    ShowTip(rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable"));
                }
            }
            // A loaded card with no values also gets the blank rows.
            if (items.Count == 0)
            {
                // Take(7) leaves out "other", so the blank form has seven rows, from name to
                // website.
                foreach (var name in AttributeNames.Take(7)) items.Add(NewItem(name, ""));
            }
            // The whole collection is replaced and not merged with earlier rows.
            CardEdit.CardItems = items;
        }

        private void WinClosingAction(object obj)
        {
            // Clears the flags that the main view model uses for the editing state and the mask.
            Main.IsCurrCardEditing = false;
            Main.IsShowMainViewMasking = false;
            WindowOprHelper.RemoveWindowInstance(Resources.EditCardView);
        }

        private void CancelAction(object obj)
        {
            WindowOprHelper.CloseWindow(Resources.EditCardView);
        }

        /// <summary>
        /// 保存：新建或修改名片信息，然后上传改过的图片和附件，通知主界面刷新
        /// </summary>
        private void SaveAction(object obj)
        {
            // Collected once and used by both the modify and the add request.
            var attributes = CollectAttributes();
            var service = ServiceHelper.Instance().BusinessCard;
            string cardId;
            if (detail != null)
            {
                // The card id is sent in the folderID field of the modify model.
                cardId = detail.cardID;
                var rst = service.ModifyBusinessCard<object>(new ModifyBusinessCardInfoModel
                {
                    mobileNumber = PathHelper.GetPhoneOrEmail(), folderID = cardId, remark = Remark, ShareMessage = detail.shareMessage, attributeList = attributes
                });
                // A failed modify stops everything after it, so no pictures or attachments are
                // sent.
                if (!Succeeded(rst)) return;
            }
            else
            {
                // A new card goes into the folder being shown; the built-in views (ids 1 to 6) use the default folder.
                string folder = Convert.ToInt32(Main.CurrFolderId) > 6 ? Main.CurrFolderId : Resources.PersonalDefaultId;
                // The add response carries the new card's id, which the uploads below need.
                var rst = service.AddBusinessCardToServer<AddCardInfoResultModel>(PathHelper.GetPhoneOrEmail(),
                    new AddBusinessCardInfoModel { mobileNumber = PathHelper.GetPhoneOrEmail(), folderID = folder, remark = Remark, attributeList = attributes });
                if (!Succeeded(rst)) return;
                cardId = rst.Data.CardId;
            }
            // Type "1" is the front and "2" the back; if only the back changed, one upload with
            // type "2" runs.
            if (frontChanged && !UploadPicture(cardId, FrontPic, "1")) return;
            if (backChanged && !UploadPicture(cardId, BackPic, "2")) return;
            // Removals run before additions; the first failure returns with the window open and
            // the earlier steps already applied.
            foreach (var id in deletedAttachments)
                if (!Succeeded(service.DeleteCardAttachment<object>(cardId, id))) return;
            // Attachments without an id are the new ones; ToList takes a snapshot before the
            // requests start.
            foreach (var attachment in Attachments.Where(a => string.IsNullOrEmpty(a.attachmentId)).ToList())
            {
                var rst = service.AddCardAttachment<object>(new AddCardAttachmentModel
                {
                    AttachFile = attachment.cardAttachmentPath,
                    Param = new Params { MobileNumber = PathHelper.GetPhoneOrEmail(), CardId = cardId }
                });
                if (!Succeeded(rst)) return;
            }
            bool edited = detail != null;
            WindowOprHelper.CloseWindow(Resources.EditCardView);
            // Passes 1 when an existing card was modified and 2 when a new one was added.
            Main.CardEditUpdate(edited ? 1 : 2);
        }

        /// <summary>
        /// 删除正在编辑的名片（按列表项删除）
        /// </summary>
        private void DeleteAction(object obj)
        {
            // Only a card that was loaded for editing can be deleted.
            if (detail == null || Main.DataGridItem == null) return;
            // The list item's ID, not the card id, is what the main view model deletes, and it is
            // read before the window closes.
            string listId = Main.DataGridItem.ID;
            WindowOprHelper.CloseWindow(Resources.EditCardView);
            Main.CardEditDelete(listId);
        }

        private void AddItemAction(object obj)
        {
            // A display name with no matching type falls back to "other".
            var type = attributeTypes.FirstOrDefault(t => t.attributeName == NewItemType);
            CardEdit.CardItems.Add(NewItem(type != null ? type.attributeNameEn : "other", ""));
        }

        private void RemoveItemAction(object obj)
        {
            // A null or non-row parameter removes nothing.
            CardEdit.CardItems.Remove(obj as CardEditItemModel);
        }

        private void ChooseFrontAction(object obj)
        {
            var file = ChooseImage();
            if (file == null) return;
            // Only the local path is kept; the upload waits for Save.
            FrontPic = file;
            frontChanged = true;
        }

        private void ChooseBackAction(object obj)
        {
            var file = ChooseImage();
            if (file == null) return;
            BackPic = file;
            backChanged = true;
        }

        private void AddAttachmentAction(object obj)
        {
            var file = ChooseImage();
            if (file == null) return;
            // An empty attachmentId marks it as new, so Save will upload it.
            Attachments.Add(new Attachment { cardAttachmentPath = file });
        }

        private void RemoveAttachmentAction(object obj)
        {
            var attachment = obj as Attachment;
            if (attachment == null) return;
            // Only saved attachments need a server delete; unsaved ones are just dropped from the
            // list.
            if (!string.IsNullOrEmpty(attachment.attachmentId)) deletedAttachments.Add(attachment.attachmentId);
            Attachments.Remove(attachment);
        }

        /// <summary>
        /// 用正面图片重新识别；结果由主界面交给 DealReIdentification
        /// </summary>
        private void ReIdentifyAction(object obj)
        {
            // A card loaded without a local front copy has FrontPic null and cannot be
            // re-identified.
            if (string.IsNullOrEmpty(FrontPic) || !File.Exists(FrontPic))
            {
                ShowTip(ResourceHelper.LoadLanFromKey("EditCardView_NoPicture"));
                return;
            }
            // IsReIdentification routes the OCR result back to this editor; the other two flags
            // keep it from being handled as a shot or an import.
            IsReIdentification = true;
            Main.IsCardScan = false;
            Main.IsCardImport = false;
            Main.BusinessCardOcr(FrontPic);
        }
        #endregion

        #region 方法
        /// <summary>
        /// 重新识别的结果：用识别出的字段替换正在编辑的字段
        /// </summary>
        public void DealReIdentification(CardDataGridModel card)
        {
            // Cleared first, so a later OCR result is handled as usual.
            IsReIdentification = false;
            var values = new Dictionary<string, string>
            {
                { "name", card.CardUserName }, { "contact", card.CardPhoneNum }, { "jobTitle", card.CardJob }, { "company", card.CardCompanyName },
                { "address", card.CardAddress }, { "email", card.CardEMail }, { "website", card.CardWebsite }, { "other", card.CardOther }
            };
            var items = new ObservableCollection<CardEditItemModel>();
            // Comma-separated values become separate rows with empty pieces dropped, so contact
            // "123,,456" gives two rows; an attribute with no value gets none.
            foreach (var name in AttributeNames)
                foreach (var value in (values[name] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    items.Add(NewItem(name, value));
            // Replaces every row the user had, but leaves the pictures, remark and attachments as
            // they were.
            CardEdit.CardItems = items;
        }

        /// <summary>
        /// 字段类型：服务端的默认字段，界面语言的名称
        /// </summary>
        private void LoadAttributeTypes()
        {
            // The code is "1" when the interface is English and "0" otherwise.
            string language = SoftwareInfoModel.Instance.Language == Resources.EN ? "1" : "0";
            var rst = ServiceHelper.Instance().BusinessCard.GetDefaultCardInfo<DefaultCardInfoModel[]>(language);
            // If the request fails, the English names serve as both keys and display names, so the
            // editor still has types.
            attributeTypes = rst != null && rst.Result == Resources.True && rst.Data != null
                ? rst.Data.ToList()
                : AttributeNames.Select(n => new DefaultCardInfoModel { attributeName = n, attributeNameEn = n }).ToList();
            TypeNames.Clear();
            foreach (var type in attributeTypes) TypeNames.Add(type.attributeName);
            // The add drop-down starts on the first type, or null when there are none.
            NewItemType = TypeNames.FirstOrDefault();
        }

        private CardEditItemModel NewItem(string nameEn, string value)
        {
            // An English name with no known type is shown as it is.
            var type = attributeTypes.FirstOrDefault(t => t.attributeNameEn == nameEn);
            return new CardEditItemModel
            {
                TypeCollection = new ObservableCollection<string>(TypeNames),
                SelectItem = type != null ? type.attributeName : nameEn,
                TypeValue = value
            };
        }

        /// <summary>
        /// 按服务端的字段顺序汇总各行；空值不保存
        /// </summary>
        private Attributelist[] CollectAttributes()
        {
            // All eight names are sent, with an empty array where no row matches. For example, two
            // contact rows give contact two values and seven empty arrays. Blank values are
            // dropped.
            return AttributeNames.Select(name => new Attributelist
            {
                attributeNameEn = name,
                detailInfoArray = CardEdit.CardItems
                    .Where(item => (attributeTypes.FirstOrDefault(t => t.attributeName == item.SelectItem)?.attributeNameEn ?? item.SelectItem) == name)
                    .Select(item => item.TypeValue).Where(v => !string.IsNullOrWhiteSpace(v)).ToArray()
            }).ToArray();
        }

        private bool UploadPicture(string cardId, string path, string type)
        {
            // The compressed file is used both for the upload and for the local copy made after
            // it.
            var model = new AddCardFileModel
            {
                File = ImageHelper.CompressImg(path),
                Param = new Params { MobileNumber = PathHelper.GetPhoneOrEmail(), CardId = cardId, Type = type }
            };
            var service = ServiceHelper.Instance().BusinessCard;
            // Replaces the picture when the loaded card already had one on that side; a new card,
            // or a side without a picture, is added.
            bool replace = detail != null && !string.IsNullOrEmpty(type == "1" ? detail.frontPic : detail.backPic);
            var rst = replace ? service.ModifyCardFile<AddCardFileResultModel>(model) : service.AddCardFile<AddCardFileResultModel>(model);
            if (!Succeeded(rst)) return false;
            // The local copy is named like the server's picture, as the list downloads expect.
            File.Copy(model.File, (type == "1" ? PathHelper.GetCardFrontPath() : PathHelper.GetCardBackPath()) + Path.GetFileName(rst.Data.PicName), true);
            return true;
        }

        private bool Succeeded<T>(HttpHelper.ResponseContent<T> rst)
        {
            // Success means Result equals Resources.True; a null response or any other result
            // logs, shows a tip and returns false.
            if (rst != null && rst.Result == Resources.True) return true;
            LogHelper.LogError("EditCard:" + (rst != null ? rst.Msg : "no response"));
            ShowTip(rst != null ? rst.Msg : ResourceHelper.LoadLanFromKey("Common_NetworkUnstable"));
            return false;
        }

        private static string LocalFile(string folder, string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            // The folder must end with a separator, since the file name is appended to it
            // directly.
            string path = folder + Path.GetFileName(url);
            return File.Exists(path) ? path : null;
        }

        private static string ChooseImage()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = ResourceHelper.LoadLanFromKey("MainView_ImageFile") + "(*.png;*.jpg;*.bmp)|*.png;*.jpg;*.bmp" };
            // Cancelling returns null, and each caller treats that as no change.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private void ShowTip(string text)
        {
            ToolTipText = text;
            ToolTipVisibility = Visibility.Visible;
        }

        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// Each command wraps the handler of the same name.
        /// </summary>
        protected override void InitializedCommand()
        {
            WinLoadedCommand = new DelegateCommand<object>(WinLoadedAction);
            WinClosingCommand = new DelegateCommand<object>(WinClosingAction);
            CancelCommand = new DelegateCommand<object>(CancelAction);
            SaveCommand = new DelegateCommand<object>(SaveAction);
            DeleteCommand = new DelegateCommand<object>(DeleteAction);
            AddItemCommand = new DelegateCommand<object>(AddItemAction);
            RemoveItemCommand = new DelegateCommand<object>(RemoveItemAction);
            ChooseFrontCommand = new DelegateCommand<object>(ChooseFrontAction);
            ChooseBackCommand = new DelegateCommand<object>(ChooseBackAction);
            AddAttachmentCommand = new DelegateCommand<object>(AddAttachmentAction);
            RemoveAttachmentCommand = new DelegateCommand<object>(RemoveAttachmentAction);
            ReIdentifyCommand = new DelegateCommand<object>(ReIdentifyAction);
        }

        /// <summary>
        /// No language handling: type names stay in the language that was loaded when the window
        /// opened.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
        }
        #endregion
    }
}
