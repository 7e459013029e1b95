// Stand-in card server, the rest: messages, the advertising banner, the newest client version and WeChat QR sign-in
// (a plain stand-in for the sign-in service: a test, or GET /wechat/scan, marks a session as scanned).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace StandInServer
{
    public class Message
    {
        public long Id;
        public User To;
        public string Content, Type;
        public Card Card;
        public bool Read;
    }

    public partial class Server
    {
        private readonly List<Message> messages = new List<Message>();
        private readonly Dictionary<string, (string OpenId, string NickName, string Token)?> wechatSessions = new Dictionary<string, (string, string, string)?>();

        private void RegisterMessages()
        {
            routes["/message/messageList"] = MessageList;
            routes["/message/markMsgRead"] = MarkRead;
            routes["/dict/queryAdvertising"] = r => Ok(Advertising());
            routes["/client/queryNewVersion"] = r => string.IsNullOrEmpty(options.ClientVersion) ? Fail("没有版本信息")
                : Ok(new { urlLocal = Packages("IxlaRix").Where(p => p.Version.ToString() == options.ClientVersion)
                    .Select(p => BaseUrl + "/releases/" + Path.GetFileName(p.Path)).FirstOrDefault() ?? "", version = options.ClientVersion });
            routes["/user/queryWXQRCode"] = WechatQRCode;
            routes["/wechat/qrconnect"] = r => new RawReply
            {
                ContentType = "text/html; charset=utf-8",
                Data = System.Text.Encoding.UTF8.GetBytes("<html><body><img class=\"qrcode\" src=\"/wechat/qrcode?uuid=" + HttpUtility.UrlEncode(r.Query["state"])
                    + "\"/><script>var uuid=\"" + HttpUtility.HtmlEncode(r.Query["state"]) + "\";</script></body></html>")
            };
            routes["/wechat/scan"] = r => ScanWechat(r.Query["sessionKey"], r.Query["openid"], r.Query["nickName"]) ? Ok() : Fail("会话不存在");
            routes["/user/queryWXUserInfo"] = WechatUserInfo;
            routes["/user/WXLogin"] = WechatLogin;
            routes["/user/WXRegister"] = WechatRegister;
        }

        private void AddMessage(User to, string content, string type, Card card)
        {
            messages.Add(new Message { Id = ++nextId, To = to, Content = content, Type = type, Card = card });
        }

        /// <summary>The caller's unread messages, newest first, one page.</summary>
        private object MessageList(Request r)
        {
            var user = Caller(r);
            if (user == null) return Fail(AccountNotExist);
            var body = Body(r);
            int index = Math.Max(1, (int?)body["pageIndex"] ?? 1), size = Math.Max(1, (int?)body["pageSize"] ?? 10);
            var unread = messages.Where(m => m.To == user && !m.Read).OrderByDescending(m => m.Id).ToList();
            return Ok(new
            {
                pageIndex = index, pageSize = size, dataCount = unread.Count, pageCount = (unread.Count + size - 1) / size,
                datas = unread.Skip((index - 1) * size).Take(size)
                    .Select(m => new { messageId = m.Id.ToString(), messageContent = m.Content, messageType = m.Type, cardId = m.Card?.Id.ToString() }).ToArray()
            });
        }

        private object MarkRead(Request r)
        {
            var message = messages.FirstOrDefault(m => m.To == Caller(r) && m.Id == Id(r.Query["messageID"]));
            if (message == null) return Fail("消息不存在");
            message.Read = true;
            return Ok();
        }

        /// <summary>The first picture in the --ads folder, with the link in a .txt file of the same name; none gives an empty picUrl.</summary>
        private object Advertising()
        {
            string picture = options.AdFolder == null || !Directory.Exists(options.AdFolder) ? null
                : Directory.GetFiles(options.AdFolder).Where(f => Path.GetExtension(f) != ".txt").OrderBy(f => f).FirstOrDefault();
            if (picture == null) return new { picUrl = "", linkUrl = "" };
            string link = Path.ChangeExtension(picture, ".txt");
            string name = "ad-" + Path.GetFileName(picture);
            files[name] = File.ReadAllBytes(picture);
            return new { picUrl = FileUrl(name), linkUrl = File.Exists(link) ? File.ReadAllText(link).Trim() : "" };
        }

        private object WechatQRCode(Request r)
        {
            string sessionKey = Guid.NewGuid().ToString("N");
            wechatSessions[sessionKey] = null;
            return Ok(new { sessionKey, url = BaseUrl + "/wechat/qrconnect?state=" + sessionKey });
        }

        /// <summary>Marks the session as scanned by the WeChat user; false for an unknown session.</summary>
        public bool ScanWechat(string sessionKey, string openId, string nickName)
        {
            lock (sync)
            {
                if (sessionKey == null || !wechatSessions.ContainsKey(sessionKey) || string.IsNullOrEmpty(openId)) return false;
                wechatSessions[sessionKey] = (openId, nickName ?? openId, Guid.NewGuid().ToString("N"));
                return true;
            }
        }

        private object WechatUserInfo(Request r)
        {
            string key = r.Query["sessionkey"] ?? "";
            if (!wechatSessions.TryGetValue(key, out var scan)) return Fail("会话不存在");
            if (scan == null) return Fail("尚未扫码");
            return Ok(new { nickName = scan.Value.NickName, openid = scan.Value.OpenId, headimgurl = "", token = scan.Value.Token });
        }

        private bool WechatTokenFits(string openId, string token) => wechatSessions.Values.Any(s => s != null && s.Value.OpenId == openId && s.Value.Token == token);

        private object WechatAccount(User user) => new
        {
            mobileNumber = user.Mobile, nickName = user.NickName, groupName = CompanyName(user), email = user.Email,
            avatar = FileUrl(user.Avatar), userType = "2", bindFlag = true
        };

        private object WechatLogin(Request r)
        {
            string openId = r.Query["openid"];
            if (!WechatTokenFits(openId, r.Query["token"])) return Fail(BadToken);
            var user = users.FirstOrDefault(u => u.OpenId == openId);
            return user == null ? Fail("该微信未绑定手机号", "60001") : Ok(WechatAccount(user));
        }

        /// <summary>Binds the WeChat user to the phone (a new account when the phone has none) with the code sent for type 10.</summary>
        private object WechatRegister(Request r)
        {
            var body = Body(r);
            string openId = (string)body["openId"], mobile = (string)body["mobileNumber"];
            if (!WechatTokenFits(openId, (string)body["token"])) return Fail(BadToken);
            if (UseCode(mobile ?? "", BindWechat, (string)body["verifyCode"]) == null) return Fail(WrongCode);
            var user = FindUser(mobile);
            if (user == null)
            {
                user = new User { Id = users.Count + 1, Mobile = mobile, NickName = (string)body["nickName"], MzNumber = (10000000 + users.Count + 1).ToString() };
                users.Add(user);
            }
            if (user.OpenId != null && user.OpenId != openId) return Fail("该手机号已绑定其他微信");
            user.OpenId = openId;
            return Ok(WechatAccount(user));
        }
    }
}
