/*
 * Holds, as plain settable properties with no logic, the values one stop row of the move details
 * page binds to. The class raises no change notification, so a bound view shows the values present
 * when it binds. Any later change shows only if the instance is bound again. Each property holds
 * its type's default until a caller sets it: null for text and lists, false, zero, and null for
 * LoadStopId.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// One stop of a move on the move details page: its address, appointment window, check-call
    /// times, commodities and notes, and the check-call button of the stop that is due.
    /// </summary>
    public class LoadTrackingCheckCallModel
    {
        public string Address { get; set; }

        public string AddressSite { get; set; }

        public string AppointmentText { get; set; }

        public bool ArrivalDetailsLayoutVisible { get; set; }

        public bool ArrivedAtOriginTimeLayoutVisible { get; set; }

        /// <summary>
        /// Timestamps are kept as text, so any date formatting happens before the value is set.
        /// </summary>
        public string ArrivedAtOriginTimeStamp { get; set; }

        public string ArrivedAtOriginTimeStampText { get; set; }

        public string BOLeSignUploadText { get; set; }

        public bool CheckCallButtonVisibile { get; set; }

        public string CheckCallsText { get; set; }

        public string CityStateCode { get; set; }

        public string CombinedOrderText { get; set; }

        /// <summary>
        /// The commodity list height is a float while the loading and unloading list heights are
        /// ints, so callers must pass values of matching type.
        /// </summary>
        public float CommodityListHeight { get; set; }

        public string CommodityQuantityStr { get; set; }

        public string CommodityText { get; set; }

        public string CommodityUnitsText { get; set; }

        public string ComodityWeight { get; set; }

        public bool DepartedAtOriginTimeLayoutVisible { get; set; }

        public string DepartedAtOriginTimeStamp { get; set; }

        public string DepartedOriginTimeStampText { get; set; }

        public string ExpandCollapseIcon { get; set; }

        /// <summary>
        /// Null until assigned; the list is held by reference, so a caller changing the list it set
        /// changes this row's freight too.
        /// </summary>
        public List<Freight> FreightList { get; set; }

        public bool IncidentReported { get; set; }

        /// <summary>A delivery stop of a move that takes delivery discrepancies (AddDiscrepanciesPage).</summary>
        public bool IsDeliveryDiscrepancyVisible { get; set; }

        public string IncidentReportedText { get; set; }

        public int Index { get; set; }

        public string IndicatorIcon { get; set; }

        public bool IsAddPaperWorkAtDeliveryVisible { get; set; }

        public bool IsAddressSiteVisible { get; set; }

        public bool IsBOLeSignButtonVisible { get; set; }

        public bool IsBOLeSignUploaded { get; set; }

        public bool IsComodityVisible { get; set; }

        public bool IsConsolidationApplicable { get; set; }

        public bool IsDetailedAddressVisible { get; set; }

        /// <summary>
        /// Holds text, not a bool, as in AssignedLoadsStopModel, so bindings receive a string.
        /// </summary>
        public string IsFirstStop { get; set; }

        public bool IsReferenceVisible { get; set; }

        public bool IsTravelOrder { get; set; }

        /// <summary>
        /// Nullable, unlike the long in AssignedLoadsStopModel, so a row can carry no stop id at
        /// all; callers must check HasValue before use.
        /// </summary>
        public long? LoadStopId { get; set; }

        public double LoadingImageRotation { get; set; }

        public bool LoadingInstVisible { get; set; }

        public List<Notes> LoadingInstructionList { get; set; }

        public string LoadingInstructionText { get; set; }

        public int LoadingListHeight { get; set; }

        public bool LoadingRequirementDetailsLayoutVisible { get; set; }

        public string OrderNumber { get; set; }

        public string PODStatusIcon { get; set; }

        /// <summary>
        /// The count is stored as text and shown only when PODUploadedCountVisible is set; the two
        /// are set separately.
        /// </summary>
        public string PODUploadedCount { get; set; }

        public bool PODUploadedCountVisible { get; set; }

        /// <summary>
        /// Text that a binding converts, while StopTypeTextColor below already holds a Color.
        /// </summary>
        public string PickUpTextColor { get; set; }

        public string RefererenceStr { get; set; }

        public int StopNumber { get; set; }

        public Color StopTypeTextColor { get; set; }

        public string Text { get; set; }

        public string TimeWindow { get; set; }

        public bool TrackingBoxViewVisible { get; set; }

        public string TrackingTitle { get; set; }

        public List<Notes> UnLoadingInstructionList { get; set; }

        public int UnLoadingListHeight { get; set; }

        public bool UnLoadingRequirementDetailsLayoutVisible { get; set; }

        public double UnloadingImageRotation { get; set; }

        public bool UnloadingInstVisible { get; set; }

        public string UnloadingInstructionText { get; set; }
    }
}
