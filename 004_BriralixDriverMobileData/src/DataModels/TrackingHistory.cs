/*
 * Holds one tracking history entry for display. Location, time and status are plain properties,
 * while the image and the two visibility flags raise change notifications through Prism's
 * SetProperty, so bound views update when those values change after binding.
 */
using Prism.Mvvm;

namespace Briralix.DriverMobile.Data.DataModels
{
    public class TrackingHistory : BindableBase
    {
        private string _ImageSource;
        private bool _IsShowHistoryVisible;
        private bool _IsLineVisible;

        public string Location { get; set; }
        public string Time { get; set; }
        public string DriverStatus { get; set; }
        public string ImageSource
        {
            get
            {
                return _ImageSource;
            }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when the new value
                // differs from the current one.
                SetProperty(ref _ImageSource, value);
            }
        }
        public bool IsShowHistoryVisible
        {
            get
            {
                return _IsShowHistoryVisible;
            }
            set
            {
                SetProperty(ref _IsShowHistoryVisible, value);
            }
        }
        public bool IsLineVisible
        {
            get
            {
                return _IsLineVisible;
            }
            set
            {
                SetProperty(ref _IsLineVisible, value);
            }
        }
    }
}
