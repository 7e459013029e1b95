// Stand-in card server, accounts: verification codes (kept in an outbox, not sent), register, login, password,
// binding a phone or e-mail, user and company info.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>Where the stand-in "sends" verification codes: kept for tests and printed by the program.</summary>
    public class Outbox
    {
        private readonly List<(string To, string Purpose, string Code)> codes = new List<(string, string, string)>();

        public event Action<string> Sent;

        internal void Send(string to, string purpose, string code)
        {
            lock (codes) codes.Add((to, purpose, code));
            Sent?.Invoke(to + " code " + code + " (type " + purpose + ")");
        }

        /// <summary>The newest code sent to the phone number or e-mail address.</summary>
        public string LastCode(string to)
        {
            lock (codes) return codes.LastOrDefault(c => c.To == to).Code;
        }
    }

    public class User
    {
        public long Id;
        public string Mobile, Email, Password, NickName, Avatar, MzNumber, OpenId;

        public string Account => Mobile ?? Email;
    }

    public partial class Server
    {
        public const string AccountNotExist = "该用户名不存在,请重新输入";
        public const string WrongPassword = "密码错误,请重新输入";
        public const string WrongCode = "验证码错误";
        public const string BadToken = "令牌无效";

        private const string Register = "0", ResetPassword = "2", BindPhone = "4", BindWechat = "10", BindEmail = "11";

        private readonly Random random = new Random();
        private readonly List<User> users = new List<User>();
        private readonly Dictionary<(string To, string Purpose), string> pendingCodes = new Dictionary<(string, string), string>();
        private readonly Dictionary<string, (string To, string Purpose)> tokens = new Dictionary<string, (string, string)>();

        public Outbox Outbox { get; } = new Outbox();

        private void RegisterAccounts()
        {
            routes["/user/getVerifyCode"] = r => SendCode(r.Query["mobileNumber"], r.Query["requestedType"]);
            routes["/user/email/getCode"] = r => SendCode(r.Query["email"], r.Query["requestedType"]);
            routes["/user/comparedVerifyCode"] = r => CheckCode(r.Query["mobileNumber"], r.Query["requestedType"], r.Query["verifyCode"]);
            routes["/user/email/comparedVerifyCode"] = r => CheckCode(r.Query["email"], r.Query["requestedType"], r.Query["verifyCode"]);
            routes["/user/register"] = MobileRegister;
            routes["/user/email/register"] = EmailRegister;
            routes["/user/login"] = r => Login(JObject.Parse(r.Text), "mobileNumber");
            routes["/user/email/login"] = r => Login(JObject.Parse(r.Text), "email");
            routes["/user/logOut"] = r => FindUser(r.Query["mobileNumber"]) == null ? Fail(AccountNotExist) : Ok();
            routes["/user/modifyPWD"] = r => ModifyPassword(JObject.Parse(r.Text), "mobileNumber");
            routes["/user/email/modifyPWD"] = r => ModifyPassword(JObject.Parse(r.Text), "email");
            routes["/user/bindAccount"] = r => ChangeAccount(r, true);
            routes["/user/updateAccount"] = r => ChangeAccount(r, false);
            routes["/user/queryUserInfo"] = QueryUserInfo;
            routes["/group/getAccountInfo"] = r => Ok(AccountInfo(FindUser(r.Query["account"])));
        }

        private User FindUser(string account)
        {
            if (string.IsNullOrEmpty(account)) return null;
            return users.FirstOrDefault(u => u.Mobile == account || u.Email == account);
        }

        /// <summary>The logged-in account that the client's HttpHelper sends in a header.</summary>
        private User Caller(Request request) => FindUser(Uri.UnescapeDataString(request.Headers["X-Account"] ?? ""));

        /// <summary>The client asks for a register code with type 0 and checks it with type 1.</summary>
        private static string Purpose(string requestedType) => requestedType == "1" ? Register : requestedType ?? "";

        private object SendCode(string to, string requestedType)
        {
            if (string.IsNullOrEmpty(to)) return Fail("号码不能为空");
            string purpose = Purpose(requestedType);
            bool known = FindUser(to) != null;
            if (purpose == Register && known) return Fail("该账号已注册");
            if (purpose == ResetPassword && !known) return Fail(AccountNotExist);
            if ((purpose == BindPhone || purpose == BindEmail) && known) return Fail("该账号已被绑定");
            string code = random.Next(100000, 1000000).ToString();
            pendingCodes[(to, purpose)] = code;
            Outbox.Send(to, purpose, code);
            return Ok();
        }

        /// <summary>Takes the code if it is the one sent for the purpose; an empty purpose takes any purpose's code.</summary>
        private string UseCode(string to, string purpose, string code)
        {
            var match = pendingCodes.FirstOrDefault(p => p.Key.To == to && (purpose == "" || p.Key.Purpose == purpose) && p.Value == code);
            if (match.Value == null || string.IsNullOrEmpty(code)) return null;
            pendingCodes.Remove(match.Key);
            return match.Key.Purpose;
        }

        private object CheckCode(string to, string requestedType, string code)
        {
            string purpose = UseCode(to ?? "", Purpose(requestedType), code);
            if (purpose == null) return Fail(WrongCode);
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = (to, purpose);
            return Ok(new { token });
        }

        /// <summary>A token is good once, for the account and purpose it was given for.</summary>
        private bool UseToken(string token, string to, string purpose)
        {
            if (token == null || !tokens.TryGetValue(token, out var owner) || owner.To != to || owner.Purpose != purpose) return false;
            tokens.Remove(token);
            return true;
        }

        private object MobileRegister(Request request)
        {
            var upload = Upload(request, "data1");
            string avatar = upload.Data != null && upload.Data.Length > 0 ? StoreFile(upload.FileName, upload.Data) : null;
            var body = upload.Params;
            return AddUser((string)body["mobileNumber"], null, (string)body["password"], (string)body["nickName"], (string)body["token"], avatar);
        }

        private object EmailRegister(Request request)
        {
            var body = JObject.Parse(request.Text);
            return AddUser(null, (string)body["email"], (string)body["password"], (string)body["nickName"], (string)body["token"], null);
        }

        private object AddUser(string mobile, string email, string password, string nickName, string token, string avatar)
        {
            string account = mobile ?? email;
            if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password)) return Fail("参数错误");
            if (FindUser(account) != null) return Fail("该账号已注册");
            if (!UseToken(token, account, Register)) return Fail(BadToken);
            var user = new User
            {
                Id = users.Count + 1, Mobile = mobile, Email = email, Password = password, NickName = nickName,
                Avatar = avatar, MzNumber = (10000000 + users.Count + 1).ToString()
            };
            users.Add(user);
            return Ok(UserData(user));
        }

        private object UserData(User user) => new
        {
            mobileNumber = user.Mobile, mobile = user.Mobile, nickName = user.NickName, groupName = CompanyName(user),
            email = user.Email, avatar = FileUrl(user.Avatar), mzNumber = user.MzNumber, userType = user.OpenId == null ? "1" : "2"
        };

        /// <summary>Login and password bodies are JSON: the account under its key, the password and (to change it) the token.</summary>
        private object Login(JObject body, string accountKey)
        {
            var user = FindUser((string)body[accountKey]);
            string password = (string)body["password"];
            if (user == null) return Fail(AccountNotExist);
            if (user.Password != password) return Fail(WrongPassword);
            return Ok(UserData(user));
        }

        private object ModifyPassword(JObject body, string accountKey)
        {
            string account = (string)body[accountKey], password = (string)body["password"], token = (string)body["token"];
            var user = FindUser(account);
            if (user == null) return Fail(AccountNotExist);
            if (string.IsNullOrEmpty(password)) return Fail("参数错误");
            if (!UseToken(token, account, ResetPassword)) return Fail(BadToken);
            user.Password = password;
            return Ok();
        }

        /// <summary>Binds (no phone or e-mail yet) or changes the caller's phone (type 1) or e-mail (type 2) with the code sent to it.</summary>
        private object ChangeAccount(Request request, bool bind)
        {
            var user = Caller(request);
            if (user == null) return Fail(AccountNotExist);
            var body = JObject.Parse(request.Text);
            string account = (string)body["accountNumber"];
            bool phone = (int?)body["type"] == 1;
            if (string.IsNullOrEmpty(account)) return Fail("参数错误");
            if (bind != ((phone ? user.Mobile : user.Email) == null)) return Fail(bind ? "已绑定，请使用修改" : "尚未绑定");
            if (FindUser(account) != null) return Fail("该账号已被绑定");
            if (UseCode(account, phone ? BindPhone : BindEmail, (string)body["authCode"]) == null) return Fail(WrongCode);
            if (phone) user.Mobile = account; else user.Email = account;
            return Ok();
        }

        private object QueryUserInfo(Request request)
        {
            var user = FindUser(request.Query["mobileNumber"]);
            return user == null ? Fail(AccountNotExist) : Ok(UserData(user));
        }
    }
}
