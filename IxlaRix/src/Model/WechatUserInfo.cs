/*
 * Holds a WeChat user's NickName, Openid, Headimgurl and Token, visible only inside the assembly.
 */
namespace IxlaRix.Model
{
    class WechatUserInfo
    {
        public string NickName { get; set; }

        public string Openid { get; set; }

        public string Headimgurl { get; set; }

        public string Token { get; set; }
    }
}
