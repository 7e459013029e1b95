/*
 * Holds one page of cards shared with the user and is visible only inside the assembly. It has the
 * same paging fields and card shape as RecentCardModel, plus ShareToOther.
 */
namespace IxlaRix.Model
{
    /// <summary>
    /// 分享给我的
    /// </summary>
    class SharedCardModel
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int DataCount { get; set; }
        public int PageCount { get; set; }
        public Data[] Datas { get; set; }

        public class Data
        {
            public string Id { get; set; }
            public string CardId { get; set; }
            public string CardThumbUrl { get; set; }
            public string Name { get; set; }
            public string CompanyName { get; set; }
            public string FolderName { get; set; }
            public string FolderId { get; set; }
            public string Remark { get; set; }
            public string CreateTime { get; set; }
            /// <summary>
            /// ShareToOther is a string, not a bool, and nothing here interprets its values.
            /// </summary>
            public string ShareToOther { get; set; }
            public string FromUser { get; set; }
            public string FrontPic { get; set; }
            public string BackPic { get; set; }
            public string[] Attachments { get; set; }
        }
    }
}
