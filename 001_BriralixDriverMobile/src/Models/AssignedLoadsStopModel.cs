using Xamarin.Forms;

namespace Briralix.DriverMobile.Models
{
    /// <summary>
    /// One stop row of a My Loads card (or a "+N More Stops" row), bound by the card's
    /// LoadDataTemplate.
    /// </summary>
    public class AssignedLoadsStopModel
    {
        public string IndicatorIcon { get; set; }
        public bool TrackingBoxViewVisible { get; set; }
        public string CityStateCode { get; set; }
        public string Text { get; set; }
        public Color StopTypeTextColor { get; set; }
        public string TimeWindow { get; set; }
        public string AppointmentText { get; set; }
        public int Index { get; set; }
        public long LoadStopId { get; set; }
        public int Count { get; set; }
        public bool IsStopCountVisible { get; set; }
        public bool IsDetailVisible { get; set; }
        public string StopsCountText { get; set; }
        public string IsFirstStop { get; set; }
        public string PickUpTextColor { get; set; }
    }
}
