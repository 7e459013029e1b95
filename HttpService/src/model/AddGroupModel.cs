/*
 * Internal Json.NET body for creating a group; the group properties are written under folder-based
 * keys, parentFolderID and folderName.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class AddGroupModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("parentFolderID")]
        public string ParentGroupId { get; set; }

        [JsonProperty("folderName")]
        public string GroupName { get; set; }
    }
}
