/*
 * Enumerations selecting a business card list, a shared-list direction or a language; each is
 * numbered from zero in declaration order.
 */
using HttpService.model;
using MToolKit.Helper;
using Newtonsoft.Json;

namespace HttpService
{
    public enum BusinessCardTypeEnum
    {
        Group,
        Personal,
        Recycle
    }

    public enum SharedTypeEnum
    {
        MyShared,
        OtherShared
    }

    public enum LanguageEnum
    {
        CN,

        EN
    }
}
