/*
 * Gives views one place to reach each view model. GetInstance looks up the locator object stored
 * in the application resources under the key Locator and caches it in a static field. Each
 * property asks IocContainer to resolve its view model by a string key on every read, so whether
 * callers share an instance depends on how the container registered that key.
 */
using HttpService;
using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using System.Windows;
using IxlaRix.Global;

namespace IxlaRix.ViewModel
{
    public class ViewModelLocator
    {
        /// <summary>
        /// Cached after the first GetInstance call, and it stays null until then; nothing here
        /// resets it.
        /// </summary>
        private static ViewModelLocator _viewModelLocator;
        public static bool IsEpubEnabled = false;
        private const string Locator = "Locator";

        /// <summary>
        /// Needs Application.Current with the Locator resource loaded. WPF's FindResource throws
        /// when the key is missing, and the cast fails if the resource is of another type.
        /// </summary>
        public static ViewModelLocator GetInstance()
        {
            if (_viewModelLocator == null)
            {
                _viewModelLocator = (ViewModelLocator)Application.Current.FindResource(Locator);
            }
            return _viewModelLocator;
        }

        public MainViewModel MainVM
        {
            get
            {
                // Each key must equal the name under which the container registered the type; here
                // the key and the type name are the same.
                return IocContainer.Resolve<MainViewModel>("MainViewModel");
            }
        }
        public BusinessCardScanViewModel BusinessCardScanVM
        {
            get
            {
                // Resolved again on every read, so a binding that reads the property twice asks
                // the container twice.
                return IocContainer.Resolve<BusinessCardScanViewModel>("BusinessCardScanViewModel");
            }
        }
        public SelectScannerViewModel SelectScannerVM
        {
            get
            {
                return IocContainer.Resolve<SelectScannerViewModel>("SelectScannerViewModel");
            }
        }
        public AccountLoginViewModel AccountLoginVM
        {
            get
            {
                return IocContainer.Resolve<AccountLoginViewModel>("AccountLoginViewModel");
            }
        }
        public WeChatLoginViewModel WeChatLoginVM
        {
            get
            {
                return IocContainer.Resolve<WeChatLoginViewModel>("WeChatLoginViewModel");
            }
        }
        public ConfirmPwdViewModel ConfirmPwdVM
        {
            get
            {
                return IocContainer.Resolve<ConfirmPwdViewModel>("ConfirmPwdViewModel");
            }
        }
        public ImproveProfileViewModel ImproveProfileVM
        {
            get
            {
                return IocContainer.Resolve<ImproveProfileViewModel>("ImproveProfileViewModel");
            }
        }
        public RegisterViewModel RegisterVM
        {
            get
            {
                return IocContainer.Resolve<RegisterViewModel>("RegisterViewModel");
            }
        }
        public ResetPwdViewModel ResetPwdVM
        {
            get
            {
                return IocContainer.Resolve<ResetPwdViewModel>("ResetPwdViewModel");
            }
        }
        public FileListControlViewModel FileListUCVM
        {
            get
            {
                // Bindings use the property name FileListUCVM while the container key stays the
                // full type name, so renaming one does not rename the other.
                return IocContainer.Resolve<FileListControlViewModel>("FileListControlViewModel");
            }
        }
        public LookCardViewModel LookCardVM
        {
            get
            {
                return IocContainer.Resolve<LookCardViewModel>("LookCardViewModel");
            }
        }
        public EditCardViewModel EditCardVM
        {
            get
            {
                return IocContainer.Resolve<EditCardViewModel>("EditCardViewModel");
            }
        }
        public SendCardViewModel SendCardVM
        {
            get
            {
                return IocContainer.Resolve<SendCardViewModel>("SendCardViewModel");
            }
        }
        public UsersManageViewModel UsersManageVM
        {
            get
            {
                return IocContainer.Resolve<UsersManageViewModel>("UsersManageViewModel");
            }
        }
        public SetCardViewModel SetCardVM
        {
            get
            {
                return IocContainer.Resolve<SetCardViewModel>("SetCardViewModel");
            }
        }
        public ShareCardViewModel ShareCardVM
        {
            get
            {
                return IocContainer.Resolve<ShareCardViewModel>("ShareCardViewModel");
            }
        }
        public GroupingCardViewModel GroupingCardVM
        {
            get
            {
                return IocContainer.Resolve<GroupingCardViewModel>("GroupingCardViewModel");
            }
        }

        public CardMoveViewModel CardMoveVM
        {
            get
            {
                return IocContainer.Resolve<CardMoveViewModel>("CardMoveViewModel");
            }
        }

        public PersonalFolderControlViewModel FolderControlVM
        {
            get
            {
                // The same split applies here: bindings use FolderControlVM while the key is
                // PersonalFolderControlViewModel.
                return IocContainer.Resolve<PersonalFolderControlViewModel>("PersonalFolderControlViewModel");
            }
        }

        public LoginingViewModel LoginingVM
        {
            get
            {
                return IocContainer.Resolve<LoginingViewModel>("LoginingViewModel");
            }
        }

        public MessageListViewModel MessageListVM
        {
            get
            {
                return IocContainer.Resolve<MessageListViewModel>("MessageListViewModel");
            }
        }

        public MNoticeViewModel MNoticeVM
        {
            get
            {
                return IocContainer.Resolve<MNoticeViewModel>("MNoticeViewModel");
            }
        }

        public CardImportViewModel CardImportVM
        {
            get
            {
                return IocContainer.Resolve<CardImportViewModel>("CardImportViewModel");
            }
        }

        public ModifyAccountViewModel ModifyAccountVM
        {
            get
            {
                return IocContainer.Resolve<ModifyAccountViewModel>("ModifyAccountViewModel");
            }
        }

        public SecurityVerificationViewModel SecurityVerificationVM
        {
            get
            {
                return IocContainer.Resolve<SecurityVerificationViewModel>("SecurityVerificationViewModel");
            }
        }

        public ChooseGroupViewModel ChooseGroupVM
        {
            get
            {
                // To add a view model, register its key with the container and add a property here
                // whose key string matches that registration.
                return IocContainer.Resolve<ChooseGroupViewModel>("ChooseGroupViewModel");
            }
        }

        public static void Cleanup()
        {

        }
    }
}
