/*
 * Keeps one load as a row in the local SQLite database, keyed by loadIdentifier, and is also the
 * load object passed around elsewhere: tasks carry it, LoadsList and RateConResult hold it, and
 * StarMoveTask reads and writes its position fields. Scalar values map straight to columns. Each
 * list is paired through TextBlob with a string column that stores it as text.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using SQLite;
    using System;
    using System.Collections.Generic;
    using Xamarin.Essentials;
    using SQLiteNetExtensions.Attributes;

    public class MoveDetail
    {
        /// <summary>
        /// The primary key, so only one row per identifier can exist. A second write with the same
        /// key either conflicts or replaces the first, depending on whether a plain insert or
        /// insert-or-replace is used.
        /// </summary>
        [PrimaryKey]
        public string loadIdentifier { get; set; }

        /// <summary>
        /// TextBlob names accessorialsBlobbed as the column holding this list as text. SQLite-Net
        /// Extensions fills and writes the pair in its with-children operations. The list itself
        /// gets no column.
        /// </summary>
        [TextBlob(nameof(accessorialsBlobbed))]
        public List<Accessorial> accessorials { get; set; }

        /// <summary>
        /// An ordinary string column. Because the attribute above refers to it through nameof,
        /// renaming it without updating the attribute fails to compile.
        /// </summary>
        public string accessorialsBlobbed { get; set; }

        /// <summary>
        /// Windows, actual times and coordinates are stored as text here, so any parsing happens
        /// where they are read. DeliveryTimeWindowStart below is the one real DateTime.
        /// </summary>
        public string pickupWindowStart { get; set; }

        public string pickupWindowEnd { get; set; }

        public double? distance { get; set; }

        public string distanceUnitOfMeasure { get; set; }

        public string pickupAddressSite { get; set; }

        public string pickupAddress { get; set; }

        public string pickupCity { get; set; }

        public string pickupState { get; set; }

        public string pickupCountry { get; set; }

        public string pickupPostalCode { get; set; }

        public string pickupLatitude { get; set; }

        public string pickupLongitude { get; set; }

        public string pickupActualArrival { get; set; }

        public string pickupActualDeparture { get; set; }

        public string deliveryWindowStart { get; set; }

        public string deliveryWindowEnd { get; set; }

        public string deliveryAddressSite { get; set; }

        public string deliveryAddress { get; set; }

        public string deliveryCity { get; set; }

        public string deliveryState { get; set; }

        public string deliveryCountry { get; set; }

        public string deliveryPostalCode { get; set; }

        public string deliveryLatitude { get; set; }

        public string deliveryLongitude { get; set; }

        public string deliveryActualArrival { get; set; }

        public string deliveryActualDeparture { get; set; }

        public string businessUnitCode { get; set; }

        public bool isIberianTrip { get; set; }

        public string PartnerIdentifier { get; set; }

        public bool isTravelOrder { get; set; }

        public bool? isPickUpDiscrepancy { get; set; }

        public bool? isDeliveryDiscrepancy { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value is stored and read as DateTime.MinValue.
        /// </summary>
        public DateTime DeliveryTimeWindowStart { get; set; }

        [TextBlob(nameof(orderRequirementsBlobbed))]
        public List<OrderRequirements> orderRequirements { get; set; }

        public string orderRequirementsBlobbed { get; set; }

        [TextBlob(nameof(stopRequirementsBlobbed))]
        public List<StopRequirements> stopRequirements { get; set; }

        public string stopRequirementsBlobbed { get; set; }

        /// <summary>
        /// This is a list of plain strings, while requirements below holds Requirement objects.
        /// Each has its own blob column.
        /// </summary>
        [TextBlob(nameof(requirementBlobbed))]
        public List<string> requirement { get; set; }

        public string requirementBlobbed { get; set; }

        public string status { get; set; }

        public double? totalRate { get; set; }

        [TextBlob(nameof(freightListBlobbed))]
        public List<Freight> freightList { get; set; }

        public string freightListBlobbed { get; set; }

        public string freightName { get; set; }

        [TextBlob(nameof(servicesBlobbed))]
        public List<MoveService> services { get; set; }

        public string servicesBlobbed { get; set; }

        /// <summary>
        /// Pairs with consollidatedServicesBlobbed, spelled with a double l. The nameof in the
        /// attribute keeps the two linked.
        /// </summary>
        [TextBlob(nameof(consollidatedServicesBlobbed))]
        public List<ConsolidatedService> consolidatedServices { get; set; }

        public string consollidatedServicesBlobbed { get; set; }

        [TextBlob(nameof(requirementsBlobbed))]
        public List<Requirement> requirements { get; set; }

        public string requirementsBlobbed { get; set; }

        public double? amountPaid { get; set; }

        public string equipmentType { get; set; }

        public string equipmentCategory { get; set; }

        [TextBlob(nameof(loadNotesBlobbed))]
        public List<Notes> loadNotes { get; set; }

        public string loadNotesBlobbed { get; set; }

        [TextBlob(nameof(referenceNumbersBlobbed))]
        public List<Reference> referenceNumbers { get; set; }

        public string referenceNumbersBlobbed { get; set; }

        public string displayNumber { get; set; }

        public string briralixContactEmail { get; set; }

        public string briralixContactName { get; set; }

        public string briralixContactPhone { get; set; }

        public string trackingStatusCode { get; set; }

        public bool isOnHold { get; set; }

        /// <summary>
        /// sqlite-net stores an enum as its integer value by default. Reordering or inserting
        /// members of MyLoadsStatusTab or MyLoadsCategoryTab would therefore change what rows
        /// already saved mean.
        /// </summary>
        public MyLoadsStatusTab SelectedLoadStatusTab { get; set; }

        public MyLoadsCategoryTab SelectedLoadCategoryTab { get; set; }

        public string driverName { get; set; }

        public string driverEmail { get; set; }

        public string driverUsernames { get; set; }

        public string driverPhoneNumber { get; set; }

        public string tripId { get; set; }

        /// <summary>
        /// Non-nullable, so rows written without these set hold DateTime.MinValue.
        /// </summary>
        public DateTime insertTimestamp { get; set; }

        public DateTime lastUpdateTimestamp { get; set; }

        public DateTime arrivedAtOriginlTime { get; set; }

        public string billOfLadingNumber { get; set; }

        public decimal? temperature { get; set; }

        [TextBlob(nameof(tripEventsBlobbed))]
        public List<TripEvents> tripEvents { get; set; }

        public string tripEventsBlobbed { get; set; }

        public int? thresholdTime { get; set; }

        /// <summary>
        /// Move-level pending flags, one per stage from start through departure from the
        /// destination. They sit beside the per-stop pending flags kept on each MoveService.
        /// </summary>
        public bool startPending { get; set; }

        public bool arrivedAtOriginPending { get; set; }

        public bool departedOriginPending { get; set; }

        public bool arrivedAtDestinationPending { get; set; }

        public bool departedDestinationPending { get; set; }

        public bool startPendingTMSapproval { get; set; }

        public bool AnyCheckCallPendingTMSapproval { get; set; }

        /// <summary>
        /// Nullable, so a load without a mapping stores null rather than 0.
        /// </summary>
        public System.Nullable<int> mappingId { get; set; }

        public string licensePlateNumber { get; set; }

        public string trailerNumber { get; set; }

        public bool IsValidationRequired { get; set; }

        public bool IsValidationComplete { get; set; }

        /// <summary>Changes to the load still waiting for approval; not kept in the local database.</summary>
        [Ignore]
        public PendingChanges PendingChanges { get; set; }

        public bool HasLoyaltyRedemption { get; set; }

        public DateTime? trackingStartDateTime { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset together with the instant.
        /// </summary>
        public DateTimeOffset? recentTripEvent { get; set; }

        public string pickupTimeZoneCode { get; set; }

        public string deliveryTimeZoneCode { get; set; }

        public bool IsMTLoad { get; set; }

        public int PODImagesCount { get; set; }

        public bool IsTrailerNumber { get; set; }

        public string TrailerText { get; set; }

        /// <summary>
        /// Position fields. StarMoveTask copies a device Location into them and builds a Location
        /// back from them. Heading and AltitudeAccuracy are not among the values it copies.
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }

        public double? Accuracy { get; set; }

        public double? AltitudeAccuracy { get; set; }

        public double Heading { get; set; }

        public double? Speed { get; set; }
    }
}
