/*
 * Holds one equipment category as a bindable list item for Xamarin.Forms, so it can be selected
 * and marked as preferred. Each settable display property stores its value in a backing field and
 * raises PropertyChanged so bound views refresh. The selection and preference flags are kept apart
 * from the image, text and colors that show them, so callers must update both.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Services.Models
{
    public class EquipmentCategory : INotifyPropertyChanged
    {
        /// <summary>
        /// Backs isSelected. Changing it does not swap SelectedImageSource, which has to be set
        /// separately.
        /// </summary>
        private bool _isSelected;
        public string Code { get; set; }
        public string Description { get; set; }
        public bool isSelected
        {
            get { return _isSelected; }
            set { _isSelected = value;
                // The name passed must match the property name exactly, or bindings listening for
                // it never refresh. Every setter here raises the event even when the value is
                // unchanged.
                OnPropertyChanged("isSelected");
            }
        }
        /// <summary>
        /// Starts as the unselected checkbox image, given as an embedded resource path.
        /// </summary>
        private string _SelectedImageSource = "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";

        public string SelectedImageSource
        {
            get { return _SelectedImageSource; }
            set
            {
                _SelectedImageSource = value;
                OnPropertyChanged("SelectedImageSource");
            }
        }

        private bool _isPreferred;

        public bool isPrefeered
        {
            get { return _isPreferred; }
            set { _isPreferred = value;
                OnPropertyChanged("isPrefeered");
            }
        }
        /// <summary>
        /// Default label for the prefer button. Setting isPrefeered leaves it as it is.
        /// </summary>
        private string _prefeeredtext = "PREFER";

        public string PrefeeredText
        {
            get { return _prefeeredtext; }
            set { _prefeeredtext = value;
                OnPropertyChanged("PrefeeredText");
            }
        }
        private Color _preferredBtnBgColor = Color.White;

        public Color PreferredBtnBgColor
        {
            get { return _preferredBtnBgColor; }
            set { _preferredBtnBgColor = value;
                OnPropertyChanged("PreferredBtnBgColor");
            }
        }
        private Color _preferredBtnTextColor = Color.FromHex("#0091EA");

        public Color PreferredBtnTextColor
        {
            get { return _preferredBtnTextColor; }
            set { _preferredBtnTextColor = value;
                OnPropertyChanged("PreferredBtnTextColor");
            }
        }
        private Color _preferredBtnBorderColor = Color.FromHex("#ececec");

        public Color PreferredBtnBorderColor
        {
            get { return _preferredBtnBorderColor; }
            set { _preferredBtnBorderColor = value;
                OnPropertyChanged("PreferredBtnBorderColor");
            }
        }
        /// <summary>
        /// Evaluated when each item is constructed, so it reads the configured user at that moment.
        /// The field starts false.
        /// </summary>
        private bool _IsPreferButtonVisible = Common.AppConfiguration.User.isGuest ? false : false;

        public bool IsPreferButtonVisible
        {
            get { return _IsPreferButtonVisible; }
            set { _IsPreferButtonVisible = value;
                OnPropertyChanged("IsPreferButtonVisible");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When no argument is given, the caller's member name fills propertyName. With no
        /// subscribers, nothing is raised.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
