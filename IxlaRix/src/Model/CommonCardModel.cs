/*
 * One page of card results: the page index and size, the total number of records and pages, and
 * the cards on that page. Each card row is flat strings, including creation time, folder, picture
 * names and an attachment list.
 */
namespace IxlaRix.Model
{
    /// <summary>
    /// It has no access modifier, so the type is internal and visible only inside this assembly.
    /// </summary>
    class CommonCardModel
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
            public string JobTitle { get; set; }
            public string Contact { get; set; }
            public string Mobile { get; set; }
            public string Email { get; set; }
            public string Address { get; set; }
            public string Remark { get; set; }
            public string CreateTime { get; set; }
            public string Message { get; set; }
            public string FromUser { get; set; }
            public string FolderName { get; set; }
            public string FolderId { get; set; }
            public string FrontPic { get; set; }
            public string BackPic { get; set; }
            public string[] Attachments { get; set; }
        }
    }
}
