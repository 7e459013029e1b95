using System.IO;
using System.Linq;
using HttpService;
using HttpService.model;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Service;
using MToolKit.Helper;
using Newtonsoft.Json;
using Xunit;

namespace IxlaRix.Tests
{
    /// <summary>The main program's jobs through its own ServiceHelper and helpers (its windows need WPF).</summary>
    public class AppTests
    {
        private static ServiceHelper Services
        {
            // StandIn.Url is read and thrown away before ServiceHelper.Instance() is called, so
            // any setup its getter does happens first.
            get { _ = StandIn.Url; return ServiceHelper.Instance(); }
        }

        [Fact]
        public void LoginAsTheLoginWindowDoes()
        {
            string phone = Accounts.Member(1);
            var login = Services.Login.Login<LoginSucModel>(phone, "secret1");
            Assert.Equal(Properties.Resources.True, login.Result);
            var company = Services.Group.GetAccountInfo<AccountInfoModel[]>(phone).Data;
            // Single() also checks that the admin belongs to exactly one company.
            Assert.Equal("Acme Ltd", company.Single().companyName);
            // These resource strings are what the client compares Msg against, and they must match
            // the texts AccountTests checks.
            Assert.Equal(Properties.Resources.LoginPwdFail, Services.Login.Login<LoginSucModel>(phone, "nope").Msg);
            Assert.Equal(Properties.Resources.LoginAccNotExist, Services.Login.EmailLogin<LoginSucModel>(Accounts.NewEmail(), "x").Msg);
        }

        [Fact]
        public void RememberedPasswordIsReadBack()
        {
            string phone = Accounts.NewPhone();
            HistoryLoginPoolModel.GetInstance().AddHistoryLoginModel("Nick", "p@ss word", phone);
            HistoryLoginPoolModel.SaveHistoryLoginList();

            var saved = HistoryLoginPoolModel.GetInstance().LoadHistoryLoginList().Single(p => p.Mobile == phone);
            // The saved password is not stored as plain text, but Md5Decrypt turns it back into
            // the original, including the '@' and the space.
            Assert.NotEqual("p@ss word", saved.Password);
            Assert.Equal("p@ss word", Md5Helper.Md5Decrypt(saved.Password));

            // Another server's logins outlast a load and save under this one.
            string server = SoftwareInfoModel.Instance.GetSysConfigUrl;
            try
            {
                // The entry below is saved while the configured server URL is a different one.
                SoftwareInfoModel.Instance.GetSysConfigUrl = "http://other.example";
                HistoryLoginPoolModel.GetInstance().AddHistoryLoginModel("Other", "pw", phone);
                HistoryLoginPoolModel.SaveHistoryLoginList();
                SoftwareInfoModel.Instance.GetSysConfigUrl = server;
                // Loading under the real URL must hide the other server's entry.
                Assert.DoesNotContain(HistoryLoginPoolModel.GetInstance().LoadHistoryLoginList(), p => p.Number == "Other");
                // Saving after that load must still keep the hidden entry, which the check under
                // the other URL then confirms.
                HistoryLoginPoolModel.SaveHistoryLoginList();
                SoftwareInfoModel.Instance.GetSysConfigUrl = "http://other.example";
                Assert.Contains(HistoryLoginPoolModel.GetInstance().LoadHistoryLoginList(), p => p.Number == "Other");
            }
            finally { SoftwareInfoModel.Instance.GetSysConfigUrl = server; }
        }

        [Fact]
        public void SettingsFileRoundTrip()
        {
            string path = Path.Combine(StandIn.TempFolder(), "Config", "SoftwareInfo.dat");
            XmlHelper.Write<SoftwareInfoModel>(new SoftwareInfoModel { Language = "en-us", KeepPassword = true, CardProcAPI = Properties.Resources.TencentAPI }, path);

            var read = XmlHelper.Read<SoftwareInfoModel>(path, (IOProgressHandler)null);
            Assert.Equal("en-us", read.Language);
            Assert.True(read.KeepPassword);
            Assert.Equal(Properties.Resources.TencentAPI, read.CardProcAPI);
            // A file that does not exist reads as null; no exception is thrown.
            Assert.Null(XmlHelper.Read<SoftwareInfoModel>(path + ".missing", (IOProgressHandler)null));
        }

        [Fact]
        public void BindThenChangePhoneAsSecurityVerificationDoes()
        {
            string email = Accounts.NewEmail();
            Services.Login.EmailGetCode<object>(email, VerifyCodeType.Regist);
            string token = Services.Login.EmailComparedVerifyCode<CheckVerifyCodeModel>(email, VerifyCodeType.Regist, StandIn.Server.Outbox.LastCode(email)).Data.token;
            Services.Login.EmailRegister<object>(email, "mailpw", token, "Mail");

            string phone = Accounts.NewPhone();
            // A phone is bound with type "4" and account kind 1, where AccountTests bound an email
            // with "11" and kind 2.
            Assert.Equal("True", Services.Login.BindAccount<object>(phone, Accounts.Code(phone, "4"), 1, email).Result);
            // A made-up code for a number that was sent no code is refused.
            Assert.Equal("False", Services.Login.BindAccount<object>(Accounts.NewPhone(), "123456", 1, email).Result);
            // The bound phone is now the account the program names the user by (PathHelper.GetPhoneOrEmail).
            string newPhone = Accounts.NewPhone();
            // From here on the account is named by the bound phone, not by its email.
            Assert.Equal("True", Services.Login.UpdateAccount<object>(newPhone, Accounts.Code(newPhone, "4"), 1, phone).Result);
            Assert.Equal("True", Services.Login.Login<LoginSucModel>(newPhone, "mailpw").Result);
            // After the change, the old phone no longer names any account.
            Assert.Equal(Properties.Resources.LoginAccNotExist, Services.Login.Login<LoginSucModel>(phone, "mailpw").Msg);
        }

