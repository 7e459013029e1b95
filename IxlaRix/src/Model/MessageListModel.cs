/*
 * Holds one page of messages with its paging counters. Each MessageListData links a message id,
 * its content and its type to a card id, all as strings.
 */
namespace IxlaRix.Model
{
    public class MessageListModel
    {
        public int pageIndex { get; set; }

        public int pageSize { get; set; }

        public int dataCount { get; set; }

        public int pageCount { get; set; }

        public MessageListData[] datas { get; set; }
    }

    public class MessageListData
    {
        public string messageId { get; set; }

        public string messageContent { get; set; }

        public string messageType { get; set; }

        public string cardId { get; set; }
    }
}
