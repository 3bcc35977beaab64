/*
 * Stores the per-user check settings, each with a default, in a single shared instance that the
 * dialogs write and CheckProxy reads. The default strings are converted to the property's type, so
 * "10" becomes the integer 10.
 */
using System.Configuration;

namespace Proxy_Checker.Properties
{
    /// <summary>
    /// The user's check settings, read and written by the dialogs and read when a check starts.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that parallel CheckProxy calls can read it from many
        /// threads at once.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Seconds before a request through the proxy is abandoned and the proxy fails.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int ProxyTimeout
        {
            get { return (int)this["ProxyTimeout"]; }
            set { this["ProxyTimeout"] = value; }
        }

        /// <summary>
        /// Only "HTML check" and "HTTP response code check" are matched by CheckProxy; every other
        /// value runs the basic check.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Basic HTTP connect check")]
        public string SelectedCheckType
        {
            get { return (string)this["SelectedCheckType"]; }
            set { this["SelectedCheckType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://example.com/")]
        public string FullURLToRequestBasic
        {
            get { return (string)this["FullURLToRequestBasic"]; }
            set { this["FullURLToRequestBasic"] = value; }
        }

        /// <summary>
        /// Only "Does not contain" inverts the HTML match; any other value requires the text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Contains")]
        public string HTMLCheckType
        {
            get { return (string)this["HTMLCheckType"]; }
            set { this["HTMLCheckType"] = value; }
        }

        /// <summary>
        /// Matched as an exact, case-sensitive substring of the response body.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<html")]
        public string HTMLToCheckFor
        {
            get { return (string)this["HTMLToCheckFor"]; }
            set { this["HTMLToCheckFor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://example.com/")]
        public string FullURLToRequestHTML
        {
            get { return (string)this["FullURLToRequestHTML"]; }
            set { this["FullURLToRequestHTML"] = value; }
        }

        /// <summary>
        /// Compared with the numeric status code of the response.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public int HTTPCodeToCheckFor
        {
            get { return (int)this["HTTPCodeToCheckFor"]; }
            set { this["HTTPCodeToCheckFor"] = value; }
        }

        /// <summary>
        /// Only "Does not equal" inverts the comparison; any other value requires equality.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Equals")]
        public string HTTPCodeCheckType
        {
            get { return (string)this["HTTPCodeCheckType"]; }
            set { this["HTTPCodeCheckType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://example.com/")]
        public string FullURLToRequestHTTP
        {
            get { return (string)this["FullURLToRequestHTTP"]; }
            set { this["FullURLToRequestHTTP"] = value; }
        }
    }
}
