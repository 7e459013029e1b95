/*
 * Pairs a session key with the URL of a WeChat QR code.
 */
namespace IxlaRix.Model
{
    public class WechatQRCodeInfo
    {
        public string SessionKey { get; set; }

        public string Url { get; set; }
    }
}
