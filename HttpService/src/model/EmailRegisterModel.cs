/*
 * Internal Json.NET body for email registration, carrying email, password, nickname and token
 * under matching camel-case keys.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class EmailRegisterModel
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get;  set; }

        [JsonProperty("nickName")]
        public string NickName { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
