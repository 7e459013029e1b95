using System.Net;
using HttpService;
using IxlaRix.Model;
using Xunit;

namespace IxlaRix.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// These are the exact Msg texts a failed login must carry. They are compared for equality,
        /// so any change of wording, even in punctuation, on either side breaks these tests.
        /// </summary>
        private const string AccountNotExist = "该用户名不存在,请重新输入";
        private const string WrongPassword = "密码错误,请重新输入";

        [Fact]
        public void VerificationCodeGivesOneTimeToken()
        {
            // A fresh number guarantees that no code or account for it exists yet.
            string phone = Accounts.NewPhone();
            string code = Accounts.Code(phone, "0");
            Assert.Matches("^[0-9]{6}$", code);

            // The wrong code is chosen so it can never equal the real one: if the sent code
            // happens to be 000000, 111111 is tried instead.
            var wrong = Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, code == "000000" ? "111111" : "000000", VerifyCodeType.Regist);
            Assert.Equal("False", wrong.Result);
            var right = Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, code, VerifyCodeType.Regist);
            Assert.Equal("True", right.Result);
            Assert.False(string.IsNullOrEmpty(right.Data.token));
            // Sending the right code a second time fails, so a code is spent once it has been
            // checked successfully.
            Assert.Equal("False", Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, code, VerifyCodeType.Regist).Result);

            string email = Accounts.NewEmail();
            Assert.Equal("True", Accounts.Login.EmailGetCode<object>(email, VerifyCodeType.Regist).Result);
            // The email code is read from the outbox by address, just as phone codes are read by
            // number.
            var emailToken = Accounts.Login.EmailComparedVerifyCode<CheckVerifyCodeModel>(email, VerifyCodeType.Regist, StandIn.Server.Outbox.LastCode(email));
            Assert.Equal("True", emailToken.Result);
        }

        [Fact]
        public void RegisterByPhoneWithAvatarThenLogIn()
        {
            string avatar = StandIn.CardImage("face");
            string phone = Accounts.Register("pass123", avatar);

            var login = Accounts.Login.Login<LoginSucModel>(phone, "pass123");
            Assert.Equal("True", login.Result);
            Assert.Equal(phone, login.Data.MobileNumber);
            Assert.Equal("Nick" + phone, login.Data.NickName);
            // The avatar URL from login must serve the uploaded file byte for byte.
            Assert.Equal(System.IO.File.ReadAllBytes(avatar), new WebClient().DownloadData(login.Data.Avatar));
            Assert.Equal("True", Accounts.Login.Logout<object>(phone).Result);
        }

        [Fact]
        public void RegisterWithoutAvatarSendsTheDefaultPicture()
        {
            // ImproveProfileView with no picture chosen: the placeholder beside the program is sent.
            string phone = Accounts.NewPhone();
            // Accounts.Register is bypassed here because it would swap a null avatar for a
            // generated card image.
            string token = Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, Accounts.Code(phone, "0"), VerifyCodeType.Regist).Data.token;
            Assert.Equal("True", Accounts.Login.MobileRegist<RegistSucModel>(phone, "n", "p1", null, token).Result);
            string avatar = Accounts.Login.Login<LoginSucModel>(phone, "p1").Data.Avatar;
            // The expected bytes are Image/timg.jpg under the test run's base directory.
            Assert.Equal(System.IO.File.ReadAllBytes(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Image", "timg.jpg")), new WebClient().DownloadData(avatar));
        }

        [Fact]
        public void RegisterByEmailThenLogIn()
        {
            string email = Accounts.NewEmail();
            Accounts.Login.EmailGetCode<object>(email, VerifyCodeType.Regist);
            string token = Accounts.Login.EmailComparedVerifyCode<CheckVerifyCodeModel>(email, VerifyCodeType.Regist, StandIn.Server.Outbox.LastCode(email)).Data.token;
            Assert.Equal("True", Accounts.Login.EmailRegister<object>(email, "mailpw", token, "Mail").Result);

            var login = Accounts.Login.EmailLogin<LoginSucModel>(email, "mailpw");
            Assert.Equal("True", login.Result);
            Assert.Equal(email, login.Data.Email);
        }

        [Fact]
        public void TokenIsGoodOnce()
        {
            string phone = Accounts.NewPhone();
            string token = Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, Accounts.Code(phone, "0"), VerifyCodeType.Regist).Data.token;
            string avatar = StandIn.CardImage("a");
            Assert.Equal("True", Accounts.Login.MobileRegist<RegistSucModel>(phone, "n", "p1", avatar, token).Result);

            string other = Accounts.NewPhone();
            // The other number gets a code of its own, so the failure below can only come from
            // reusing the spent token.
            Accounts.Code(other, "0");
            Assert.Equal("False", Accounts.Login.MobileRegist<RegistSucModel>(other, "n", "p1", avatar, token).Result);
        }

        [Fact]
        public void LoginFailuresGiveTheMessagesTheClientCompares()
        {
            string phone = Accounts.Register("right1");
            // A wrong password and an unknown phone or email must give two different messages, and
            // unknown accounts give the same one for phone and email.
            Assert.Equal(WrongPassword, Accounts.Login.Login<LoginSucModel>(phone, "wrong").Msg);
            Assert.Equal(AccountNotExist, Accounts.Login.Login<LoginSucModel>(Accounts.NewPhone(), "right1").Msg);
            Assert.Equal(AccountNotExist, Accounts.Login.EmailLogin<LoginSucModel>(Accounts.NewEmail(), "right1").Msg);
        }

        [Fact]
        public void ResetPasswordWithToken()
        {
            string phone = Accounts.Register("old111");
            // Type "2" goes with VerifyCodeType.ModifyPassword, where "0" went with Regist.
            string token = Accounts.Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, Accounts.Code(phone, "2"), VerifyCodeType.ModifyPassword).Data.token;
            Assert.Equal("True", Accounts.Login.ModifyPassword<object>(phone, "new222", token).Result);
            // The old password now gives WrongPassword rather than AccountNotExist, so the account
            // itself is kept.
            Assert.Equal(WrongPassword, Accounts.Login.Login<LoginSucModel>(phone, "old111").Msg);
            Assert.Equal("True", Accounts.Login.Login<LoginSucModel>(phone, "new222").Result);
            // The reset token is spent after one use.
            Assert.Equal("False", Accounts.Login.ModifyPassword<object>(phone, "again3", token).Result);

            string email = Accounts.NewEmail();
            Accounts.Login.EmailGetCode<object>(email, VerifyCodeType.Regist);
            string registerToken = Accounts.Login.EmailComparedVerifyCode<CheckVerifyCodeModel>(email, VerifyCodeType.Regist, StandIn.Server.Outbox.LastCode(email)).Data.token;
            Accounts.Login.EmailRegister<object>(email, "old111", registerToken, "Mail");
            // A second code goes to the same address; LastCode gives the newest one, so the reset
            // token comes from the reset code and not from the registration code.
            Accounts.Login.EmailGetCode<object>(email, VerifyCodeType.ModifyPassword);
            string resetToken = Accounts.Login.EmailComparedVerifyCode<CheckVerifyCodeModel>(email, VerifyCodeType.ModifyPassword, StandIn.Server.Outbox.LastCode(email)).Data.token;
            Assert.Equal("True", Accounts.Login.EmailModifyPwd<object>(email, "new222", resetToken).Result);
            Assert.Equal("True", Accounts.Login.EmailLogin<LoginSucModel>(email, "new222").Result);
        }

        [Fact]
        public void BindThenChangeEmailAndQueryUser()
        {
            string phone = Accounts.Register();
            // A new phone account belongs to no company, so GetAccountInfo returns an empty array.
            Assert.Empty(Accounts.Group.GetAccountInfo<AccountInfoModel[]>(phone).Data);

            string email = Accounts.NewEmail();
            // No code has been sent to this address yet, so any code must fail.
            Assert.Equal("False", Accounts.Login.BindAccount<object>(email, "000000", 2, phone).Result);
            Assert.Equal("True", Accounts.Login.BindAccount<object>(email, Accounts.Code(email, "11"), 2, phone).Result);
            Assert.Equal(email, Accounts.Login.QueryUserInfo<HttpService.model.UserInfoModel>(phone).Data.Email);

            string newEmail = Accounts.NewEmail();
            Assert.Equal("True", Accounts.Login.UpdateAccount<object>(newEmail, Accounts.Code(newEmail, "11"), 2, phone).Result);
            var user = Accounts.Login.QueryUserInfo<HttpService.model.UserInfoModel>(phone).Data;
            Assert.Equal(newEmail, user.Email);
            // After the change, the new address logs in with Register's default password
            // "secret1".
            Assert.Equal("True", Accounts.Login.EmailLogin<LoginSucModel>(newEmail, "secret1").Result);
            // The replaced address no longer names any account.
            Assert.Equal(AccountNotExist, Accounts.Login.EmailLogin<LoginSucModel>(email, "secret1").Msg);
        }
    }
}
