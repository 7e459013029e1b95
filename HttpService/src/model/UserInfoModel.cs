/*
 * Json.NET shape of a user account record: mobile number, email, password, nickname, group name,
 * avatar, user type and one more number field.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    public class UserInfoModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// The property is spelled NikeName but reads and writes the JSON key "nickName".
        /// </summary>
        [JsonProperty("nickName")]
        public string NikeName { get; set; }

        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// UserType is a string here, while ModifyAccount sends its type as an int.
        /// </summary>
        [JsonProperty("userType")]
        public string UserType { get; set; }

        [JsonProperty("mzNumber")]
        public string MzNumber { get; set; }
    }
}
