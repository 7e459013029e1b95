/*
 * Ids returned when a card is added; ListId is filled from the JSON field folderCardLinkId.
 */
using Newtonsoft.Json;
using System.Security.Claims;
using System.Xml.Serialization;

namespace IxlaRix.Model
{
    public class AddCardInfoResultModel
    {
        public string CardId { get; set; }
        [JsonProperty("folderCardLinkId")]
        public string ListId { get; set; }
    }
}
