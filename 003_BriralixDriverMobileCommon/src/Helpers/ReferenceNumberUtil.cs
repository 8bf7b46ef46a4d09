using System;
using System.Linq;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.Common.Helpers
{
    /// <summary>
    /// Reads numbers out of a load's reference numbers.
    /// </summary>
    public static class ReferenceNumberUtil
    {
        /// <summary>
        /// The load's pickup number: the first reference marked as one, or empty when none is.
        /// </summary>
        public static string CalculatePickupNumber(MoveDetail moveDetail)
        {
            var pickupReference = moveDetail?.referenceNumbers?.FirstOrDefault(reference =>
                string.Equals(reference.isPickupNumber, "true", StringComparison.OrdinalIgnoreCase));
            return pickupReference?.referenceNumber ?? string.Empty;
        }
    }
}
