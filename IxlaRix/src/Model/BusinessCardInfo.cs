/*
 * One recognised card field, a label and its value, with an optional box whose four coordinates
 * may each be null.
 */
namespace IxlaRix.Model
{
    public class BusinessCardInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public ItemCoord ItemCoord { get; set; }
    }

    public class ItemCoord
    {
        public long? X { get; set; }
        public long? Y { get; set; }
        public long? Width { get; set; }
        public long? Height { get; set; }
    }
}
