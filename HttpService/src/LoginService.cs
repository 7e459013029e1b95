/*
 * Sends the client's account requests to one server: version check, mobile and email sign-up,
 * verification codes, login and logout, password changes, chat-app QR-code login and binding, and
 * account binding. Each request method joins the static prefix set by Init to a fixed path. It
 * then sends URL-encoded values in a query string by GET, or a body serialized to JSON by POST,
 * and returns the helper's typed response. Mobile registration instead goes through a file-upload
 * helper. Every request method is an explicit ILoginService implementation, so callers reach them
 * only through the interface, and Init must run before any of them.
 */
using HttpService.model;
using MToolKit.Helper;
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace HttpService
{
    public class LoginService : ILoginService
    {
        /// <summary>
        /// Static, so one Init call sets the server address for every LoginService instance, and a
        /// later Init replaces it for all of them. Each path appended to it starts with a slash, so
        /// an address that already ends in a slash produces a double slash in every request.
        /// </summary>
        private static string prefix="";
        void ILoginService.Init(string address)
        {
            prefix = address;
        }

        #region 接口定义   

        /// <summary>
        /// No parameters are sent: param stays empty, so the address ends in a bare question mark.
        /// </summary>
        HttpHelper.ResponseContent<T> ILoginService.QueryNewVer<T>()
        {
            try
            {
                string param = string.Empty;
                string address = prefix +"/client/queryNewVersion?"+param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                // Any exception raised while building or sending the request is rethrown as a new
                // plain Exception that carries only the original message. Every request method in
                // this class wraps failures the same way.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// The type argument is sent as the caller's own string, URL-encoded. It is not mapped
        /// through GetStringByVerifyCodeType, as the check and email methods map theirs.
        /// </summary>
        HttpHelper.ResponseContent<T> ILoginService.GetVerifyCode<T>(string number, string type,LanguageEnum language)
        {
            try
            {
                // Both values are URL-encoded, so a number given as "+1 555" is sent as
                // mobileNumber=%2B1+555.
                string param = string.Format
                    ("mobileNumber={0}&requestedType={1}", WebUtility.UrlEncode(number), WebUtility.UrlEncode(type));
                string address = prefix+"/user/getVerifyCode?"+param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Maps the purpose of a verification code to the value sent as requestedType: Regist gives
        /// "1" and ModifyPassword gives "2". Any other value returns an empty string, so the
        /// parameter is sent with no value. Callers insert the result without URL-encoding, since
        /// it holds only a digit or nothing.
        /// </summary>
        string GetStringByVerifyCodeType(VerifyCodeType type)
        {
            string requestedType = "";
            switch (type)
            {
                case VerifyCodeType.Regist:
                    requestedType = "1";
                    break;
                case VerifyCodeType.ModifyPassword:
                    requestedType = "2";
                    break;
            }
            return requestedType;
        }
       HttpHelper.ResponseContent<T> ILoginService.CheckVerifyCode<T>(string mobileNumber, string verifyCode, VerifyCodeType type)
        {
            try
            {
                // For ModifyPassword the query reads
                // mobileNumber=...&requestedType=2&verifyCode=..., with the number and the code
                // URL-encoded and the mapped digit inserted as is.
                string requestedType = GetStringByVerifyCodeType(type);
                string param = string.Format
                    ("mobileNumber={0}&requestedType={1}&verifyCode={2}", WebUtility.UrlEncode(mobileNumber), requestedType, WebUtility.UrlEncode(verifyCode));
                string address =prefix+ "/user/comparedVerifyCode?"+param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        HttpHelper.ResponseContent<T> ILoginService.MobileRegist<T>(string mobileNumber, string nickName, string password, string avatarPath, string token)
        {
            try
            {
                string address =prefix+ "/user/register";
                // The registration token travels inside the JSON metadata. The avatar path is not
                // part of the model and is passed to the upload helper separately.
                var register = new RegistModel
                {
                    MobileNumber=mobileNumber,
                    NickName=nickName,
                    Password=password,
                    Token=token
                };
                // Without a chosen picture the default avatar beside the program is sent.
                string path = string.IsNullOrEmpty(avatarPath) ? System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Image\\timg.jpg") : avatarPath;
               var json=Newtonsoft.Json.JsonConvert.SerializeObject(register);
                // This request goes through the file-upload helper rather than HttpHelper. It
                // passes the address, the image path, the JSON text and an empty string.
                return UploadFiles.HttpUpLoadFile<T>(address, path, json, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.ModifyPassword<T>(string mobileNumber, string newPassword, string token)
        {
            try
            {
                // An anonymous object serializes with its property names as written, giving
                // {"mobileNumber":...,"password":...,"token":...}, so the new password travels
                // under the key "password".
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { mobileNumber, password = newPassword, token });
                string address = prefix+"/user/modifyPWD";
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.Login<T>(string mobileNumber, string password)
        {
            try
            {
                // The credentials go in the POST body as {"mobileNumber":...,"password":...}, not
                // in the query string.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { mobileNumber, password });
                string address = prefix+"/user/login";
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.Logout<T>(string number)
        {
            try
            {
                // Logout identifies the account only by its number in the query string.
                string param = string.Format
                    ("mobileNumber={0}", WebUtility.UrlEncode(number));
                string address = prefix+"/user/logOut?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.GetWechatLoginQRCode<T>()
        {
            try
            {
                string address = prefix+"/user/queryWXQRCode";
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.GetWechatUserInfo<T>(string sessionKey)
        {
            try
            {
                // The parameter name is sent all in lower case, sessionkey, exactly as written
                // here.
                string param = string.Format
                  ("sessionkey={0}",WebUtility.UrlEncode(sessionKey));
                string address = prefix + "/user/queryWXUserInfo?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.WechatLoginCheckUser<T>(string openId, string token)
        {
            try
            {
                // The open id and the token both go in the query string, each URL-encoded.
                string param = string.Format
                    ("openid={0}&token={1}", WebUtility.UrlEncode(openId),WebUtility.UrlEncode(token));
                string address =prefix+ "/user/WXLogin?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.WechatBindingMobile<T>(string openId, string token, string mobileNumber, string verifyCode, string nickName,string avatar)
        {
            try
            {
                string address = prefix + "/user/WXRegister";
                // WechatBindingModel's JsonProperty attributes fix the keys mobileNumber, openId,
                // token, nickName, avatar and verifyCode. Avatar is sent as a plain string value
                // here, not as an uploaded file as in MobileRegist.
                var body = new WechatBindingModel
                {
                    MobileNumber=mobileNumber,
                    NickName=nickName,
                    OpenId=openId,
                    Token=token,
                    Avatar=avatar,
                    VerifyCode=verifyCode
                };
                var json=Newtonsoft.Json.JsonConvert.SerializeObject(body);
              
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.QueryUserInfo<T>(string mobileNumber)
        {
            try
            {
                string param = string.Format
                    ("mobileNumber={0}", WebUtility.UrlEncode(mobileNumber));
                string address = prefix+"/user/queryUserInfo?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.EmailGetCode<T>(string email, VerifyCodeType type)
        {
            try
            {
                // Email codes use the same enum mapping as CheckVerifyCode, so Regist sends
                // requestedType=1 and ModifyPassword sends requestedType=2.
                string requestedType = GetStringByVerifyCodeType(type);
                string param = string.Format
                    ("email={0}&requestedType={1}", WebUtility.UrlEncode(email),requestedType);
                string address = prefix+"/user/email/getCode?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.EmailComparedVerifyCode<T>(string email, VerifyCodeType type, string verifyCode)
        {
            try
            {
                string requestedType = GetStringByVerifyCodeType(type);
                string param = string.Format
                    ("email={0}&requestedType={1}&verifyCode={2}", WebUtility.UrlEncode(email),requestedType,WebUtility.UrlEncode(verifyCode));
                string address = prefix+"/user/email/comparedVerifyCode?" + param;
                return HttpHelper.Get<T>(address);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.EmailRegister<T>(string email, string password, string token, string nickName)
        {
            try
            {
                // getCode holds the registration body. Its JSON key names come from
                // EmailRegisterModel's serialization settings.
                var getCode = new EmailRegisterModel
                {
                    Email = email,
                    Password = password,
                    NickName = nickName,
                    Token=token
                };
                string address = prefix+"/user/email/register";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(getCode);
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.EmailModifyPwd<T>(string email, string password, string token)
        {
            try
            {
                // The body is posted as {"email":...,"password":...,"token":...}, with the new
                // password under the key "password".
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { email, password, token });
                string address = prefix+"/user/email/modifyPWD";
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.EmailLogin<T>(string email, string password)
        {
            try
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new { email, password });
                string address =prefix+ "/user/email/login";
                return HttpHelper.Post<T>(address, json);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.BindAccount<T>(string account, string authCode, int type,string token)
        {
            try
            {
                // The token is not part of this body. It goes to HttpHelper.Post as a separate
                // third argument, while the body carries only the account, the auth code and the
                // numeric type.
                var modifyAccount = new ModifyAccount
                {
                    AccountNumber = account,
                    AuthCode=authCode,
                    Type=type
                };
                string address = prefix + "/user/bindAccount";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(modifyAccount);
                return HttpHelper.Post<T>(address, json, token);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        HttpHelper.ResponseContent<T> ILoginService.UpdateAccount<T>(string account, string authCode, int type, string token)
        {
            try
            {
                // The body and the token are handled exactly as in BindAccount; the two methods
                // differ only in the path.
                var modifyAccount = new ModifyAccount
                {
                    AccountNumber = account,
                    AuthCode = authCode,
                    Type = type
                };
                string address = prefix + "/user/updateAccount";
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(modifyAccount);
                return HttpHelper.Post<T>(address, json, token);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion
    }
}
