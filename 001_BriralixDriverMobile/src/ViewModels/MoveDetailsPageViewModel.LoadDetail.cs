/*
 * Gives the move details page a presentation model whose named properties read the model's own
 * fields and cannot be set. A few settable extras hold lane, check-call, stop and pending-change
 * data. A static helper builds the model from a MoveDetail and attaches the pending reference
 * number changes.
 */
using System.Collections.Generic;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel
    {
        /// <summary>
        /// The names PopulateLoadDetails reads the move by, over the move's own fields.
        /// </summary>
        public partial class LoadDetailPresentationModel
        {
            /// <summary>
            /// Both status names return the same field, so they can never differ.
            /// </summary>
            public string Status => status;
            public string DriverMobileStatus => status;
            public string LaneNumber { get; set; }
            public bool CheckCallServiceRequired { get; set; }
            /// <summary>
            /// ExpectedStartTime, ExpectedArrivalDepartureTime and PickupDateTime all return
            /// pickupWindowStart.
            /// </summary>
            public string ExpectedStartTime => pickupWindowStart;
            public string ExpectedArrivalDepartureTime => pickupWindowStart;
            /// <summary>
            /// The end of the move comes from the end of the delivery window, while
            /// DeliveryDateTime below returns its start.
            /// </summary>
            public string ExpectedEndTime => deliveryWindowEnd;
            public string PickupLocationName => pickupAddressSite;
            public string PickupDateTime => pickupWindowStart;
            public string PickupLatitude => pickupLatitude;
            public string PickupLongitude => pickupLongitude;
            public string PuDisplayCode => pickupTimeZoneCode;
            public string DeliveryLocationName => deliveryAddressSite;
            public string DeliveryDateTime => deliveryWindowStart;
            public string DeliveryLatitude => deliveryLatitude;
            public string DeliveryLongitude => deliveryLongitude;
            public string DelDisplayCode => deliveryTimeZoneCode;
            /// <summary>
            /// These settable members are not aliases of any field and keep whatever callers
            /// assign.
            /// </summary>
            public MoveServicesList MoveServices { get; set; }
            public List<SimpleReferenceNumberChange> PendingReferenceNumberChanges { get; set; }
        }

        public static class LoadExtensions
        {
            /// <summary>The move as the details page shows it, with its pending reference number changes.</summary>
            public static LoadDetailPresentationModel ConvertMoveDetailToPresentation(MoveDetail load, List<SimpleReferenceNumberChange> referenceNumberChanges)
            {
                // The list is attached by reference, so later changes to the caller's list show
                // through PendingReferenceNumberChanges.
                return new LoadDetailPresentationModel(load) { PendingReferenceNumberChanges = referenceNumberChanges };
            }
        }
    }
}
