/*
 * Internal Json.NET body for binding a WeChat identity to a mobile number, sending openId and
 * token together with the verification code, nickname and avatar.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class WechatBindingModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("openId")]
        public string OpenId { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// Json.NET writes properties in declaration order by default, so verifyCode comes last in
        /// the body.
        /// </summary>
        [JsonProperty("verifyCode")]
        public string VerifyCode { get; set; }

    }
}
