/*
 * Request body for adding a custom business card: the owner account, a target folder, a remark,
 * and a list of attributes.
 */
namespace HttpService.model
{
    public class AddBusinessCardInfoModel
    {
        public string mobileNumber { get; set; }
        public string folderID { get; set; }
        public string remark { get; set; }
        public Attributelist[] attributeList { get; set; }
    }

    public class Attributelist
    {
        public string attributeNameEn { get; set; }
        /// <summary>
        /// One attribute can carry several values, all under the same English attribute name.
        /// </summary>
        public string[] detailInfoArray { get; set; }
    }
}
