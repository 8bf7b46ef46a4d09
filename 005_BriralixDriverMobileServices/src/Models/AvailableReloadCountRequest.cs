using System;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Request to get available reload counts e.g.
    /// {
    ///		"OriginLocations": [
    ///			{
    ///				"Latitude": null,Longitude": null, "Location": "Chicago",Radius": 5.0,Unit": "Miles"
    ///			}
    ///		],
    ///		"PickupDate": {
    ///			"Min": "2019/10/31","Max": "2019/11/9"
    ///		},
    ///		"EquipmentCategory": [
    ///			"DryVan",
    ///			"Flatbed"
    ///		],
    ///		"PartnerIdentifier": "DriverMobileHV-111222"
    /// }
    /// </summary>
    public class AvailableReloadCountRequest
    {
        /// <summary>
        /// Gets or Sets Origin requests
        /// </summary>
        public LaneSearchFilter[] OriginLocations { get; set; }

        /// <summary>
        /// Gets or sets PickupDate requests
        /// </summary>
        public Range<DateTime?> PickupDate { get; set; }

        /// <summary>
        /// Gets or sets equipment category request
        /// </summary>
        public string[] EquipmentCategory { get; set; }

        /// <summary>
        /// Gets or sets the partner id
        /// </summary>
        public string PartnerIdentifier { get; set; }
    }
}
