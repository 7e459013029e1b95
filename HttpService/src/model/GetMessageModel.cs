/*
 * Json.NET body for fetching one page of messages for an account, with page index and page size as
 * integers.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    public class GetMessageModel
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("pageIndex")]
        public int PageIndex { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
