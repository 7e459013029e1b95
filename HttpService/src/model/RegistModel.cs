/*
 * Internal Json.NET body for mobile registration, sending mobile number, password, nickname and
 * token under camel-case keys that match the property names.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class RegistModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
