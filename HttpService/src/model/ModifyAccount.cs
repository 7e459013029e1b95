/*
 * Internal Json.NET body for changing an account: the new account, its verification code and an
 * integer account type.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class ModifyAccount
    {
        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }

        [JsonProperty("authCode")]
        public string AuthCode { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }
    }
}
