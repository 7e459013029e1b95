// Stand-in card server, cards: personal folders, cards with pictures and attachments, the card lists (contacts,
// folders, recycle bin, recently viewed, sent and received), search, moving, sharing and syncing to groups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public class Folder
    {
        public long Id, ParentId;
        public User Owner;
        public string Name;
    }

    public class Card
    {
        public long Id;
        public User Owner;
        public string Remark, ShareMessage, FrontPic, BackPic;
        public int Version = 1;
        public DateTime Created = DateTime.Now;
        public Dictionary<string, string[]> Attributes = new Dictionary<string, string[]>();
        public List<(long Id, string File)> Attachments = new List<(long, string)>();
        public bool Deleted;
    }

    /// <summary>One card in one list of one user: a folder entry, a recent view, a share or a group entry.</summary>
    public class Entry
    {
        public long Id, FolderId;
        public string Kind;
        public User User, From;
        public Card Card;
        public string Remark;
        public DateTime Time = DateTime.Now;
        public bool Deleted;
    }

    public partial class Server
    {
        /// <summary>The default personal folder, 6 as the client names it; the user's own folders have ids above 6.</summary>
        public const long DefaultFolder = 6;
        private const string InFolder = "folder", Viewed = "recent", Sent = "sent", Received = "received", InGroup = "group";

        /// <summary>The order in which the client reads a card's attributes.</summary>
        private static readonly string[] AttributeNames = { "name", "contact", "jobTitle", "company", "address", "email", "website", "other" };
        private static readonly string[] AttributeNamesCn = { "姓名", "联系方式", "职位", "公司", "地址", "邮箱", "网址", "其他" };

        private readonly List<Folder> folders = new List<Folder>();
        private readonly List<Card> cards = new List<Card>();
        private readonly List<Entry> entries = new List<Entry>();
        private long nextId = 100;

        private void RegisterCards()
        {
            routes["/folder/queryFolderList"] = FolderTree;
            routes["/folder/addFolder"] = AddFolder;
            routes["/folder/modifyFolder"] = ModifyFolder;
            routes["/folder/deleteFolder"] = DeleteFolder;
            routes["/card/clientAddCardInfo"] = AddCard;
            routes["/card/clientModifyCardInfo"] = ModifyCard;
            routes["/card/clientAddCardFile"] = r => CardFile(r, false);
            routes["/card/clientModifyCardFile"] = r => CardFile(r, true);
            routes["/card/deleteCardPic"] = DeleteCardPicture;
            routes["/card/clientAddAttachment"] = AddAttachment;
            routes["/card/deleteCardAttachment"] = DeleteAttachments;
            routes["/card/queryCardDetail"] = CardDetail;
            routes["/card/comparedCardVersion"] = CompareVersion;
            routes["/dict/queryCardAttribute"] = r => Ok(AttributeNames.Select((n, i) => new { attributeName = r.Query["languageType"] == "1" ? n : AttributeNamesCn[i], attributeNameEn = n }).ToArray());
            routes["/card/commonCardList"] = CardList;
            routes["/card/cardByConditionList"] = SearchCards;
            routes["/card/recentViewCardList"] = r => Page(r, Mine(r, Viewed).OrderByDescending(e => e.Time));
            routes["/card/sharedCardList"] = r => Page(r, Mine(r, (int?)Body(r)["type"] == 1 ? Received : Sent));
            routes["/card/addRecentView"] = AddRecentView;
            routes["/card/deleteCard"] = DeleteEntries;
            routes["/card/recoverCard"] = RecoverEntries;
            routes["/card/cardMoveToOtherFolder"] = MoveCards;
            routes["/card/saveToOwnFolder"] = SaveToFolder;
            routes["/card/shareCard"] = ShareCards;
            routes["/card/getSharedUserInfo"] = SharedUsers;
            routes["/card/cancelShare"] = CancelShare;
            routes["/card/syncToGroup"] = SyncToGroup;
            routes["/group/findUserCompanyGroup"] = UserCompanyGroup;
        }

        private static JObject Body(Request r) => r.Text.Length == 0 ? new JObject() : JObject.Parse(r.Text);

        private static long Id(string text) => long.TryParse(text, out var id) ? id : 0;

        private static IEnumerable<long> Ids(string text) => (text ?? "").Split(',').Select(Id).Where(i => i != 0);

        private IEnumerable<Entry> Mine(Request r, string kind) => entries.Where(e => e.User == Caller(r) && e.Kind == kind && !e.Deleted);

        private Card FindCard(string id) => cards.FirstOrDefault(c => c.Id == Id(id) && !c.Deleted);

        private Folder FindFolder(User user, long id) => folders.FirstOrDefault(f => f.Owner == user && f.Id == id);

        private bool OwnsFolder(User user, long id) => id == DefaultFolder || FindFolder(user, id) != null;

        private string FolderName(User user, long id) => id == DefaultFolder ? "个人名片夹" : FindFolder(user, id)?.Name;

        private object FolderNode(User user, long id) => new
        {
            folderId = id.ToString(), folderName = FolderName(user, id),
            parentFolderId = id == DefaultFolder ? "0" : FindFolder(user, id).ParentId.ToString(), isDefaultFolder = id == DefaultFolder,
            children = folders.Where(f => f.Owner == user && f.ParentId == id).Select(f => FolderNode(user, f.Id)).ToArray()
        };

        private object FolderTree(Request r)
        {
            var user = FindUser(r.Query["mobileNumber"]) ?? Caller(r);
            return user == null ? Fail(AccountNotExist) : Ok(new[] { FolderNode(user, DefaultFolder) });
        }

        private object AddFolder(Request r)
        {
            var body = Body(r);
            var user = FindUser((string)body["mobileNumber"]) ?? Caller(r);
            long parent = Id((string)body["parentFolderID"]);
            // The client names the top level of a new folder by its view number of the personal folder, 3.
            if (parent == 3) parent = DefaultFolder;
            if (user == null) return Fail(AccountNotExist);
            if (!OwnsFolder(user, parent)) return Fail("父文件夹不存在");
            string name = (string)body["folderName"];
            if (string.IsNullOrWhiteSpace(name)) return Fail("名称不能为空");
            if (folders.Any(f => f.Owner == user && f.ParentId == parent && f.Name == name)) return Fail("文件夹已存在");
            var folder = new Folder { Id = ++nextId, ParentId = parent, Owner = user, Name = name };
            folders.Add(folder);
            return Ok(folder.Id);
        }

        private object ModifyFolder(Request r)
        {
            var body = Body(r);
            var user = FindUser((string)body["mobileNumber"]) ?? Caller(r);
            var folder = FindFolder(user, Id((string)body["folderID"]));
            if (folder == null) return Fail("文件夹不存在");
            if (string.IsNullOrWhiteSpace((string)body["folderNewName"])) return Fail("名称不能为空");
            folder.Name = (string)body["folderNewName"];
            return Ok();
        }

        /// <summary>Deletes the folder and its sub-folders; their cards go to the recycle bin.</summary>
        private object DeleteFolder(Request r)
        {
            var user = FindUser(r.Query["mobileNumber"]) ?? Caller(r);
            var folder = FindFolder(user, Id(r.Query["folderID"]));
            if (folder == null) return Fail("文件夹不存在");
            var gone = new List<Folder> { folder };
            for (int i = 0; i < gone.Count; i++) gone.AddRange(folders.Where(f => f.Owner == user && f.ParentId == gone[i].Id));
            foreach (var entry in entries.Where(e => e.User == user && e.Kind == InFolder && gone.Any(f => f.Id == e.FolderId))) entry.Deleted = true;
            folders.RemoveAll(gone.Contains);
            return Ok();
        }

        private static Dictionary<string, string[]> Attributes(JToken list)
        {
            var result = new Dictionary<string, string[]>();
            foreach (var item in list ?? new JArray())
                result[(string)item["attributeNameEn"]] = item["detailInfoArray"]?.Select(v => (string)v).ToArray() ?? new string[0];
            return result;
        }

        private object AddCard(Request r)
        {
            var body = Body(r);
            var user = Caller(r) ?? FindUser((string)body["mobileNumber"]);
            if (user == null) return Fail(AccountNotExist);
            long folder = Id((string)body["folderID"]);
            if (!OwnsFolder(user, folder)) return Fail("文件夹不存在");
            var card = new Card { Id = ++nextId, Owner = user, Remark = (string)body["remark"], Attributes = Attributes(body["attributeList"]) };
            cards.Add(card);
            var entry = new Entry { Id = ++nextId, Kind = InFolder, User = user, Card = card, FolderId = folder };
            entries.Add(entry);
            return Ok(new { cardId = card.Id.ToString(), folderCardLinkId = entry.Id.ToString() });
        }

        private object ModifyCard(Request r)
        {
            var body = Body(r);
            var card = FindCard((string)body["cardID"]);
            if (card == null) return Fail("名片不存在");
            if (body["remark"] != null) card.Remark = (string)body["remark"];
            if (body["shareMessage"] != null) card.ShareMessage = (string)body["shareMessage"];
            if (body["attributeList"] != null) card.Attributes = Attributes(body["attributeList"]);
            card.Version++;
            return Ok();
        }

        /// <summary>The JSON parameters and the file of an upload: card uploads send the account in data1 and the JSON in data2,
        /// the register sends the JSON in data1.</summary>
        private static (JObject Params, string FileName, byte[] Data) Upload(Request r, string jsonField = "data2")
        {
            var form = r.Form();
            var json = form.ContainsKey(jsonField) ? Encoding.UTF8.GetString(form[jsonField].Data) : null;
            if (json != null && !json.TrimStart().StartsWith("{")) json = null;
            var file = form.ContainsKey("file") ? form["file"] : (null, null);
            return (json == null ? new JObject() : JObject.Parse(json), file.Item1, file.Item2);
        }

        /// <summary>Sets the front (type 1) or back (type 2) picture; replies with the bare stored file name.</summary>
        private object CardFile(Request r, bool replace)
        {
            var upload = Upload(r);
            var card = FindCard((string)upload.Params["cardID"]);
            if (card == null) return Fail("名片不存在");
            if (upload.Data == null || upload.Data.Length == 0) return Fail("文件为空");
            string type = (string)upload.Params["type"];
            if (type != "1" && type != "2") return Fail("类型错误");
            if (!replace && (type == "1" ? card.FrontPic : card.BackPic) != null) return Fail("图片已存在");
            string name = StoreFile(upload.FileName, upload.Data);
            if (type == "1") card.FrontPic = name; else card.BackPic = name;
            card.Version++;
            return Ok(new { picName = name });
        }

        private object DeleteCardPicture(Request r)
        {
            var card = FindCard(r.Query["cardId"]);
            if (card == null) return Fail("名片不存在");
            if (r.Query["type"] == "1") card.FrontPic = null;
            else if (r.Query["type"] == "2") card.BackPic = null;
            else return Fail("类型错误");
            card.Version++;
            return Ok();
        }

        private object AddAttachment(Request r)
        {
            var upload = Upload(r);
            var card = FindCard((string)upload.Params["cardID"]);
            if (card == null) return Fail("名片不存在");
            if (upload.Data == null || upload.Data.Length == 0) return Fail("文件为空");
            var attachment = (++nextId, StoreFile(upload.FileName, upload.Data));
            card.Attachments.Add(attachment);
            card.Version++;
            return Ok(new { attachmentId = attachment.Item1.ToString(), cardAttachmentPath = FileUrl(attachment.Item2) });
        }

        private object DeleteAttachments(Request r)
        {
            var card = FindCard(r.Query["cardId"]);
            if (card == null) return Fail("名片不存在");
            var ids = Ids(r.Query["ids"]).ToList();
            if (card.Attachments.RemoveAll(a => ids.Contains(a.Id)) == 0) return Fail("附件不存在");
            card.Version++;
            return Ok();
        }

        private object CardDetail(Request r)
        {
            var card = FindCard(r.Query["cardID"]);
            if (card == null) return Fail("名片不存在");
            return Ok(new
            {
                cardID = card.Id.ToString(), remark = card.Remark, shareMessage = card.ShareMessage,
                attributeList = AttributeNames.Select(n => new { attributeNameEn = n, detailInfoArray = Values(card, n) }).ToArray(),
                frontPic = FileUrl(card.FrontPic), backPic = FileUrl(card.BackPic),
                attachments = card.Attachments.Select(a => new { attachmentId = a.Id.ToString(), cardAttachmentPath = FileUrl(a.File) }).ToArray()
            });
        }

        /// <summary>True when the client's version is the server's.</summary>
        private object CompareVersion(Request r)
        {
            var card = FindCard(r.Query["cardID"]);
            return card == null ? Fail("名片不存在") : Ok(card.Version.ToString() == r.Query["cardVersion"]);
        }

        private static string[] Values(Card card, string name) => card.Attributes.TryGetValue(name, out var values) ? values : new string[0];

        private static string First(Card card, string name) => Values(card, name).FirstOrDefault();

        private object Item(Entry e) => new
        {
            id = e.Id.ToString(), cardId = e.Card.Id.ToString(), cardThumbUrl = FileUrl(e.Card.FrontPic),
            name = First(e.Card, "name"), companyName = First(e.Card, "company"), jobTitle = First(e.Card, "jobTitle"),
            contact = First(e.Card, "contact"), mobile = First(e.Card, "contact"), email = First(e.Card, "email"),
            address = First(e.Card, "address"), remark = e.Card.Remark, createTime = e.Time.ToString("yyyy-MM-dd HH:mm:ss"),
            message = e.Remark, fromUser = e.From?.NickName ?? e.From?.Account, folderName = FolderName(e.User, e.FolderId),
            folderId = e.FolderId.ToString(), frontPic = FileUrl(e.Card.FrontPic), backPic = FileUrl(e.Card.BackPic),
            shareToOther = e.Kind == Sent ? e.From.NickName ?? e.From.Account : null,
            attachments = e.Card.Attachments.Select(a => FileUrl(a.File)).ToArray()
        };

        /// <summary>One page of the entries, with the counts the client pages by.</summary>
        private object Page(Request r, IEnumerable<Entry> list)
        {
            var body = Body(r);
            int index = Math.Max(1, (int?)body["pageIndex"] ?? 1), size = Math.Max(1, (int?)body["pageSize"] ?? 30);
            var all = list.Where(e => !e.Card.Deleted).ToList();
            return Ok(new
            {
                pageIndex = index, pageSize = size, dataCount = all.Count, pageCount = (all.Count + size - 1) / size,
                datas = all.Skip((index - 1) * size).Take(size).Select(Item).ToArray()
            });
        }

        /// <summary>Type 0 is the company's cards (all, or those of one group and its sub-groups by groupId), 1 a personal folder (6 is the default), 2 the recycle bin.</summary>
        private IEnumerable<Entry> ListOf(Request r, int type, long folderId, string groupId)
        {
            var user = Caller(r);
            switch (type)
            {
                case 0:
                    var all = CompaniesOf(user).SelectMany(c => c.Root.All()).ToList();
                    var chosen = groupId == null ? all : all.Where(g => g.Id == Id(groupId)).SelectMany(g => g.All());
                    var groups = chosen.Select(g => g.Id).ToList();
                    return entries.Where(e => e.Kind == InGroup && !e.Deleted && groups.Contains(e.FolderId));
                case 1:
                    return entries.Where(e => e.User == user && e.Kind == InFolder && !e.Deleted && e.FolderId == folderId);
                case 2:
                    return entries.Where(e => e.User == user && e.Kind == InFolder && e.Deleted);
                default:
                    return Enumerable.Empty<Entry>();
            }
        }

        private object CardList(Request r)
        {
            var body = Body(r);
            if (Caller(r) == null) return Fail(AccountNotExist);
            return Page(r, ListOf(r, (int?)body["type"] ?? 0, (long?)body["folderId"] ?? 0, (string)body["groupId"]));
        }

        /// <summary>Search type 1 is the company's cards, 2 sent and received, 3 (and 0) the personal folders.</summary>
        private object SearchCards(Request r)
        {
            var body = Body(r);
            var user = Caller(r);
            if (user == null) return Fail(AccountNotExist);
            string text = (string)body["searchCondition"] ?? "";
            int type = (int?)body["type"] ?? 0;
            IEnumerable<Entry> list = type == 1 ? ListOf(r, 0, 0, (string)body["groupId"])
                : type == 2 ? entries.Where(e => e.User == user && (e.Kind == Sent || e.Kind == Received) && !e.Deleted)
                : entries.Where(e => e.User == user && e.Kind == InFolder && !e.Deleted);
            return Page(r, list.Where(e => e.Card.Attributes.Values.SelectMany(v => v).Concat(new[] { e.Card.Remark ?? "" }).Any(v => (v ?? "").Contains(text))));
        }

        private object AddRecentView(Request r)
        {
            var user = Caller(r);
            var card = FindCard(r.Query["cardId"]);
            if (user == null || card == null) return Fail("名片不存在");
            entries.RemoveAll(e => e.User == user && e.Kind == Viewed && e.Card == card);
            entries.Add(new Entry { Id = ++nextId, Kind = Viewed, User = user, Card = card, FolderId = Id(r.Query["folderId"]) });
            return Ok();
        }

        /// <summary>listType (CardListType): 1 recent, 2 personal (to the recycle bin), 3 recycle bin (for good), 4 sent, 5 received.</summary>
        private object DeleteEntries(Request r)
        {
            var user = Caller(r);
            var ids = Ids(r.Query["listId"]).ToList();
            string kind = new[] { null, Viewed, InFolder, InFolder, Sent, Received }.ElementAtOrDefault((int)Id(r.Query["listType"]));
            if (kind == null) return Fail("类型错误");
            bool recycled = r.Query["listType"] == "3";
            var hit = entries.Where(e => e.User == user && e.Kind == kind && ids.Contains(e.Id) && e.Deleted == recycled).ToList();
            if (hit.Count == 0) return Fail("名片不存在");
            foreach (var e in hit)
                if (kind == InFolder && !recycled) e.Deleted = true; else entries.Remove(e);
            return Ok();
        }

        private object RecoverEntries(Request r)
        {
            var user = Caller(r);
            var ids = Ids(r.Query["listId"]).ToList();
            var hit = entries.Where(e => e.User == user && e.Kind == InFolder && e.Deleted && ids.Contains(e.Id)).ToList();
            if (hit.Count == 0) return Fail("名片不存在");
            foreach (var e in hit)
            {
                if (!OwnsFolder(user, e.FolderId)) e.FolderId = DefaultFolder;
                e.Deleted = false;
            }
            return Ok();
        }

        private object MoveCards(Request r)
        {
            var body = Body(r);
            var user = Caller(r);
            long from = Id((string)body["folderOldID"]), to = Id((string)body["folderNewID"]);
            if (!OwnsFolder(user, to)) return Fail("文件夹不存在");
            var ids = Ids((string)body["cardIdStr"]).ToList();
            var hit = entries.Where(e => e.User == user && e.Kind == InFolder && !e.Deleted && e.FolderId == from && ids.Contains(e.Card.Id)).ToList();
            if (hit.Count == 0) return Fail("名片不存在");
            foreach (var e in hit) e.FolderId = to;
            return Ok();
        }

        private object SaveToFolder(Request r)
        {
            var user = Caller(r);
            long folder = Id(r.Query["folderID"]);
            if (user == null || !OwnsFolder(user, folder)) return Fail("文件夹不存在");
            var saved = Ids(r.Query["cardIdStr"]).Select(id => FindCard(id.ToString())).Where(c => c != null).ToList();
            if (saved.Count == 0) return Fail("名片不存在");
            foreach (var card in saved.Where(c => !entries.Any(e => e.User == user && e.Kind == InFolder && !e.Deleted && e.Card == c && e.FolderId == folder)))
                entries.Add(new Entry { Id = ++nextId, Kind = InFolder, User = user, Card = card, FolderId = folder, From = card.Owner });
            return Ok();
        }

        /// <summary>Shares the cards with the users (by id) and takes the share back from delUserIDArray; each receiver gets a message.</summary>
        private object ShareCards(Request r)
        {
            var body = Body(r);
            var user = Caller(r);
            if (user == null) return Fail(AccountNotExist);
            string[] Strings(string key) => body[key]?.Select(t => (string)t).ToArray() ?? new string[0];
            var shared = Strings("cardIDArray").Select(FindCard).Where(c => c != null).ToList();
            var folderIds = Strings("folderIdArray");
            if (shared.Count == 0) return Fail("名片不存在");
            foreach (var receiver in Strings("userIDArray").Select(id => users.FirstOrDefault(u => u.Id == Id(id))).Where(u => u != null && u != user))
                for (int i = 0; i < shared.Count; i++)
                {
                    var card = shared[i];
                    if (entries.Any(e => e.Kind == Received && e.User == receiver && e.From == user && e.Card == card)) continue;
                    long folder = Id(folderIds.ElementAtOrDefault(i));
                    entries.Add(new Entry { Id = ++nextId, Kind = Sent, User = user, From = receiver, Card = card, FolderId = folder, Remark = (string)body["remark"] });
                    entries.Add(new Entry { Id = ++nextId, Kind = Received, User = receiver, From = user, Card = card, FolderId = folder, Remark = (string)body["remark"] });
                    AddMessage(receiver, (user.NickName ?? user.Account) + " 分享了名片 " + First(card, "name"), "1", card);
                }
            foreach (var gone in Strings("delUserIDArray").Select(id => users.FirstOrDefault(u => u.Id == Id(id))).Where(u => u != null))
                entries.RemoveAll(e => shared.Contains(e.Card) && (e.Kind == Sent && e.User == user && e.From == gone || e.Kind == Received && e.User == gone && e.From == user));
            return Ok();
        }

        private object SharedUsers(Request r)
        {
            var user = Caller(r);
            var card = FindCard(r.Query["cardId"]);
            if (card == null) return Fail("名片不存在");
            return Ok(entries.Where(e => e.Kind == Sent && e.User == user && e.Card == card)
                .Select(e => new { name = e.From.NickName ?? e.From.Account, id = e.From.Id.ToString() }).ToArray());
        }

        /// <summary>Takes back one share, by the id of the sender's entry.</summary>
        private object CancelShare(Request r)
        {
            var user = FindUser(r.Query["mobileNumber"]) ?? Caller(r);
            var sent = entries.FirstOrDefault(e => e.Kind == Sent && e.User == user && e.Id == Id(r.Query["cardShareID"]));
            if (sent == null) return Fail("分享不存在");
            entries.Remove(sent);
            entries.RemoveAll(e => e.Kind == Received && e.User == sent.From && e.From == user && e.Card == sent.Card);
            return Ok();
        }

        private object SyncToGroup(Request r)
        {
            var body = Body(r);
            var user = Caller(r);
            var groups = CompaniesOf(user).SelectMany(c => c.Root.All()).ToList();
            var targets = body["orgIDArray"]?.Select(t => groups.FirstOrDefault(g => g.Id == Id((string)t))).ToList();
            var synced = body["cardIDArray"]?.Select(t => FindCard((string)t)).Where(c => c != null).ToList();
            if (targets == null || targets.Count == 0 || targets.Contains(null)) return Fail("分组不存在");
            if (synced == null || synced.Count == 0) return Fail("名片不存在");
            foreach (var group in targets)
                foreach (var card in synced.Where(c => !entries.Any(e => e.Kind == InGroup && e.FolderId == group.Id && e.Card == c)))
                    entries.Add(new Entry { Id = ++nextId, Kind = InGroup, User = user, From = user, Card = card, FolderId = group.Id, Remark = (string)body["remark"] });
            return Ok();
        }

        /// <summary>The id of the user's group in the company: the company's root group for its admin, else the group the user is in; 0 for none.</summary>
        private object UserCompanyGroup(Request r)
        {
            var user = FindUser(r.Query["account"]);
            var company = CompaniesOf(user).FirstOrDefault(c => c.Code == r.Query["companyCode"]);
            if (company == null) return Ok(0);
            if (r.Query["companyAdmin"] == "True" && Knows(company.Admins, user)) return Ok(company.Root.Id);
            return Ok(company.Root.All().First(g => Knows(g.Members, user)).Id);
        }
    }
}
