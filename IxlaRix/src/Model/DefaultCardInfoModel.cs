namespace IxlaRix.Model
{
    public class DefaultCardInfoModel
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string attributeName { get; set; }
        /// <summary>
        /// 属性英文名称
        /// </summary>
        public string attributeNameEn { get; set; }
    }
}
