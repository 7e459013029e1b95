/*
 * Checks the server's organisation, message, advertising, version and WeChat sign-in endpoints
 * through the Accounts helpers, plus direct HTTP calls where the flow needs them.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using HttpService;
using HttpService.model;
using IxlaRix.Model;
using MToolKit.Helper;
using Xunit;

namespace IxlaRix.Tests
{
    public class ServerTests
    {
        [Fact]
        public void OrganisationTreeAndStaffSearch()
        {
            string admin = Accounts.Member(1), sales = Accounts.Member(2);
            var company = Accounts.Group.GetAccountInfo<AccountInfoModel[]>(admin).Data.Single();
            Assert.Equal("ACME", company.companyCode);
            Assert.True(company.companyAdmin);
            Assert.False(Accounts.Group.GetAccountInfo<AccountInfoModel[]>(sales).Data.Single().companyAdmin);

            // The company tree must have one child, Sales, holding two member books.
            var tree = Accounts.Organization.GetOrganization<OrganizationInfoModel>(admin, "2", "ACME").Data;
            Assert.Equal("Acme Ltd", tree.GroupName);
            Assert.True(tree.CompanyFlag);
            Assert.Equal(new[] { "Sales" }, tree.Children.Select(c => c.GroupName));
            Assert.Equal(2, tree.Children[0].Books.Length);
            // A number outside the company gets "False".
            Assert.Equal("False", Accounts.Organization.GetOrganization<OrganizationInfoModel>(Accounts.Register(), "2", "ACME").Result);

            // Staff are searched by nickname, which is "Nick" followed by the phone number.
            var found = Accounts.Organization.SearchMemberInfoInOrganization<OrganizeSearchModel>("ACME", admin, "Nick" + sales).Data.Datas.Single();
            Assert.Equal(sales, found.MobileNumber);
            Assert.Equal("Sales", found.GroupName);
        }

        [Fact]
        public void MessagesPageAndMarkRead()
        {
            string from = Accounts.Member(1), to = Accounts.Member(3);
            string toId = Accounts.Organization.GetOrganization<OrganizationInfoModel>(from, "2", "ACME").Data.Children.Single().Books.First(b => b.MobileNumber == to).BookId;
            // Each share sends the recipient one message, giving three in total.
            for (int i = 0; i < 3; i++)
            {
                string cardId = CardTests.AddCard(from, "Card" + i).CardId;
                Assert.Equal("True", Accounts.Cards.ShareCard<object>(from, null, null, new[] { cardId }, new[] { toId }, null, null).Result);
            }

            // Paging example: 3 messages at 2 per page give pageCount 2 and 2 entries on page 1.
            var page = Accounts.Messages.GetMessageList<MessageListModel>(to, 1, 2).Data;
            Assert.Equal(3, page.dataCount);
            Assert.Equal(2, page.pageCount);
            Assert.Equal(2, page.datas.Length);
            Assert.Equal("True", Accounts.Messages.MarkMessageRead<object>(to, page.datas[0].messageId).Result);
            // Marking one message read drops dataCount from 3 to 2.
            Assert.Equal(2, Accounts.Messages.GetMessageList<MessageListModel>(to, 1, 2).Data.dataCount);

            Assert.Equal("False", Accounts.Messages.MarkMessageRead<object>(to, "987654321").Result);
            // An unknown id is refused, and so is the sender marking the recipient's message.
            Assert.Equal("False", Accounts.Messages.MarkMessageRead<object>(from, page.datas[1].messageId).Result);
        }

        [Fact]
        public void AdvertisingFromTheFolder()
        {
            // AdFolder starts empty, and no other test here writes into it.
            Assert.Equal("", Accounts.Cards.QueryAdvertising<AdvertisingResultModel>().Data.PicUrl);
            string picture = StandIn.CardImage("Buy cards");
            File.Copy(picture, Path.Combine(StandIn.AdFolder, "banner.png"));
            // The link text sits beside the picture under the same base name.
            File.WriteAllText(Path.Combine(StandIn.AdFolder, "banner.txt"), "http://127.0.0.1/offer");

            var ad = Accounts.Cards.QueryAdvertising<AdvertisingResultModel>().Data;
            Assert.Equal("http://127.0.0.1/offer", ad.LinkUrl);
            Assert.Equal(File.ReadAllBytes(picture), new WebClient().DownloadData(ad.PicUrl));
        }

        [Fact]
        public void NewestClientVersionFromTheSetting()
        {
            // This must match the ClientVersion the StandIn server is given.
            Assert.Equal("2.1.0", Accounts.Login.QueryNewVer<NewVersionModel>().Data.Version);
        }

        [Fact]
        public void WechatSignInUnboundThenBound()
        {
            var qr = Accounts.Login.GetWechatLoginQRCode<WechatQRCodeInfo>().Data;
            // As WeChatLoginViewModel.GetHtmlImage reads the QR page, shows its picture and long-polls the scan state.
            string html = HtmlHelper.DownloadHtml(qr.Url);
            int index = html.IndexOf("uuid=");
            // The substring keeps the prefix, so html containing uuid=abc" yields "uuid=abc",
            // which Poll sends as the query unchanged.
            string uuid = html.Substring(index, html.IndexOf("\"", index) - index);
            Assert.True(new WebClient().DownloadData(StandIn.Url + HtmlHelper.GetHtmlImageUrlList(html).First()).Length > 100);
            string Poll(string query) => new WebClient().DownloadString(StandIn.Url + "/connect/l/qrconnect?" + query + "&_=1");
            // Before any scan, the poll answers with 408.
            Assert.Contains("wx_errcode=408", Poll(uuid));
            // This poll starts before the scan and waits; once ScanWechat succeeds it returns 404.
            var scanned = Task.Run(() => Poll(uuid));
            Assert.True(StandIn.Server.ScanWechat(qr.SessionKey, "open-" + qr.SessionKey, "Wei"));
            Assert.Contains("wx_errcode=404", scanned.Result);
            // The next poll carries the code between its first pair of single quotes.
            string code = Poll(uuid).Split('\'')[1];
            // An unknown uuid answers 403.
            Assert.Contains("wx_errcode=403", Poll("uuid=gone"));

            // User info is refused until the notify call with the right code has succeeded.
            Assert.Equal("False", Accounts.Login.GetWechatUserInfo<WechatUserInfo>(qr.SessionKey).Result);
            Assert.Contains("\"result\":false", new WebClient().DownloadString(StandIn.Url + "/notify/wx/login?code=x&state=" + qr.SessionKey));
            Assert.Contains("\"result\":true", new WebClient().DownloadString(StandIn.Url + "/notify/wx/login?code=" + code + "&state=" + qr.SessionKey));
            var user = Accounts.Login.GetWechatUserInfo<WechatUserInfo>(qr.SessionKey).Data;
            Assert.Equal("Wei", user.NickName);
            // An openid not yet bound to a phone gets "False" with code 60001.
            var unbound = Accounts.Login.WechatLoginCheckUser<WechatBindingModel>(user.Openid, user.Token);
            Assert.Equal("False", unbound.Result);
            Assert.Equal("60001", unbound.Code);

            string phone = Accounts.Register();
            // A wrong verification code is refused before the right one binds the phone.
            Assert.Equal("False", Accounts.Login.WechatBindingMobile<WechatBindingModel>(user.Openid, user.Token, phone, "000000", user.NickName, "").Result);
            var bound = Accounts.Login.WechatBindingMobile<WechatBindingModel>(user.Openid, user.Token, phone, Accounts.Code(phone, "10"), user.NickName, "");
            Assert.Equal("True", bound.Result);

            var check = Accounts.Login.WechatLoginCheckUser<WechatBindingModel>(user.Openid, user.Token);
            Assert.Equal("True", check.Result);
            Assert.Equal(phone, check.Data.MobileNumber);
            Assert.True(check.Data.BindFlag);
        }
    }
}
