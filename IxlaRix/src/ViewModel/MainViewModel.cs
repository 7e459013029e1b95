/*
 * Holds the main window's bindable state and its command wiring. Each notifying property pairs a
 * backing field with a setter that writes the field and then calls RaisePropertyChanged with the
 * property's own name. Several of those fields, such as isCurrCardEditing, groupCardModels and
 * dgCardSource, are declared with their start values next to AddCardFile and GetAdvertising in the
 * same class. Command properties are filled once, in the InitializedCommand override, each with a
 * DelegateCommand wrapping a handler of this class; InitializedAttribute and
 * RegisterLanguageHandle are empty overrides. Plain public fields such as CurrFolderId,
 * IsCardImport and IsSynchronizing sit beside the properties and raise no notification, so only
 * code, not bindings, sees their changes.
 */
namespace IxlaRix.ViewModel
{
    using Model;
    using MToolKit.MVVM.Framework;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Visibility = System.Windows.Visibility;

    public partial class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Main-screen view model. Command properties are plain auto-properties and raise no change
        /// notification, so the view sees them only if they are assigned before it binds.
        /// </summary>
        public DelegateCommand<object> ShootCardCommand { get; set; }
        /// <summary>
        /// Like ShootCardCommand, this is filled in InitializedCommand with a DelegateCommand
        /// around the handler named after it, here ScanCardAction; most commands below follow the
        /// same name pattern.
        /// </summary>
        public DelegateCommand<object> ScanCardCommand { get; set; }
        public DelegateCommand<object> NewCardCommand { get; set; }
        public DelegateCommand<object> AddCardCommand { get; set; }
        public DelegateCommand<object> ImportCardCommand { get; set; }
        public DelegateCommand<object> WinLoadedCommand { get; set; }
        public DelegateCommand<object> WinClosingCommand { get; set; }
        public DelegateCommand<object> VideoCommand { get; set; }
        public DelegateCommand<object> ChatViewCommand { get; set; }
        public DelegateCommand<object> LangSetCommand { get; set; }
        public DelegateCommand<object> UserSetCommand { get; set; }
        public DelegateCommand<object> GroupingCommand { get; set; }
        public DelegateCommand<object> ExportCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }
        public DelegateCommand<object> DeleteCommand { get; set; }
        public DelegateCommand<object> SendPicCommand { get; set; }
        public DelegateCommand<object> SharedCardCommand { get; set; }
        public DelegateCommand<object> GroupSynCommand { get; set; }
        public DelegateCommand<object> ShowCardThumbCommand { get; set; }
        public DelegateCommand<object> ShowAttachmentCommand { get; set; }
        /// <summary>
        /// Typed as ICommand, so bindings see only Execute/CanExecute, even though
        /// InitializedCommand stores a DelegateCommand&lt;object&gt; here.
        /// </summary>
        public ICommand ShowQuickEditCommand { get; set; }
        public DelegateCommand<object> WatchCardCommand { get; set; }
        public DelegateCommand<object> EditCardCommand { get; set; }
        public DelegateCommand<object> CardToGroupCommand { get; set; }
        public DelegateCommand<object> CardToShareCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> RestoreCommand { get; set; }
        public DelegateCommand<object> SaveToCommand { get; set; }
        public DelegateCommand<object> SendCardCommand { get; set; }
        public DelegateCommand<object> DelCardCommand { get; set; }
        public DelegateCommand<object> DelRecordCommand { get; set; }
        /// <summary>
        /// One of the commands whose type argument is EventCommandParameter rather than object; its
        /// handler, WinSizeChangedAction, is passed with a matching parameter type.
        /// </summary>
        public DelegateCommand<EventCommandParameter> WinSizeChangedCommand { get; set; }
        /// <summary>
        /// This and the next two folder commands are declared as ICommand, like
        /// ShowQuickEditCommand, though each holds a DelegateCommand&lt;object&gt;; code that needs
        /// members beyond Execute and CanExecute must cast.
        /// </summary>
        public ICommand NewCardFolderCommand { get; set; }
        public ICommand DelCardFolderCommand { get; set; }
        public ICommand ChgCardFolderCommand { get; set; }
        public DelegateCommand<object> RefreshNetworkCommand { get; set; }
        public DelegateCommand<object> WinSettingCommand { get; set; }
        /// <summary>
        /// Also declared as ICommand while holding a DelegateCommand&lt;object&gt; wired to
        /// DataGridIsCheckAction.
        /// </summary>
        public ICommand DataGridIsCheckCommand { get; set; }
        public DelegateCommand<object> DataGridScrollTurnPageCommand { get; set; }
        public DelegateCommand<EventCommandParameter> SearchTextChangedCommand { get; set; }
        /// <summary>
        /// Passes an EventCommandParameter to PersonalFolderCapturedChangedAction, like
        /// WinSizeChangedCommand and SearchTextChangedCommand.
        /// </summary>
        public DelegateCommand<EventCommandParameter> PersonalFolderCapturedChangedCommand { get; set; }

        /// <summary>
        /// Typed for EventCommandParameter as well, so DataGridSelectionChangedAction receives that
        /// type rather than a plain object.
        /// </summary>
        public DelegateCommand<EventCommandParameter> DataGridSelectionChangedCommand { get; set; }

        public DelegateCommand<EventCommandParameter> DataGridMouseDownCommand { get; set; }
        /// <summary>
        /// Wired to DataGridAllCheckAction; the notifying state beside it is IsAllChecked and
        /// IsAllCheckVisibility.
        /// </summary>
        public DelegateCommand<object> DataGridAllCheckCommand { get; set; }
        public DelegateCommand<object> DataGridDoubleClickCommand { get; set; }
        /// <summary>
        /// This and the next two run WindowMinAction, WindowMaxAction and WindowCloseAction in
        /// turn.
        /// </summary>
        public DelegateCommand<object> WindowMinCommand { get; set; }
        public DelegateCommand<object> WindowMaxCommand { get; set; }
        public DelegateCommand<object> WindowCloseCommand { get; set; }
        public DelegateCommand<object> LookAttachCommand { get; set; }
        public DelegateCommand<object> CopyCardInfoCommand { get; set; }
        public DelegateCommand<object> CheckControlCommand { get; set; }

        public DelegateCommand<object> SearchKeyDownCommand{ get; set;}

        /// <summary>
        /// The front and back image commands run CardFrontLeftButtonDownAction and
        /// CardBackLeftButtonDownAction respectively.
        /// </summary>
        public DelegateCommand<object> CardFrontLeftButtonDownCommand { get; set; }
        public DelegateCommand<object> CardBackLeftButtonDownCommand { get; set; }

        /// <summary>
        /// Wired to AdvertisingMouseDownAction. GetAdvertising also stores the advertisement's
        /// LinkUrl in adverUrl, a field with no bindable property.
        /// </summary>
        public DelegateCommand<object> AdvertisingMouseDownCommand { get; set; }
        public DelegateCommand<object> MainViewPopUpClosedCommand { get; set; }

        /// <summary>
        /// Every setter in this class raises PropertyChanged on each assignment, even when the
        /// value is unchanged. The string passed must match the property name exactly, or bound
        /// controls will not refresh.
        /// </summary>
        public bool IsShowMainViewMasking
        {
            get
            {
                return isShowMainViewMasking;
            }
            set
            {
                isShowMainViewMasking = value;
                // The field is written before RaisePropertyChanged, so a PropertyChanged handler
                // that reads the property back sees the new value; every setter in the class keeps
                // this order.
                RaisePropertyChanged("IsShowMainViewMasking");
            }
        }

        /// <summary>
        /// Held apart from DgCardSource. Replacing DgCardSource through its setter does not touch
        /// this collection.
        /// </summary>
        private ObservableCollection<CardDataGridModel> datagridTemp;
        /// <summary>
        /// A public field, not a property, so assigning it raises no PropertyChanged and no binding
        /// updates.
        /// </summary>
        public string CurrFolderId;
        /// <summary>
        /// These flags and counters start at false or 0; thumbIndex and isExistPic state it
        /// explicitly, while IsSearch and isConnected take the type default.
        /// </summary>
        private bool IsSearch;
        private int thumbIndex = 0;
        private bool isExistPic = false;
        private bool isConnected;
        private bool ClickItemIs = false;
        /// <summary>
        /// Starts at -1, below any valid list index.
        /// </summary>
        private int ClickItemNo = -1;
        /// <summary>
        /// IsCardImport and IsCardScan are public fields without notification, both false at start.
        /// </summary>
        public bool IsCardImport = false;
        public bool IsCardScan = false;
        /// <summary>
        /// Backing field for IsShowMainViewMasking, declared after its property, which C# allows;
        /// false by default, so the masking starts off.
        /// </summary>
        private bool isShowMainViewMasking;
        /// <summary>
        /// Null until GetAdvertising runs. That method sets it to an empty string when the server's
        /// PicUrl is empty, and otherwise to a local path whether or not the download succeeded.
        /// </summary>
        private string advertisingPic;

        /// <summary>
        /// GetAdvertising assigns this from inside Task.Factory.StartNew without going through the
        /// Dispatcher, so in that case this setter and its RaisePropertyChanged run on a worker
        /// thread.
        /// </summary>
        public string AdvertisingPic
        {
            get
            {
                return advertisingPic;
            }
            set
            {
                advertisingPic = value;
                RaisePropertyChanged("AdvertisingPic");
            }
        }

        /// <summary>
        /// Starts at 0, the int default.
        /// </summary>
        private int initTreeViewIndex;

        /// <summary>
        /// The setter does no range check, so any int, including a negative one, is stored and
        /// announced.
        /// </summary>
        public int InitTreeViewIndex
        {
            get { return initTreeViewIndex; }
            set
            {
                initTreeViewIndex = value;
                RaisePropertyChanged("InitTreeViewIndex");
            }
        }
        /// <summary>
        /// Held as a string, so any number formatting is done by whoever sets it; null until then.
        /// </summary>
        private string allCardNumber;
        public string AllCardNumber
        {
            get { return allCardNumber; }
            set
            {
                allCardNumber = value;
                RaisePropertyChanged("AllCardNumber");
            }
        }
        /// <summary>
        /// Also a string; the setter does not derive it from DgCardSource, so it changes only when
        /// assigned.
        /// </summary>
        private string selectedCardNumber;
        public string SelectedCardNumber
        {
            get { return selectedCardNumber; }
            set
            {
                selectedCardNumber = value;
                RaisePropertyChanged("SelectedCardNumber");
            }
        }
        /// <summary>
        /// Holds the attachment count as text. The setter does not touch IfAttachExist, so each of
        /// the two must be set on its own.
        /// </summary>
        private string attachNum;

        public string AttachNum
        {
            get { return attachNum; }
            set
            {
                attachNum = value;
                RaisePropertyChanged("AttachNum");
            }
        }
        private string toolTipText;

        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                RaisePropertyChanged("ToolTipText");
            }
        }
        /// <summary>
        /// Starts as Hidden, not Collapsed, so the tooltip keeps its layout space while not shown.
        /// </summary>
        private Visibility toolTipVisibility = Visibility.Hidden;

        /// <summary>
        /// Setting Collapsed here would drop the layout space that the Hidden start value keeps.
        /// </summary>
        public Visibility ToolTipVisibility
        {
            get { return toolTipVisibility; }
            set
            {
                toolTipVisibility = value;
                RaisePropertyChanged("ToolTipVisibility");
            }
        }
        private string searchText;

        /// <summary>
        /// Storing new text only notifies the view; no search runs in this setter, and
        /// SearchTextChangedCommand is a separate entry point.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }
        /// <summary>
        /// Null until assigned. OldDGItem, kept beside AddCardFile, is a separate CardDataGridModel
        /// that starts as a new empty instance rather than null.
        /// </summary>
        private CardDataGridModel dataGridItem;
        public CardDataGridModel DataGridItem
        {
            get { return dataGridItem; }
            set
            {
                dataGridItem = value;
                RaisePropertyChanged("DataGridItem");
            }
        }

        /// <summary>
        /// Backed by isCurrCardEditing, declared false next to IsCurrCardGrouping and
        /// IsCurrCardSharing; those two are public fields and raise no notification.
        /// </summary>
        public bool IsCurrCardEditing
        {
            get { return isCurrCardEditing; }
            set
            {
                isCurrCardEditing = value;
                RaisePropertyChanged("IsCurrCardEditing");
            }
        }

        /// <summary>
        /// Backed by isShowNewCardPopup, which starts false, so the popup starts closed.
        /// </summary>
        public bool IsShowNewCardPopup
        {
            get { return isShowNewCardPopup; }
            set
            {
                isShowNewCardPopup = value;
                RaisePropertyChanged("IsShowNewCardPopup");
            }
        }

        // 選單開啟狀態
        public bool MainSettingIsOpen
        {
            get { return mainSettingIsOpen; }
            set
            {
                mainSettingIsOpen = value;
                RaisePropertyChanged("MainSettingIsOpen");
            }
        }

        /// <summary>
        /// This flag and MainSettingIsOpen are independent; setting one does not change the other.
        /// </summary>
        public bool UserSettingIsOpen
        {
            get { return userSettingIsOpen; }
            set
            {
                userSettingIsOpen = value;
                RaisePropertyChanged("UserSettingIsOpen");
            }
        }

        public bool MessageIsOpen
        {
            get { return messageIsOpen; }
            set
            {
                messageIsOpen = value;
                RaisePropertyChanged("MessageIsOpen");
            }
        }

        public bool IfAttachExist
        {
            get { return ifAttachExist; }
            set
            {
                ifAttachExist = value;
                RaisePropertyChanged("IfAttachExist");
            }
        }

        /// <summary>
        /// Separate from IsAllChecked; setting either one leaves the other as it was.
        /// </summary>
        public bool IsAllCheckVisibility
        {
            get { return isAllCheckVisibility; }
            set
            {
                isAllCheckVisibility = value;
                RaisePropertyChanged("IsAllCheckVisibility");
            }
        }
        /// <summary>
        /// Despite the Id name, it holds a whole GroupInfoModel, the same type as the items of
        /// PersonalCardModels, and it is a public field without notification.
        /// </summary>
        public GroupInfoModel PersonalFolderId;
        /// <summary>
        /// IsRenameFolder starts false; IsSynchronizing has no initializer and so also starts
        /// false. Both are plain fields that bindings cannot observe.
        /// </summary>
        public bool IsRenameFolder = false;
        public bool IsSynchronizing;
        private bool isShowMore;

        public bool IsShowMore
        {
            get { return isShowMore; }
            set
            {
                isShowMore = value;
                RaisePropertyChanged("IsShowMore");
            }
        }
        /// <summary>
        /// Null until assigned, like LeftTreeViewBackground below; both setters accept any Brush,
        /// including null.
        /// </summary>
        private Brush initLeftTreeBackground;

        public Brush InitLeftTreeBackground
        {
            get { return initLeftTreeBackground; }
            set
            {
                initLeftTreeBackground = value;
                RaisePropertyChanged("InitLeftTreeBackground");
            }
        }
        private Brush leftTreeViewBackground;

        public Brush LeftTreeViewBackground
        {
            get { return leftTreeViewBackground; }
            set
            {
                leftTreeViewBackground = value;
                RaisePropertyChanged("LeftTreeViewBackground");
            }
        }
        /// <summary>
        /// IsCheckedLastViewed and the four IsChecked folder properties after it are independent
        /// bools; setting one true does not clear the others.
        /// </summary>
        private bool isCheckedLastViewed;

        public bool IsCheckedLastViewed
        {
            get { return isCheckedLastViewed; }
            set
            {
                isCheckedLastViewed = value;
                RaisePropertyChanged("IsCheckedLastViewed");
            }
        }
        private bool isCheckedGroupCardFolder;

        public bool IsCheckedGroupCardFolder
        {
            get { return isCheckedGroupCardFolder; }
            set
            {
                isCheckedGroupCardFolder = value;
                RaisePropertyChanged("IsCheckedGroupCardFolder");
            }
        }
        private bool isCheckedPersonalCardFolder;

        public bool IsCheckedPersonalCardFolder
        {
            get { return isCheckedPersonalCardFolder; }
            set
            {
                isCheckedPersonalCardFolder = value;
                RaisePropertyChanged("IsCheckedPersonalCardFolder");
            }
        }
        private bool isCheckedMyShared;

        public bool IsCheckedMyShared
        {
            get { return isCheckedMyShared; }
            set
            {
                isCheckedMyShared = value;
                RaisePropertyChanged("IsCheckedMyShared");
            }
        }
        private bool isCheckedOtherShared;

        public bool IsCheckedOtherShared
        {
            get { return isCheckedOtherShared; }
            set
            {
                isCheckedOtherShared = value;
                RaisePropertyChanged("IsCheckedOtherShared");
            }
        }
        private bool isCheckedRecycleBin;

        public bool IsCheckedRecycleBin
        {
            get { return isCheckedRecycleBin; }
            set
            {
                isCheckedRecycleBin = value;
                RaisePropertyChanged("IsCheckedRecycleBin");
            }
        }
        private string cardToShareHeader;

        public string CardToShareHeader
        {
            get { return cardToShareHeader; }
            set
            {
                cardToShareHeader = value;
                RaisePropertyChanged("CardToShareHeader");
            }
        }

        /// <summary>
        /// Starts at 0 and is private with no property, so the view never sees its value.
        /// </summary>
        private int CardImportNum;

        /// <summary>
        /// An int, not a bool, starting at 0.
        /// </summary>
        private int IsNeedTcProc = 0;
        // Tree View Height
        private double treeScrollViewerHeight;

        /// <summary>
        /// The height is not clamped; a negative or NaN value is stored and announced as given.
        /// </summary>
        public double TreeScrollViewerHeight
        {
            get { return treeScrollViewerHeight; }
            set
            {
                treeScrollViewerHeight = value;
                RaisePropertyChanged("TreeScrollViewerHeight");
            }
        }

        /// <summary>
        /// No access modifier, so this field is private like the others, and it starts Visible by
        /// explicit initializer.
        /// </summary>
        Visibility redInformationNumVisibility = Visibility.Visible;

        public Visibility RedInformationNumVisibility
        {
            get
            {
                return redInformationNumVisibility;
            }

            set
            {
                redInformationNumVisibility = value;

                RaisePropertyChanged("RedInformationNumVisibility");
            }
        }

        /// <summary>
        /// The check-box column starts Collapsed and takes no width until something sets it.
        /// </summary>
        private Visibility isCheckColumnVisibility = Visibility.Collapsed;

        public Visibility IsCheckColumnVisibility
        {
            get { return isCheckColumnVisibility; }
            set
            {
                isCheckColumnVisibility = value;
                RaisePropertyChanged("IsCheckColumnVisibility");
            }
        }

        /// <summary>
        /// Explicitly Visible, the same value the uninitialized column fields get by default.
        /// </summary>
        private Visibility cardJobColumnVisibility = Visibility.Visible;

        public Visibility CardJobColumnVisibility
        {
            get { return cardJobColumnVisibility; }
            set
            {
                cardJobColumnVisibility = value;
                RaisePropertyChanged("CardJobColumnVisibility");
            }
        }

        /// <summary>
        /// Visibility.Visible is the enum's zero value. This field and the other column fields with
        /// no initializer therefore start Visible, just like the ones set explicitly.
        /// </summary>
        private Visibility cardPhoneNumColumnVisibility;

        public Visibility CardPhoneNumColumnVisibility
        {
            get { return cardPhoneNumColumnVisibility; }
            set
            {
                cardPhoneNumColumnVisibility = value;
                RaisePropertyChanged("CardPhoneNumColumnVisibility");
            }
        }

        private Visibility cardEMailColumnVisibility;

        public Visibility CardEMailColumnVisibility
        {
            get { return cardEMailColumnVisibility; }
            set
            {
                cardEMailColumnVisibility = value;
                RaisePropertyChanged("CardEMailColumnVisibility");
            }
        }

        private Visibility cardGroupNameColumnVisibility = Visibility.Visible;

        public Visibility CardGroupNameColumnVisibility
        {
            get { return cardGroupNameColumnVisibility; }
            set
            {
                cardGroupNameColumnVisibility = value;
                RaisePropertyChanged("CardGroupNameColumnVisibility");
            }
        }

        private Visibility cardAddressColumnVisibility;

        public Visibility CardAddressColumnVisibility
        {
            get { return cardAddressColumnVisibility; }
            set
            {
                cardAddressColumnVisibility = value;
                RaisePropertyChanged("CardAddressColumnVisibility");
            }
        }
        private Visibility cardNoteColumnVisibility;

        public Visibility CardNoteColumnVisibility
        {
            get { return cardNoteColumnVisibility; }
            set
            {
                cardNoteColumnVisibility = value;
                RaisePropertyChanged("CardNoteColumnVisibility");
            }
        }
        private Visibility cardFormColumnVisibility;

        public Visibility CardFormColumnVisibility
        {
            get { return cardFormColumnVisibility; }
            set
            {
                cardFormColumnVisibility = value;
                RaisePropertyChanged("CardFormColumnVisibility");
            }
        }
        private Visibility cardToColumnVisibility;

        public Visibility CardToColumnVisibility
        {
            get { return cardToColumnVisibility; }
            set
            {
                cardToColumnVisibility = value;
                RaisePropertyChanged("CardToColumnVisibility");
            }
        }
        /// <summary>
        /// Also explicitly Visible, so every data-grid column except the check-box column starts
        /// shown.
        /// </summary>
        private Visibility cardMoreColumnVisibility = Visibility.Visible;

        public Visibility CardMoreColumnVisibility
        {
            get { return cardMoreColumnVisibility; }
            set
            {
                cardMoreColumnVisibility = value;
                RaisePropertyChanged("CardMoreColumnVisibility");
            }
        }

        /// <summary>
        /// A plain bool, unlike IsCheckedLeft2 and IsCheckedLeft5; false at start.
        /// </summary>
        private bool isCheckedLeft134;

        public bool IsCheckedLeft134
        {
            get { return isCheckedLeft134; }
            set
            {
                isCheckedLeft134 = value;
                RaisePropertyChanged("IsCheckedLeft134");
            }
        }
        /// <summary>
        /// Same as IsCheckedLeft134: a bool that starts false.
        /// </summary>
        private bool isCheckedLeft6;

        public bool IsCheckedLeft6
        {
            get { return isCheckedLeft6; }
            set
            {
                isCheckedLeft6 = value;
                RaisePropertyChanged("IsCheckedLeft6");
            }
        }
        /// <summary>
        /// Despite the IsChecked name, this holds a Visibility, so bind it to a Visibility target,
        /// not a bool.
        /// </summary>
        private Visibility isCheckedLeft2;

        public Visibility IsCheckedLeft2
        {
            get { return isCheckedLeft2; }
            set
            {
                isCheckedLeft2 = value;
                RaisePropertyChanged("IsCheckedLeft2");
            }
        }
        /// <summary>
        /// Like IsCheckedLeft2, this is a Visibility, not a bool.
        /// </summary>
        private Visibility isCheckedLeft5;

        public Visibility IsCheckedLeft5
        {
            get { return isCheckedLeft5; }
            set
            {
                isCheckedLeft5 = value;
                RaisePropertyChanged("IsCheckedLeft5");
            }
        }

        /// <summary>
        /// The getter returns groupCardModels, which starts as an empty collection declared with
        /// the other backing fields, so it is never null unless a caller assigns null.
        /// </summary>
        public ObservableCollection<OrganizationInfoModel> GroupCardModels
        {
            get { return groupCardModels; }
            // Replacing the instance raises PropertyChanged so bound lists switch to the new
            // collection; code that kept the old reference keeps seeing the old items.
            set
            {
                groupCardModels = value;
                RaisePropertyChanged("GroupCardModels");
            }
        }

        /// <summary>
        /// Same pattern as GroupCardModels: it starts empty, and adding or removing items raises
        /// CollectionChanged from the ObservableCollection itself, without going through this
        /// setter.
        /// </summary>
        public ObservableCollection<GroupInfoModel> PersonalCardModels
        {
            get { return personalCardModels; }
            set
            {
                personalCardModels = value;
                RaisePropertyChanged("PersonalCardModels");
            }
        }

        /// <summary>
        /// Starts as an empty ObservableCollection; replacing it here leaves OldDGItem unchanged as
        /// well.
        /// </summary>
        public ObservableCollection<CardDataGridModel> DgCardSource
        {
            get
            {
                return dgCardSource;
            }
            set
            {
                dgCardSource = value;
                RaisePropertyChanged("DgCardSource");
            }
        }

        /// <summary>
        /// Typed as object, so bindings resolve members on whatever runtime type is stored; null
        /// until set.
        /// </summary>
        private object personalCardInfo;
        public object PersonalCardInfo
        {
            get
            {
                return personalCardInfo;
            }
            set
            {
                personalCardInfo = value;
                RaisePropertyChanged("PersonalCardInfo");
            }
        }

        #region "Variables For Card Detail"
        /// <summary>
        /// No initializer, so it starts false until something assigns it.
        /// </summary>
        private bool controlBtnIsEnabled;
        public bool ControlBtnIsEnabled
        {
            get
            {
                return controlBtnIsEnabled;
            }
            set
            {
                controlBtnIsEnabled = value;
                RaisePropertyChanged("ControlBtnIsEnabled");
            }
        }
        private string cardThumbHeaderText;
        public string CardThumbHeaderText
        {
            get
            {
                return cardThumbHeaderText;
            }
            set
            {
                cardThumbHeaderText = value;
                RaisePropertyChanged("CardThumbHeaderText");
            }
        }
        /// <summary>
        /// No initializer, so it starts Visible, the enum's zero value.
        /// </summary>
        private Visibility cardThumbHeaderVisibility;
        public Visibility CardThumbHeaderVisibility
        {
            get
            {
                return cardThumbHeaderVisibility;
            }
            set
            {
                cardThumbHeaderVisibility = value;
                RaisePropertyChanged("CardThumbHeaderVisibility");
            }
        }
        /// <summary>
        /// PersonalCardFrontImg and PersonalCardBackImg are independent strings, each null until
        /// set.
        /// </summary>
        private string personalCardFrontImg;
        public string PersonalCardFrontImg
        {
            get
            {
                return personalCardFrontImg;
            }
            set
            {
                personalCardFrontImg = value;
                RaisePropertyChanged("PersonalCardFrontImg");
            }
        }
        private string personalCardBackImg;
        public string PersonalCardBackImg
        {
            get
            {
                return personalCardBackImg;
            }
            set
            {
                personalCardBackImg = value;
                RaisePropertyChanged("PersonalCardBackImg");
            }
        }

		/// <summary>
		/// Starts false. The setter only stores and notifies; it does not change the check state of
		/// any row in DgCardSource.
		/// </summary>
		private bool isAllChecked;
        public bool IsAllChecked
        {
            get
            {
                return isAllChecked;
            }
            set
            {
                isAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
            }
        }
        #endregion "Variables For Card Detail"

        #region "Variables For UserInformation"
        /*
         * @fn MessageListNum
         * @brief 未讀訊息
         * @param  None
         * @retval None
         */
        private string messageListNum;

        /// <summary>
        /// Held as a string, so the count arrives already formatted; null until assigned.
        /// </summary>
        public string MessageListNum
        {
            get
            {
                return messageListNum;
            }
            set
            {
                messageListNum = value;
                RaisePropertyChanged("MessageListNum");
            }
        }

        private string stringAvatar;

        public string StringAvatar
        {
            get
            {
                return stringAvatar;
            }
            set
            {
                stringAvatar = value;
                RaisePropertyChanged("StringAvatar");
            }
        }

        private string stringName;

        public string StringName
        {
            get
            {
                return stringName;
            }
            set
            {
                stringName = value;
                RaisePropertyChanged("StringName");
            }
        }

        /// <summary>
        /// HasAvatar is not derived from StringAvatar; setting a new avatar string leaves this flag
        /// as it was.
        /// </summary>
        private bool hasAvatar;

        public bool HasAvatar
        {
            get
            {
                return hasAvatar;
            }
            set
            {
                hasAvatar = value;
                RaisePropertyChanged("HasAvatar");
            }
        }
        #endregion "Variables For UserInformation"

        #region "Variables For CardImageArea"
        /// <summary>
        /// Starts at 0.0, like the two size fields below; none of their setters clamps the value.
        /// </summary>
        private double cardDetailHeight;
        public double CardDetailHeight
        {
            get { return cardDetailHeight; }
            set
            {
                cardDetailHeight = value;
                RaisePropertyChanged("CardDetailHeight");
            }
        }
        private double cardImageWidth;

        public double CardImageWidth
        {
            get { return cardImageWidth; }
            set
            {
                cardImageWidth = value;
                RaisePropertyChanged("CardImageWidth");
            }
        }
        private double cardDetailHeightAdd;

        public double CardDetailHeightAdd
        {
            get { return cardDetailHeightAdd; }
            set
            {
                cardDetailHeightAdd = value;
                RaisePropertyChanged("CardDetailHeightAdd");
            }
        }
        #endregion "Variables For CardImageArea"

        /// <summary>
        /// Nothing is set up here. Every field keeps its declared initializer or its type default.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// Runs before the view can use any command. A property not assigned here stays null, so a
        /// bound control has no command to run.
        /// </summary>
        protected override void InitializedCommand()
        {
            // Each handler is an instance method passed as a method group, so every command keeps
            // a reference to this view model. The order of these assignments does not matter,
            // because no line reads another command.
            this.ShootCardCommand = new DelegateCommand<object>(this.ShootCardAction);
            this.ScanCardCommand = new DelegateCommand<object>(this.ScanCardAction);
            this.WinLoadedCommand = new DelegateCommand<object>(this.WinLoadedAction);
            this.WinClosingCommand = new DelegateCommand<object>(this.WinClosingAction);
            this.NewCardCommand = new DelegateCommand<object>(this.NewCardAction);
            this.AddCardCommand = new DelegateCommand<object>(this.AddCardAction);
            this.ImportCardCommand = new DelegateCommand<object>(this.ImportCardAction);
            this.VideoCommand = new DelegateCommand<object>(this.VideoAction);
            this.ChatViewCommand = new DelegateCommand<object>(this.ChatViewAction);
            // LangSetCommand runs WebpageAction. Clicking it performs whatever WebpageAction does.
            this.LangSetCommand = new DelegateCommand<object>(this.WebpageAction);
            this.UserSetCommand = new DelegateCommand<object>(this.UserSetAction);
            this.GroupingCommand = new DelegateCommand<object>(this.GroupingAction);
            this.ExportCommand = new DelegateCommand<object>(this.ExportAction);
            this.PrintCommand = new DelegateCommand<object>(this.PrintAction);
            this.DeleteCommand = new DelegateCommand<object>(this.DeleteAction);
            this.SendPicCommand = new DelegateCommand<object>(this.SendPicAction);
            this.SharedCardCommand = new DelegateCommand<object>(this.SharedCardAction);
            this.GroupSynCommand = new DelegateCommand<object>(this.GroupSynAction);
            this.ShowCardThumbCommand = new DelegateCommand<object>(this.ShowCardThumbAction);
            this.ShowAttachmentCommand = new DelegateCommand<object>(this.ShowAttachmentAction);
            this.ShowQuickEditCommand = new DelegateCommand<object>(this.ShowQuickEditAction);
            this.WatchCardCommand = new DelegateCommand<object>(this.WatchCardAction);
            this.EditCardCommand = new DelegateCommand<object>(this.EditCardAction);
            this.CardToGroupCommand = new DelegateCommand<object>(this.CardToGroupAction);
            this.CardToShareCommand = new DelegateCommand<object>(this.CardToShareAction);
            this.RestoreCommand = new DelegateCommand<object>(this.RestoreAction);
            this.SaveToCommand = new DelegateCommand<object>(this.SaveToAction);
            this.SendCardCommand = new DelegateCommand<object>(this.SendCardAction);
            this.DelCardCommand = new DelegateCommand<object>(this.DelCardAction);
            this.DelRecordCommand = new DelegateCommand<object>(this.DelRecordAction);
            // Takes an EventCommandParameter because the handler receives the raw event data, not
            // a plain object.
            this.WinSizeChangedCommand = new DelegateCommand<EventCommandParameter>(this.WinSizeChangedAction);
            this.NewCardFolderCommand = new DelegateCommand<object>(this.NewCardFolderAction);
            this.DelCardFolderCommand = new DelegateCommand<object>(this.DelCardFolderAction);
            this.ChgCardFolderCommand = new DelegateCommand<object>(this.ChgCardFolderAction);
            this.RefreshNetworkCommand = new DelegateCommand<object>(this.RefreshNetworkAction);
            this.WinSettingCommand = new DelegateCommand<object>(this.WinSettingAction);
            this.DataGridIsCheckCommand = new DelegateCommand<object>(this.DataGridIsCheckAction);
            this.DataGridScrollTurnPageCommand = new DelegateCommand<object>(this.DataGridScrollTurnPageAction);
            // Like the other EventCommandParameter commands, the parameter type here must match
            // the generic argument of the property declared above.
            this.SearchTextChangedCommand = new DelegateCommand<EventCommandParameter>(this.SearchTextChangedAction);
            // Shares the EventCommandParameter type with SearchTextChangedCommand above and the
            // selection command on the next line.
            this.PersonalFolderCapturedChangedCommand = new DelegateCommand<EventCommandParameter>(this.PersonalFolderCapturedChangedAction);
            this.DataGridSelectionChangedCommand = new DelegateCommand<EventCommandParameter>(this.DataGridSelectionChangedAction);
            this.DataGridAllCheckCommand = new DelegateCommand<object>(this.DataGridAllCheckAction);
            this.DataGridDoubleClickCommand = new DelegateCommand<object>(this.DataGridDoubleClickAction);
            this.WindowMinCommand = new DelegateCommand<object>(this.WindowMinAction);
            this.WindowMaxCommand = new DelegateCommand<object>(this.WindowMaxAction);
            this.WindowCloseCommand = new DelegateCommand<object>(this.WindowCloseAction);
            this.LookAttachCommand = new DelegateCommand<object>(this.LookAttachAction);
            this.CheckControlCommand = new DelegateCommand<object>(this.CheckControlAction);
            // Bound to CopyCardInfo, which does not follow the "Action" suffix used by the other
            // handlers.
            this.CopyCardInfoCommand = new DelegateCommand<object>(this.CopyCardInfo);
            this.CardFrontLeftButtonDownCommand = new DelegateCommand<object>(this.CardFrontLeftButtonDownAction);
            this.CardBackLeftButtonDownCommand = new DelegateCommand<object>(this.CardBackLeftButtonDownAction);
            this.AdvertisingMouseDownCommand = new DelegateCommand<object>(this.AdvertisingMouseDownAction);
            this.MainViewPopUpClosedCommand = new DelegateCommand<object>(this.MainViewPopUpClosedAction);
        }

        /// <summary>
        /// No language handlers are registered here.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
        }
    }
}
