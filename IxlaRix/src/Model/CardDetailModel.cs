/*
 * Card details for transfer: remark, share message, front and back pictures, attachments paired by
 * id and stored path, and a list of named attributes where each name holds an array of values.
 */
namespace IxlaRix.Model
{
    public class CardDetailModel
    {
        public string cardID { get; set; }
        public string remark { get; set; }
        public string shareMessage { get; set; }
        public AttributeItem[] attributeList { get; set; }
        public string frontPic { get; set; }
        public string backPic { get; set; }
        public Attachment[] attachments { get; set; }
    }

    public class AttributeItem
    {
        /// <summary>
        /// 项目名
        /// </summary>
        public string attributeNameEn { get; set; }
        /// <summary>
        /// 项目值的个数为0那么值为空即可
        /// </summary>
        public string[] detailInfoArray { get; set; }
    }

    public class Attachment
    {
        public string attachmentId { get; set; }
        public string cardAttachmentPath { get; set; }
    }
}
