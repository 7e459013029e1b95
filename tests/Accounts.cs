using System.Threading;
using HttpService;
using IxlaRix.Model;
using Xunit;

namespace IxlaRix.Tests
{
    /// <summary>The HttpService services as IxlaRix's ServiceHelper makes them, on the stand-in server, and registered test accounts.</summary>
    public static class Accounts
    {
        private static int next = (int)(System.DateTime.Now.Ticks % 10000000);

        public static ILoginService Login { get { ILoginService s = new LoginService(); s.Init(StandIn.Url); return s; } }
        public static IGroupService Group { get { IGroupService s = new GroupService(); s.Init(StandIn.Url); return s; } }
        public static IBusinessCardService Cards { get { IBusinessCardService s = new BusinessCardService(); s.Init(StandIn.Url); return s; } }
        public static IOrganizationService Organization { get { IOrganizationService s = new OrganizationService(); s.Init(StandIn.Url); return s; } }
        public static IMessageNoticeService Messages { get { IMessageNoticeService s = new MessageNoticeService(); s.Init(StandIn.Url); return s; } }

        private static readonly System.Collections.Generic.Dictionary<int, string> members = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>Member n of the stand-in's company Acme (1 is its admin, 2 and 3 are in Sales), registered on first use.</summary>
        public static string Member(int n)
        {
            lock (members)
            {
                if (!members.ContainsKey(n)) members[n] = Register(phone: "1370000000" + n);
                return members[n];
            }
        }

        public static string NewPhone() => "139" + Interlocked.Increment(ref next).ToString("D8");

        public static string NewEmail() => "u" + Interlocked.Increment(ref next) + "@example.com";

        /// <summary>Asks for a code for the number and purpose and returns the one the stand-in "sent".</summary>
        public static string Code(string number, string requestedType)
        {
            var sent = Login.GetVerifyCode<object>(number, requestedType);
            Assert.Equal("True", sent.Result);
            return StandIn.Server.Outbox.LastCode(number);
        }

        /// <summary>Registers a phone account as RegisterViewModel and ImproveProfileViewModel do.</summary>
        public static string Register(string password = "secret1", string avatar = null, string phone = null)
        {
            phone = phone ?? NewPhone();
            var token = Login.CheckVerifyCode<CheckVerifyCodeModel>(phone, Code(phone, "0"), VerifyCodeType.Regist).Data.token;
            var registered = Login.MobileRegist<RegistSucModel>(phone, "Nick" + phone, password, avatar ?? StandIn.CardImage("avatar"), token);
            Assert.Equal("True", registered.Result);
            return phone;
        }
    }
}