        [Fact]
        public void NewTopLevelFolderAndCompanyCardsAsTheMainWindowAsks()
        {
            string admin = Accounts.Member(1), sales = Accounts.Member(3);
            // PersonalFolderControlViewModel names the top level "3".
            Assert.Equal("True", Services.Group.AddGroup<object>(admin, "3", "Top").Result);
            // GetGroupInfo returns a single root folder, and the new folder sits among its
            // children.
            Assert.Contains(Services.Group.GetGroupInfo<System.Collections.Generic.List<GroupInfoModel>>(admin).Data.Single().Children, f => f.FolderName == "Top");

            string cardId = CardTests.AddCard(admin, "Heidi").CardId;
            var tree = Services.Organization.GetOrganization<OrganizationInfoModel>(admin, "2", "ACME").Data;
            // The card is synced to the one group under the organisation tree.
            Services.BusinessCard.SyncToGroup<object>(admin, new[] { cardId }, new[] { tree.Children.Single().GroupId }, null);
            // The contacts list asks with the user's group: the admin's is the whole company.
            foreach (var user in new[] { admin, sales })
            {
                var company = Services.Group.GetAccountInfo<AccountInfoModel[]>(user).Data.Single();
                int group = System.Convert.ToInt32(Services.BusinessCard.FindUserCompanyGroup<object>(company.companyCode, user, company.companyAdmin).Data);
                var list = Services.BusinessCard.GetBusinessCardList<CommonCardModel>(user, group, BusinessCardTypeEnum.Group, 1, 30, 0).Data;
                Assert.Contains(list.Datas, d => d.CardId == cardId);
            }
        }

        [Fact]
        public void CompressedCopyLeavesTheSourceFolderAlone()
        {
            UserInfoDPLService.UserAccount.Mobile = "13600000000";
            string picture = StandIn.CardImage("abc");
            string folder = Path.GetDirectoryName(picture);
            var before = Directory.GetFiles(folder);

            // The compressed copy must be written to another folder, leaving the source folder's
            // list of files exactly as it was.
            string copy = ImageHelper.CompressImg(picture);
            Assert.True(File.Exists(copy));
            Assert.NotEqual(folder, Path.GetDirectoryName(copy));
            Assert.Equal(before, Directory.GetFiles(folder));
        }
    

        [Fact]
        public void ShotCardIsRecognisedAndAddedWithItsPicture()
        {
            // A fresh registered phone is set as the shared current user, and
            // PathHelper.GetPhoneOrEmail reads it back.
            UserInfoDPLService.UserAccount.Mobile = Accounts.Register();
            string phone = PathHelper.GetPhoneOrEmail();
            string shot = StandIn.CardImage("Li Lei", "Mobile: 13912345678", "li.lei@example.com");
            var done = new System.Threading.ManualResetEventSlim();
            string reply = null;
            // The event is shared, so the handler reacts only to this picture reaching status
            // "end".
            System.EventHandler handler = (s, e) =>
            {
                var args = (ImageProcService.BusinessCardProcArgs)e;
                if (args.CurrentImagePath == shot && args.Status == "end") { reply = args.ProcResult; done.Set(); }
            };
            // The scan window hands the shot to MainViewModel.BusinessCardOcr, which queues it with the chosen engine.
            Services.BusinessCardProc.BaiduRecognitionScheduleChanged += handler;
            Services.BusinessCardProc.AddImage(shot);
            // Recognition is given up to 60 seconds before the test fails.
            Assert.True(done.Wait(60000));
            Services.BusinessCardProc.BaiduRecognitionScheduleChanged -= handler;

            // As MainViewModel.AddCardInfoAndFile adds the recognised card into the default folder, then its front picture.
            var words = JsonConvert.DeserializeObject<RecognitionCardModel>(reply).words_result;
            var card = new AddBusinessCardInfoModel
            {
                mobileNumber = phone, folderID = Properties.Resources.PersonalDefaultId,
                attributeList = new[]
                {
                    new Attributelist { attributeNameEn = "name", detailInfoArray = words.NAME },
                    new Attributelist { attributeNameEn = "contact", detailInfoArray = words.MOBILE },
                    new Attributelist { attributeNameEn = "email", detailInfoArray = words.EMAIL }
                }
            };
            var added = Services.BusinessCard.AddBusinessCardToServer<AddCardInfoResultModel>(phone, card).Data;
            // The compressed copy is attached as the front picture, type "1", of the card just
            // added.
            var file = new AddCardFileModel { File = ImageHelper.CompressImg(shot), Param = new Params { MobileNumber = phone, CardId = added.CardId, Type = "1" } };
            Assert.Equal("True", Services.BusinessCard.AddCardFile<AddCardFileResultModel>(file).Result);

            var detail = Services.BusinessCard.QueryCardDetailInfo<CardDetailModel>(phone, added.CardId).Data;
            Assert.Equal(new[] { "Li Lei" }, detail.attributeList[0].detailInfoArray);
            Assert.Equal(new[] { "13912345678" }, detail.attributeList[1].detailInfoArray);
            // The email was sent third but comes back at index 5, so the detail's attributes are
            // laid out by the server and not in the order they were added.
            Assert.Equal(new[] { "li.lei@example.com" }, detail.attributeList[5].detailInfoArray);
            Assert.NotNull(detail.frontPic);
        }
    }
}
