/*
 * Holds a card recognition reply: BusinessCardInfo entries, an image as Base64 text, an angle that
 * is null when absent, and a request id.
 */
namespace IxlaRix.Model
{
    public class TencentBusinessCardResult
    {
        public BusinessCardInfo[] BusinessCardInfos { get; set; }
        public string RetImageBase64 { get; set; }
        public float? Angle { get; set; }
        public string RequestId { get; set; }
    }


}
