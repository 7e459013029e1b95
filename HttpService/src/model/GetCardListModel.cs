/*
 * Internal Json.NET body for card list and search requests, combining the account, group, search
 * text, list type and paging values.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    class GetCardListModel
    {
        [JsonProperty("mobileNumber")]
        public string Number { get; set; }

        /// <summary>
        /// GroupId is a string, while the list type, paging and folder fields are ints.
        /// </summary>
        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("searchCondition")]
        public string SearchCondition { get; set; }

        /// <summary>
        /// GroupType is an int, so an enum value must be cast to its ordinal before it is assigned
        /// here.
        /// </summary>
        [JsonProperty("type")]
        public int GroupType { get; set; }

        [JsonProperty("pageIndex")]
        public int PageIndex { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("folderId")]
        public int FolderId { get; set; }
    }
}
