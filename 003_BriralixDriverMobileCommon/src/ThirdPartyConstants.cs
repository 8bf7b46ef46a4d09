/*
 * Compile-time constants for third-party integrations: an API key, the English locale code, one
 * app identifier per platform, and an AppsFlyer developer key.
 */
namespace Briralix.DriverMobile.Common
{
    public static class ThirdPartyConstants
    {   
        public const string API_AI_KEY_ENG = "YOUR_API_AI_KEY";
        
        public const string LANGUAGE_LOCALE_ENG = "en-US";
        
        public const string AppId_iOS = "YOUR_IOS_APP_ID";
        
        public const string AppId_Android = "YOUR_ANDROID_APP_ID";
        
        public const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    }
}
