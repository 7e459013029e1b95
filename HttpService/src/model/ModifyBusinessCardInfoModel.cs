/*
 * Json.NET body for uploading changes to a custom card, reusing the Attributelist type from the
 * add-card model.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    //上传修改数据部分
    public class ModifyBusinessCardInfoModel
    {
        [JsonProperty("mobileNumber")]
        public string mobileNumber { get; set; }

        /// <summary>
        /// The property named folderID is written to JSON as "cardID", so whatever it holds is sent
        /// as the card identifier.
        /// </summary>
        [JsonProperty("cardID")]
        public string folderID { get; set; }

        [JsonProperty("remark")]
        public string remark { get; set; }

        [JsonProperty("shareMessage")]
        public string ShareMessage { get; set; }

        [JsonProperty("attributeList")]
        public Attributelist[] attributeList { get; set; }
    }
}
