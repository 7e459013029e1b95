/*
 * Holds one page of the user's sent cards and is visible only inside the assembly. Each Data entry
 * names a card and its folder and links its thumbnail, front and back pictures and attachments.
 */
namespace IxlaRix.Model
{
    /// <summary>
    /// 我发出的分页搜索器
    /// </summary>
    class RecentCardModel
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public int DataCount { get; set; }
        public int PageCount { get; set; }
        public Data[] Datas { get; set; }

        /// <summary>
        /// Data is nested, so it doesn't clash with SharedCardModel.Data. It has no ShareToOther
        /// field.
        /// </summary>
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
            public string FromUser { get; set; }
            public string FrontPic { get; set; }
            public string BackPic { get; set; }
            public string[] Attachments { get; set; }
        }
    }

 

}
