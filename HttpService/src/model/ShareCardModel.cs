/*
 * Internal Json.NET body for sharing cards with folders, users or organization groups, and for
 * removing users from a share; each list is a string array.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class ShareCardModel
    {
        /// <summary>
        /// FolderId holds several folder IDs even though its name is singular, and it is written as
        /// "folderIdArray".
        /// </summary>
        [JsonProperty("folderIdArray")]
        public string[] FolderId { get; set; }

        [JsonProperty("mobileNumber")]
        public string Number { get; set; }

        [JsonProperty("cardIDArray")]
        public string[] CardIdArray { get; set; }

        [JsonProperty("userNameArray")]
        public string[] UserNameArray { get; set; }

        [JsonProperty("userIDArray")]
        public string[] UserIdArray { get; set; }

        [JsonProperty("delUserIDArray")]
        public string[] DelUserIdArray { get; set; }

        /// <summary>
        /// GroupIdArray is written under the key "orgIDArray".
        /// </summary>
        [JsonProperty("orgIDArray")]
        public string[] GroupIdArray { get; set; }

        [JsonProperty("remark")]
        public string Remark { get; set; }
    }
}
