// Stand-in card server, the rest: messages, the advertising banner, the newest client version and WeChat QR sign-in,
// with a plain stand-in for the WeChat open platform (QR picture and scan-state long-poll): a test, or GET /wechat/scan,
// plays the WeChat user who scans the QR code and confirms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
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
        /// <summary>A QR sign-in session, by its key (also the QR code's uuid): scanned, then confirmed with a code that notify ties to it.</summary>
        private class WechatSession
        {
            public string OpenId, NickName, Token, Code;
            public bool ScanSeen, SignedIn;
        }

        private readonly Dictionary<string, WechatSession> wechatSessions = new Dictionary<string, WechatSession>();

        /// <summary>How long the scan-state long-poll holds a request while nobody has scanned.</summary>
        private static readonly TimeSpan LongPollWait = TimeSpan.FromSeconds(5);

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
            routes["/wechat/qrcode"] = r => new RawReply { ContentType = "image/png", Data = QRPicture(r.Query["uuid"] ?? "") };
            routes["/connect/l/qrconnect"] = WechatLongPoll;
            routes["/notify/wx/login"] = WechatNotify;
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
            wechatSessions[sessionKey] = new WechatSession();
            Console.WriteLine("wechat: QR session " + sessionKey);
            return Ok(new { sessionKey, url = BaseUrl + "/wechat/qrconnect?state=" + sessionKey });
        }

        /// <summary>Marks the session as scanned and confirmed by the WeChat user; false for an unknown session.</summary>
        public bool ScanWechat(string sessionKey, string openId, string nickName)
        {
            lock (sync)
            {
                if (sessionKey == null || !wechatSessions.TryGetValue(sessionKey, out var session) || string.IsNullOrEmpty(openId)) return false;
                session.OpenId = openId;
                session.NickName = nickName ?? openId;
                session.Token = Guid.NewGuid().ToString("N");
                session.Code = Guid.NewGuid().ToString("N");
                Monitor.PulseAll(sync);
                return true;
            }
        }

        /// <summary>
        /// The open platform's scan-state long-poll for the QR code's uuid: held while nobody has scanned, then 408;
        /// 404 at the first answer after the scan, 405 with the code after that; 403 for a uuid it does not know.
        /// </summary>
        private object WechatLongPoll(Request r)
        {
            string state;
            if (!wechatSessions.TryGetValue(r.Query["uuid"] ?? "", out var session)) state = "403;window.wx_code=''";
            else
            {
                var until = DateTime.UtcNow + LongPollWait;
                while (session.OpenId == null && DateTime.UtcNow < until) Monitor.Wait(sync, until - DateTime.UtcNow);
                if (session.OpenId == null) state = "408;window.wx_code=''";
                else if (!session.ScanSeen)
                {
                    session.ScanSeen = true;
                    state = "404;window.wx_code=''";
                }
                else state = "405;window.wx_code='" + session.Code + "'";
            }
            return new RawReply { ContentType = "text/javascript", Data = System.Text.Encoding.UTF8.GetBytes("window.wx_errcode=" + state + ";") };
        }

        /// <summary>The code that the long-poll gave, handed on with the session key as state: the session is signed in.</summary>
        private object WechatNotify(Request r)
        {
            if (!wechatSessions.TryGetValue(r.Query["state"] ?? "", out var session) || session.Code == null || session.Code != r.Query["code"])
                return Fail("code无效");
            session.SignedIn = true;
            return Ok();
        }

        /// <summary>A plain QR-like picture: 21 by 21 squares drawn from the bytes of the uuid's hash.</summary>
        private static byte[] QRPicture(string uuid)
        {
            byte[] hash = new System.Security.Cryptography.SHA512Managed().ComputeHash(System.Text.Encoding.UTF8.GetBytes(uuid));
            using (var bitmap = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bitmap))
            using (var png = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < 21 * 21; i++)
                    if ((hash[i / 8] >> (i % 8) & 1) == 1) g.FillRectangle(Brushes.Black, 16 + i % 21 * 8, 16 + i / 21 * 8, 8, 8);
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        private object WechatUserInfo(Request r)
        {
            string key = r.Query["sessionkey"] ?? "";
            if (!wechatSessions.TryGetValue(key, out var session)) return Fail("会话不存在");
            if (!session.SignedIn) return Fail("尚未扫码");
            return Ok(new { nickName = session.NickName, openid = session.OpenId, headimgurl = "", token = session.Token });
        }

        private bool WechatTokenFits(string openId, string token) => wechatSessions.Values.Any(s => s.SignedIn && s.OpenId == openId && s.Token == token);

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
