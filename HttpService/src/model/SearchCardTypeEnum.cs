/*
 * Search scope for card queries; Zero takes ordinal 0, so Group starts at 1.
 */
namespace HttpService.model
{
    public enum SearchCardTypeEnum
    {
        Zero,
        Group,
        Shared,
        Other
    }
}
