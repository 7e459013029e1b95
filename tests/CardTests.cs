/*
 * Tests card and folder operations through Accounts.Cards and Accounts.Group, each test working
 * under a phone number from Accounts.Register or Accounts.Member. AddCard creates the card most
 * tests start from and is also called from ServerTests, so it stays public and static. List and
 * File are shorthand for the paged list query and the picture-upload model. Most calls report
 * success as the string "True" or "False" in Result, and the tests compare those strings rather
 * than booleans. Tests that need a second account, such as sharing and group sync, read member ids
 * from the organisation tree before acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using HttpService;
using HttpService.model;
using IxlaRix.Model;
using Xunit;

namespace IxlaRix.Tests
{
    public class CardTests
    {
        /// <summary>
        /// The same folder is passed as the integer 6 to List throughout, so this string and those
        /// literals must change together.
        /// </summary>
        private const string DefaultFolder = "6";

        /// <summary>Adds a card into the folder as MainViewModel's add-card path does; returns its card id and list id.</summary>
        public static AddCardInfoResultModel AddCard(string phone, string name, string folder = DefaultFolder)
        {
            var card = new AddBusinessCardInfoModel
            {
                mobileNumber = phone, folderID = folder, remark = "met at fair",
                attributeList = new[]
                {
                    new Attributelist { attributeNameEn = "name", detailInfoArray = new[] { name } },
                    new Attributelist { attributeNameEn = "company", detailInfoArray = new[] { "Acme Ltd" } },
                    new Attributelist { attributeNameEn = "email", detailInfoArray = new[] { name.ToLower() + "@example.com" } }
                }
            };
            // Asserting inside the helper makes a failed add fail the calling test at this point.
            // The returned CardId is used for detail and file calls, and ListId for delete and
            // recover.
            var added = Accounts.Cards.AddBusinessCardToServer<AddCardInfoResultModel>(phone, card);
            Assert.Equal("True", added.Result);
            return added.Data;
        }

        private static CommonCardModel List(string phone, BusinessCardTypeEnum type, int folderId, int page = 1, int size = 30)
        {
            // The second argument is always 0 here, and folderId goes last; paging defaults to
            // page 1 with 30 per page.
            return Accounts.Cards.GetBusinessCardList<CommonCardModel>(phone, 0, type, page, size, folderId).Data;
        }

        private static AddCardFileModel File(string phone, string cardId, string path, string type)
        {
            // Type "1" is the front picture and "2" the back, as the assertions on frontPic and
            // backPic below show.
            return new AddCardFileModel { File = path, Param = new Params { MobileNumber = phone, CardId = cardId, Type = type } };
        }

        [Fact]
        public void PersonalFoldersAddRenameDelete()
        {
            // Single() throws unless the new account has exactly one top-level folder, and that
            // folder must be the default one.
            string phone = Accounts.Register();
            var root = Accounts.Group.GetGroupInfo<List<GroupInfoModel>>(phone).Data.Single();
            Assert.True(root.IsDefaultFolder);
            Assert.Equal(Properties.Resources.PersonalDefaultId, root.FolderId);

            Assert.Equal("True", Accounts.Group.AddGroup<object>(phone, DefaultFolder, "Clients").Result);
            var clients = Accounts.Group.GetGroupInfo<List<GroupInfoModel>>(phone).Data.Single().Children.Single();
            Assert.Equal("Clients", clients.FolderName);
            // "Old" is nested under Clients, so the root still has exactly one child, which the
            // Single() call below depends on.
            Assert.Equal("True", Accounts.Group.AddGroup<object>(phone, clients.FolderId, "Old").Result);
            Assert.Equal("True", Accounts.Group.ModifyGroup<object>(phone, clients.FolderId, "Customers").Result);
            Assert.Equal("Customers", Accounts.Group.GetGroupInfo<List<GroupInfoModel>>(phone).Data.Single().Children.Single().FolderName);
            // A parent folder id that doesn't exist is rejected with "False" rather than creating
            // a folder.
            Assert.Equal("False", Accounts.Group.AddGroup<object>(phone, "999999", "Nowhere").Result);

            Assert.Equal("True", Accounts.Group.DeleteGroup<object>(phone, clients.FolderId).Result);
            // Deleting Clients leaves the root with no children, so the nested "Old" folder
            // doesn't reappear at the top.
            Assert.Empty(Accounts.Group.GetGroupInfo<List<GroupInfoModel>>(phone).Data.Single().Children);
        }

        [Fact]
        public void CardPicturesAndAttachments()
        {
            string phone = Accounts.Register();
            string cardId = AddCard(phone, "Picture").CardId;
            // Each CardImage call writes into its own random temp folder, so the three paths
            // differ, and newFront has an extra text line so its bytes differ from front.
            string front = StandIn.CardImage("front"), back = StandIn.CardImage("back"), newFront = StandIn.CardImage("front", "again");

            string picName = Accounts.Cards.AddCardFile<AddCardFileResultModel>(File(phone, cardId, front, "1")).Data.PicName;
            // PicName must be a bare file name: Path.GetFileName returns it unchanged only if it
            // has no directory part.
            Assert.Equal(Path.GetFileName(picName), picName);
            Assert.Equal("True", Accounts.Cards.AddCardFile<AddCardFileResultModel>(File(phone, cardId, back, "2")).Result);
            var detail = Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, cardId).Data;
            Assert.Equal(picName, Path.GetFileName(detail.frontPic));
            // The back picture's URL must serve exactly the uploaded bytes.
            Assert.Equal(System.IO.File.ReadAllBytes(back), new WebClient().DownloadData(detail.backPic));

            Assert.Equal("True", Accounts.Cards.ModifyCardFile<AddCardFileResultModel>(File(phone, cardId, newFront, "1")).Result);
            Assert.Equal("True", Accounts.Cards.DeleteCardFile<object>(cardId, "2").Result);
            detail = Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, cardId).Data;
            Assert.Equal(System.IO.File.ReadAllBytes(newFront), new WebClient().DownloadData(detail.frontPic));
            // Deleting type "2" clears backPic to null, while the replaced front stays.
            Assert.Null(detail.backPic);

            // The attachment reuses the back image file; unlike picture uploads, its Params carry
            // no Type.
            var attachment = new AddCardAttachmentModel { AttachFile = back, Param = new Params { MobileNumber = phone, CardId = cardId } };
            Assert.Equal("True", Accounts.Cards.AddCardAttachment<object>(attachment).Result);
            var attachments = Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, cardId).Data.attachments;
            Assert.Single(attachments);
            // Attachments are deleted by the attachmentId read back from the card detail, not by
            // file name.
            Assert.Equal("True", Accounts.Cards.DeleteCardAttachment<object>(cardId, attachments[0].attachmentId).Result);
            Assert.Empty(Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, cardId).Data.attachments);
        }

        [Fact]
        public void ListsPageSearchDetailAndModify()
        {
            string phone = Accounts.Register();
            string first = AddCard(phone, "Alice").CardId;
            AddCard(phone, "Bob");
            AddCard(phone, "Carol");

            // Paging example: 3 cards at 2 per page give PageCount 2, with 2 cards on page 1 and 1
            // on page 2.
            var page1 = List(phone, BusinessCardTypeEnum.Personal, 6, 1, 2);
            Assert.Equal(3, page1.DataCount);
            Assert.Equal(2, page1.PageCount);
            Assert.Equal(2, page1.Datas.Length);
            Assert.Single(List(phone, BusinessCardTypeEnum.Personal, 6, 2, 2).Datas);

            // Searching "Bob" must match exactly one of the three cards.
            var found = Accounts.Cards.CardByConditionList<CommonCardModel>(phone, 0, SearchCardTypeEnum.Other, "Bob", 1, 30).Data;
            Assert.Equal("Bob", found.Datas.Single().Name);

            var detail = Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, first).Data;
            // The detail lists all eight attributes in this fixed order, though the card was added
            // with only name, company and email. That count matches the eight default attributes
            // checked further down.
            Assert.Equal(new[] { "name", "contact", "jobTitle", "company", "address", "email", "website", "other" }, detail.attributeList.Select(a => a.attributeNameEn));
            Assert.Equal("Alice", detail.attributeList[0].detailInfoArray.Single());
            // An unmodified card matches version "1". After ModifyBusinessCard the same comparison
            // returns false.
            Assert.Equal("True", Accounts.Cards.CompareCardVersion<bool>(phone, first, "1").Data.ToString());

            var modify = new ModifyBusinessCardInfoModel { folderID = first, remark = "new", attributeList = new[] { new Attributelist { attributeNameEn = "name", detailInfoArray = new[] { "Alicia" } } } };
            Assert.Equal("True", Accounts.Cards.ModifyBusinessCard<object>(modify).Result);
            Assert.False(Accounts.Cards.CompareCardVersion<bool>(phone, first, "1").Data);
            Assert.Equal("Alicia", Accounts.Cards.QueryCardDetailInfo<CardDetailModel>(phone, first).Data.attributeList[0].detailInfoArray[0]);
            Assert.Equal(8, Accounts.Cards.GetDefaultCardInfo<DefaultCardInfoModel[]>("0").Data.Length);

            Assert.Equal("True", Accounts.Cards.AddRecentView<object>(phone, first, DefaultFolder).Result);
            var recent = Accounts.Cards.GetRecentViewList<RecentCardModel>(phone, 1, 30).Data;
            // The recent-view list holds only the one card marked as viewed.
            Assert.Equal(first, recent.Datas.Single().CardId);
        }

        [Fact]
        public void DeletedCardGoesToRecycleBinAndBack()
        {
            string phone = Accounts.Register();
            var card = AddCard(phone, "Dora");
            // Deleting goes by ListId, not CardId, and moves the card from folder 6 into the
            // recycle list, queried as folder 0.
            Assert.Equal("True", Accounts.Cards.DeleteCard<object>(phone, CardListType.PersonalCardList, card.ListId).Result);
            Assert.Empty(List(phone, BusinessCardTypeEnum.Personal, 6).Datas);
            Assert.Equal(card.CardId, List(phone, BusinessCardTypeEnum.Recycle, 0).Datas.Single().CardId);

            // Recovering also uses ListId and puts the card back in the personal list.
            Assert.Equal("True", Accounts.Cards.RecoverCard<object>(phone, card.ListId).Result);
            Assert.Empty(List(phone, BusinessCardTypeEnum.Recycle, 0).Datas);
            Assert.Single(List(phone, BusinessCardTypeEnum.Personal, 6).Datas);

            // The card is deleted from the personal list again, unchecked, so that the next call
            // can remove it from the recycle list.
            Accounts.Cards.DeleteCard<object>(phone, CardListType.PersonalCardList, card.ListId);
            Assert.Equal("True", Accounts.Cards.DeleteCard<object>(phone, CardListType.RecycleCardList, card.ListId).Result);
            Assert.Empty(List(phone, BusinessCardTypeEnum.Recycle, 0).Datas);
        }

        [Fact]
        public void MovedCardChangesFolder()
        {
            string phone = Accounts.Register();
            Accounts.Group.AddGroup<object>(phone, DefaultFolder, "Partners");
            // The new folder's id is read from the tree, then parsed to an int for List below.
            string partners = Accounts.Group.GetGroupInfo<List<GroupInfoModel>>(phone).Data.Single().Children.Single().FolderId;
            string cardId = AddCard(phone, "Eve").CardId;

            // The card moves from DefaultFolder to Partners, leaving folder 6 empty.
            Assert.Equal("True", Accounts.Cards.MoveCard<object>(phone, cardId, DefaultFolder, partners).Result);
            Assert.Empty(List(phone, BusinessCardTypeEnum.Personal, 6).Datas);
            Assert.Equal(cardId, List(phone, BusinessCardTypeEnum.Personal, int.Parse(partners)).Datas.Single().CardId);
        }

        [Fact]
        public void SharedCardReachesTheOtherAccount()
        {
            string admin = Accounts.Member(1), sales = Accounts.Member(2);
            string cardId = AddCard(admin, "Frank").CardId;
            var tree = Accounts.Organization.GetOrganization<OrganizationInfoModel>(admin, "2", "ACME").Data;
            // The recipient is found by mobile number among the books of the single child group,
            // and its BookId is what ShareCard takes.
            string salesId = tree.Children.Single().Books.First(b => b.MobileNumber == sales).BookId;

            // Arguments are folder ids, names, card ids, recipient book ids, an unused null and a
            // message.
            Assert.Equal("True", Accounts.Cards.ShareCard<object>(admin, new[] { DefaultFolder }, new[] { "sales" }, new[] { cardId }, new[] { salesId }, null, "see this").Result);
            // The recipient's copy is found by CardId, and its Id is kept to check that it
            // disappears after the cancel.
            var received = Accounts.Cards.GetSharedBusinessCardList<SharedCardModel>(sales, SharedTypeEnum.OtherShared, 1, 30).Data.Datas.Single(d => d.CardId == cardId);
            Assert.Equal(salesId, Accounts.Cards.GetSharedUserInfo<SharedUserInfoModel[]>(admin, cardId, DefaultFolder).Data.Single().Id);

            // Saving the shared card puts it in the recipient's own folder 6.
            Assert.Equal("True", Accounts.Cards.SaveToPersonalCardList<object>(sales, cardId, DefaultFolder).Result);
            Assert.Contains(List(sales, BusinessCardTypeEnum.Personal, 6).Datas, d => d.CardId == cardId);

            var sent = Accounts.Cards.GetSharedBusinessCardList<SharedCardModel>(admin, SharedTypeEnum.MyShared, 1, 30).Data.Datas.Single(d => d.CardId == cardId);
            // The sender's entry names the recipient as "Nick" followed by the recipient's phone
            // number.
            Assert.Equal("Nick" + sales, sent.ShareToOther);
            // Cancelling uses the sender's share Id, and the recipient's entry, with its own Id,
            // must then be gone.
            Assert.Equal("True", Accounts.Cards.CancelShareCard<object>(admin, sent.Id).Result);
            Assert.DoesNotContain(Accounts.Cards.GetSharedBusinessCardList<SharedCardModel>(sales, SharedTypeEnum.OtherShared, 1, 30).Data.Datas, d => d.Id == received.Id);
        }

        [Fact]
        public void CardSyncedToGroupShowsInContacts()
        {
            string admin = Accounts.Member(1), sales = Accounts.Member(3);
            string cardId = AddCard(admin, "Grace").CardId;
            string salesGroup = Accounts.Organization.GetOrganization<OrganizationInfoModel>(admin, "2", "ACME").Data.Children.Single().GroupId;

            // Data is typed object, so the group id is compared through ToString(). With true as
            // the last argument, the admin's result differs from the sales group.
            Assert.Equal(salesGroup, Accounts.Cards.FindUserCompanyGroup<object>("ACME", sales, false).Data.ToString());
            Assert.NotEqual(salesGroup, Accounts.Cards.FindUserCompanyGroup<object>("ACME", admin, true).Data.ToString());
            Assert.Equal("True", Accounts.Cards.SyncToGroup<object>(admin, new[] { cardId }, new[] { salesGroup }, "team").Result);
            Assert.Contains(List(sales, BusinessCardTypeEnum.Group, 0).Datas, d => d.CardId == cardId);
            // A freshly registered account outside the company must not see the synced card in its
            // group list.
            Assert.DoesNotContain(List(Accounts.Register(), BusinessCardTypeEnum.Group, 0).Datas, d => d.CardId == cardId);
        }
    }
}
