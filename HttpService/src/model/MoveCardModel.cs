/*
 * Internal Json.NET body for moving a card between groups; the old and new group IDs map to
 * folderOldID and folderNewID.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class MoveCardModel
    {
        [JsonProperty("mobileNumber")]
        public string Number { get; set; }

        /// <summary>
        /// Written as one string under "cardIdStr".
        /// </summary>
        [JsonProperty("cardIdStr")]
        public string CardId { get; set; }

        [JsonProperty("folderOldID")]
        public string OldGroupId { get; set; }

        [JsonProperty("folderNewID")]
        public string NewGroupId { get; set; }
    }
}
