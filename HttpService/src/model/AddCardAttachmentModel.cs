/*
 * Json.NET payload for adding a card attachment: the file content goes under "attachmentFile" and
 * a nested "params" object holds account, card ID and type.
 */
using Newtonsoft.Json;

namespace HttpService.model
{
    public class AddCardAttachmentModel
    {
        [JsonProperty("attachmentFile")]
        public string AttachFile { get; set; }

        [JsonProperty("params")]
        public Params Param { get; set; }
    }

    /// <summary>
    /// AddCardFileModel uses this class too, so renaming a JSON key here changes both request
    /// bodies.
    /// </summary>
    public class Params
    {
        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        [JsonProperty("cardID")]
        public string CardId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
