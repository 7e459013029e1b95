/*
 * Internal Json.NET body for renaming a group, mapping the group ID and new name to the folderID
 * and folderNewName keys.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class ModifyGroupModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("folderID")]
        public string GroupId { get; set; }

        [JsonProperty("folderNewName")]
        public string GroupNewName { get; set; }
    }
}
