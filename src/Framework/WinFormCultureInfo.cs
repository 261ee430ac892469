/*
 * Registers or removes a client language tag through one shared proxy, passing "0" when adding and
 * "1" when deleting.
 */
namespace Framework
{
    public static class WinFormCultureInfo
    {
        private static i6.BusinessFacade.Common.CommonFacadeProxy _commonProxy = new i6.BusinessFacade.Common.CommonFacadeProxy();
        public static void AddClientLanguageInfo(string languageTag)
        {
            _commonProxy.SetLanguageInof(languageTag, "0");
        }
        public static void DeleteClientLanguageInfo(string languageTag)
        {
            _commonProxy.SetLanguageInof(languageTag, "1");
        }
    }
}
