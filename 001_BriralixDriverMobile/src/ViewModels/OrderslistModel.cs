/*
 * Holds one order row's proof-of-delivery state (order number, button text, status image and
 * whether that image shows) and raises PropertyChanged on every set so bound views refresh.
 */
using System.ComponentModel;

namespace Briralix.DriverMobile.ViewModels
{
    public class OrderslistModel : INotifyPropertyChanged
    {
        string _orderNum;
        /// <summary>
        /// Assigns through the properties, so change events fire but reach no one, since no handler
        /// can be attached yet.
        /// </summary>
        public OrderslistModel(string orderid, string btnText, string src, bool imgVisible)
        {
            PODorderNumber = orderid;
            PODButtonText = btnText;
            PODUploadedStatusImage = src;
            IsPODStatusImageVisible = imgVisible;
        }

        string _pODButtonText;
        string _pODUploadedStatusImage;
        bool _isPODStatusImageVisible;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber that detaches between the null check
            // and the call cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string PODorderNumber
        {
            get { return _orderNum; }
            set { _orderNum = value; OnPropertyChanged(nameof(PODorderNumber)); }
        }
        public string PODButtonText
        {
            get { return _pODButtonText; }
            set { _pODButtonText = value; OnPropertyChanged(nameof(PODButtonText)); }
        }

        public string PODUploadedStatusImage
        {
            get { return _pODUploadedStatusImage; }
            set { _pODUploadedStatusImage = value; OnPropertyChanged(nameof(PODUploadedStatusImage)); }
        }
        public bool IsPODStatusImageVisible
        {
            get { return _isPODStatusImageVisible; }
            set { _isPODStatusImageVisible = value; OnPropertyChanged(nameof(IsPODStatusImageVisible)); }
        }
    }
}
