/*
 * OrganizeSearchModel carries the paging numbers and one page of OrganizeMemberInfoModel entries.
 * Each entry has contact fields, a group, a user name, a bind date, an id and an MzNumber.
 */
namespace IxlaRix.Model
{
    /// <summary>
    /// 分页搜索组织
    /// </summary>
    public class OrganizeSearchModel
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int DataCount { get; set; }
        /// <summary>
        /// Item and page totals each come in two properties, and nothing here keeps them in step.
        /// </summary>
        public int TotalItemCount { get; set; }
        public int PageCount { get; set; }
        public int TotalPageCount { get; set; }
        public int PageSizeCurr { get; set; }
        public OrganizeMemberInfoModel[] Datas { get; set; }
    }

    /// <summary>
    /// 组织成员信息
    /// </summary>
    public class OrganizeMemberInfoModel
    {
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public string GroupName { get; set; }
        public string UserName { get; set; }
        public string BindDate { get; set; }
        public string Id { get; set; }
        public string MzNumber { get; set; }
    }
}
