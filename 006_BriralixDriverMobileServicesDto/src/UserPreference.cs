/*
 * A user's stored preferences and identity: name and contact details, tenant, currency, language
 * and system of measure. The currency and language appear as codes paired with display names.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using System.Collections.Generic;

    public class UserPreference
    {
        public int userId { get; set; }

        public string username { get; set; }

        public string email { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public string phoneNumber { get; set; }

        public bool isActive { get; set; }

        public string preferredCurrencyCode { get; set; }

        /// <summary>
        /// The two names and the role list are typed as object, so their values are held without a
        /// fixed shape.
        /// </summary>
        public object preferredCurrencyName { get; set; }

        public string preferredLanguageCode { get; set; }

        public object preferredLanguageName { get; set; }

        public int tenantId { get; set; }

        public List<object> partnerApplicationRoles { get; set; }

        public string preferredSystemOfMeasure { get; set; }
    }
}
