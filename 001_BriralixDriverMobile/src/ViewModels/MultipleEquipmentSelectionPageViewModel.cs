/*
 * Backs a page where the driver picks equipment types from a list, marks one as preferred, and
 * then applies or leaves the choice. The previous page passes the list in through navigation
 * parameters, and every exit passes that same list back. When the passed list is empty, equipment
 * categories are fetched from the brokerage service instead. While the page is open, taps change
 * the list's items in place, and the descriptions tapped are recorded in SelectedList. Leaving
 * without Apply flips those recorded items back, while Apply saves the preferred equipment. A
 * "PostATruckPage" flag switches the page to single selection and hides the prefer buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;
using Briralix.DriverMobile.Utilities;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Button colours and enabled flags are bindable properties, so the view restyles Apply and
    /// Clear whenever EnableApplyButton or OnClearCommand runs.
    /// </summary>
    public class MultipleEquipmentSelectionPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Resolved once, when the view model is built; a later HeadingValue assignment replaces it
        /// and notifies the view.
        /// </summary>
        private string _headerText = Translate("Select_Equipment_Text");
        public string ApplyText => Translate("apply1782");
        public string ClearText => Translate("Clear_Text").ToUpper();

        #region Property Bindings

        private INavigationService _navigationService;
        private IBrokerageService _brokerageService;

        /// <summary>
        /// Both start false, so Apply and Clear are disabled until an item is found selected or
        /// gets tapped.
        /// </summary>
        private bool _clearEnabled;
        private bool _applyEnabled;

        /// <summary>
        /// Command binding properties
        /// </summary>
        public ICommand GoBackCommand { get; set; }

        public ICommand ClearCommand { get; set; }
        public ICommand SelectEquipmentCommand { get; set; }
        public ICommand PreferredButtonClicked { get; set; }


        /// <summary>
        /// Header text
        /// </summary>
        public string HeadingValue
        {
            get
            {
                return _headerText;
            }
            set
            {
                _headerText = value;
                OnPropertyChanged("HeadingValue");
            }
        }

        /// <summary>
        /// Plain auto-property without change notification; callers raise
        /// OnPropertyChanged(nameof(EquipmentList)) by hand after replacing or bulk-editing it.
        /// </summary>
        public List<EquipmentListPresentationModel> EquipmentList { get; set; }

        public string ApplyBGColor
        {
            get
            {
                return _applyBGColor;
            }
            set
            {
                _applyBGColor = value;
                OnPropertyChanged("ApplyBGColor");
            }
        }
        public string ApplyTextColor
        {
            get
            {
                return _applyTextColor;
            }
            set
            {
                _applyTextColor = value;
                OnPropertyChanged("ApplyTextColor");
            }
        }
        public string ClearBGColor
        {
            get
            {
                return _clearBGColor;
            }
            set
            {
                _clearBGColor = value;
                OnPropertyChanged("ClearBGColor");
            }
        }
        public string ClearTextColor
        {
            get
            {

                return _clearTextColor;
            }
            set
            {
                _clearTextColor = value;
                OnPropertyChanged("ClearTextColor");
            }
        }
        public bool ClearEnabled
        {
            get
            {
                return _clearEnabled;
            }
            set
            {
                _clearEnabled = value;
                OnPropertyChanged("ClearEnabled");
            }

        }
        public bool ApplyEnabled
        {
            get
            {
                return _applyEnabled;
            }
            set
            {
                _applyEnabled = value;
                OnPropertyChanged("ApplyEnabled");
            }
        }
        /// <summary>
        /// These starting values are the disabled look, the same ones OnClearCommand restores.
        /// </summary>
        private string _applyBGColor = "#DDDDDD";
        private string _applyTextColor = "#9E9E9E";
        private string _clearBGColor = "#FFFFFF";
        private string _clearTextColor = "#9E9E9E";
        /// <summary>
        /// Description and code of the item last marked preferred; Apply saves them only when the
        /// description is not null.
        /// </summary>
        private string SelectedEquipment { get; set; }
        private string SelectedEquipmentCode { get; set; }
        /// <summary>
        /// Preferred description as read by GetEquipmentFromDB; on back navigation without Apply,
        /// the item with this description is shown as preferred again.
        /// </summary>
        private string EquipmentInDB { get; set; }

        /// <summary>
        /// Holds one description per tap made on this page, duplicates included, so that leaving
        /// without Apply can flip each tapped item back once per tap.
        /// </summary>
        private List<string> SelectedList { get; set; } = new List<String>();
        /// <summary>
        /// Set from the "PostATruckPage" parameter; when true, a tap first clears every selection,
        /// so at most one item stays selected.
        /// </summary>
        private bool IsPostedTruck = false;
        /// <summary>
        /// Item that arrived selected in post-a-truck mode; back navigation without Apply
        /// re-selects the item with its description.
        /// </summary>
        private EquipmentListPresentationModel LastSavedEquipmentPresentationModel = null;

        #endregion Property Bindings

        /// <summary>
        /// Public constructors
        /// </summary>
        /// <param name="navigationService"></param>
        /// <param name="brokerageService"></param>
        ///
        public MultipleEquipmentSelectionPageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;

            EquipmentList = new List<EquipmentListPresentationModel>();
            // Commands receive the tapped item as their parameter; GoBackCommand receives a string
            // that tells Apply apart from a plain back.
            SelectEquipmentCommand = new Command<EquipmentListPresentationModel>(OnEquipmentSelected);
            PreferredButtonClicked = new Command<EquipmentListPresentationModel>(OnPreferredButtonClicked);
            GoBackCommand = new Command<string>(GoBackCommandAsync);
            ClearCommand = new Command(OnClearCommand);
        }

        /// <summary>
        /// Marks the tapped item as both preferred and selected, while every other item loses its
        /// preferred mark but keeps its selection.
        /// </summary>
        private void OnPreferredButtonClicked(EquipmentListPresentationModel eq)
        {
            // An item that already shows "PREFERRED" needs no change.
            if (eq.PrefeeredText.Equals("PREFERRED"))
            {
                return;
            }
            // Captured before the loop sets isSelected, because the loop would otherwise hide
            // whether this tap newly selected the item.
            bool wasSelected = eq.isSelected;
            foreach (var equipment in EquipmentList)
            {
                if (equipment.Code.Equals(eq.Code))
                {
                    equipment.isPrefeered = true;
                    equipment.isSelected = true;
                    EnableApplyButton();
                    SelectedEquipment = eq.Description;
                    SelectedEquipmentCode = eq.Code;
                }
                else
                {
                    equipment.isPrefeered = false;
                }
                // Visuals are recomputed for every item, not just the tapped one, because the
                // preferred mark moves away from whichever item held it.
                equipment.SelectedImageSource = equipment.isSelected ? "resource://Briralix.DriverMobile.Resources.checkbox_selected.svg" : "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
                equipment.PrefeeredText = equipment.isPrefeered ? "PREFERRED" : "PREFER";
                equipment.PreferredBtnBgColor = equipment.isPrefeered ? Color.FromHex(BUTTON_BG_COLOR) : Color.White;
                equipment.PreferredBtnTextColor = equipment.isPrefeered ? Color.White : Color.FromHex(BUTTON_BG_COLOR);
                equipment.PreferredBtnBorderColor = equipment.isPrefeered ? Color.Transparent : Color.FromHex("#ececec");
            }

            // Recorded only when the tap newly selected the item, so leaving without Apply
            // unselects it again; an item already selected stays selected.
            if (!wasSelected)
            {
                SelectedList.Add(eq.Description);
            }
        }

        /// <summary>
        /// Function to clear the selected equipment
        /// </summary>
        private void OnClearCommand()
        {
            // Items are changed in place, so the raise below is what makes the view redraw them.
            foreach (var equipment in EquipmentList)
            {
                equipment.isSelected = false;
                equipment.SelectedImageSource = "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
            }
            OnPropertyChanged(nameof(EquipmentList));
            ApplyBGColor = "#DDDDDD";
            ApplyTextColor = ClearTextColor = "#9E9E9E";
            ClearBGColor = "#FFFFFF";
            ApplyEnabled = ClearEnabled = false;
            // Emptying the record means a later back navigation without Apply has no earlier taps
            // to flip back.
            SelectedList.Clear();
        }

        /// <summary>
        /// Function to toggle the equipment selection
        /// </summary>
        /// <param name="equipmentSelected"></param>
        ///
        public void OnEquipmentSelected(EquipmentListPresentationModel equipmentSelected)
        {
            // Post-a-truck mode allows a single selection: everything is cleared first, and the
            // toggle below then selects only this item.
            if (IsPostedTruck)
            {
                OnClearCommand();
            }

            // Recorded on every tap, whether it selects or deselects, so the back path's flips
            // match the taps one for one.
            SelectedList.Add(equipmentSelected.Description);

            // Toggles: a selected item becomes unselected and the reverse.
            equipmentSelected.isSelected = !equipmentSelected.isSelected;
            equipmentSelected.SelectedImageSource = equipmentSelected.isSelected ? "resource://Briralix.DriverMobile.Resources.checkbox_selected.svg" : "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";

            //Enable Apply button if there is at least one item selected
            if (!ApplyEnabled)
            {
                // Apply stays enabled even after the last selected item is deselected; only Clear
                // disables it again.
                EnableApplyButton();
            }
        }

        /// <summary>
        /// Command to go back to previous page having the Selection of Equipments from Prefered Equipment Search Page
        /// </summary>
        /// <param name="str"></param>
        ///
        public async void GoBackCommandAsync(string str)
        {
            // Created outside the try so the catch path can still navigate back with whatever was
            // added.
            var paramss = new NavigationParameters();
            try
            {
                // An empty string means the page is being left without Apply, so this block undoes
                // the session's changes.
                if (string.IsNullOrEmpty(str))
                {
                    if (IsPostedTruck is false)
                    {
                        if (SelectedList != null && SelectedList?.Count > 0)
                        {
                            // Each recorded description flips its item once. An item tapped twice
                            // was flipped twice and is flipped twice back, so it ends as it was
                            // when the page opened.
                            foreach (var item in SelectedList)
                            {
                                if (EquipmentList != null && EquipmentList?.Count > 0)
                                {
                                    foreach (var equipment in EquipmentList)
                                    {
                                        if (equipment.Description.Equals(item))
                                        {
                                            equipment.isSelected = !equipment.isSelected;
                                            equipment.SelectedImageSource = equipment.isSelected ? "resource://Briralix.DriverMobile.Resources.checkbox_selected.svg" : "resource://Briralix.DriverMobile.Resources.checkbox_unselected.svg";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In post-a-truck mode the selection is reset to the single item that
                        // arrived selected, matched by description; with none, it is left as is.
                        if (LastSavedEquipmentPresentationModel != null && EquipmentList != null)
                        {
                            if (EquipmentList?.Count > 0)
                            {
                                foreach (var equipment in EquipmentList)
                                {
                                    equipment.isSelected = equipment.Description == LastSavedEquipmentPresentationModel.Description;
                                }
                            }
                        }
                    }

                    // Restores the preferred mark to the item matching EquipmentInDB and clears it
                    // everywhere else, undoing any prefer taps.
                    if (EquipmentList != null && EquipmentList?.Count > 0)
                    {
                        foreach (var equipment in EquipmentList)
                        {
                            if (equipment.Description.Equals(EquipmentInDB))
                            {
                                equipment.isPrefeered = true;
                            }
                            else
                            {
                                equipment.isPrefeered = false;
                            }
                            equipment.PrefeeredText = equipment.isPrefeered ? "PREFERRED" : "PREFER";
                            equipment.PreferredBtnBgColor = equipment.isPrefeered ? Color.FromHex("#0091EA") : Color.White;
                            equipment.PreferredBtnTextColor = equipment.isPrefeered ? Color.White : Color.FromHex("#0091EA");
                            equipment.PreferredBtnBorderColor = equipment.isPrefeered ? Color.Transparent : Color.FromHex("#ececec");
                        }
                    }
                }

                // Only the Apply label, compared against the same translated text the button
                // shows, counts as Apply; post-a-truck mode never takes this branch.
                if (!IsPostedTruck && !string.IsNullOrEmpty(str) && str.Equals(Translate("apply1782")))
                {
                    // Tells the previous page that Apply was pressed; a plain back omits this key.
                    paramss.Add("EquipmentApplyButton", true);
                    if (SelectedEquipment != null)
                    {
                        // Saved only when SelectedEquipment has a value, set either by a prefer
                        // tap or by GetEquipmentFromDB.
                        await DatabaseInstance.SignUpDatabase.SaveEquipmentPreference(SelectedEquipment, SelectedEquipmentCode);
                    }
                    AnalyticsHelper.KeystoneSessionEvent(DependencyService.Get<IBrokerageService>(), "MultipleEquipmentSelectionPage", "Pref Equipment Search", "Apply");
                }
                // Sent on every exit, so the previous page always gets the list back, reverted or
                // applied.
                paramss.Add("EquipmentFilterList", EquipmentList);
                await _navigationService.GoBackAsync(paramss);
            }
            catch (Exception ex)
            {
                LogService.TrackException($"MultipleEquipmentSelectionPageViewModel-GoBackCommandAsync()", ex);
                // A failure is logged and the page still closes, with the parameters gathered so
                // far.
                await _navigationService.GoBackAsync(paramss);
            }
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Does nothing unless the caller passed "EquipmentFilterList". The list is then either
        /// taken over and normalised, or rebuilt from the service when empty or null.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("EquipmentFilterList"))
                {
                    // Must be read before the loop below, which branches on IsPostedTruck.
                    if (parameters.ContainsKey("PostATruckPage"))
                    {
                        IsPostedTruck = parameters.GetValue<bool>("PostATruckPage");
                    }
                    // The same list instance the caller holds, so changes here and on the page
                    // show up in the caller's list too.
                    EquipmentList = parameters.GetValue<List<EquipmentListPresentationModel>>("EquipmentFilterList");
                    if (EquipmentList != null && EquipmentList.Count > 0)
                    {
                        foreach (var eq in EquipmentList)
                        {
                            if (IsPostedTruck)
                            {
                                eq.IsPreferButtonVisible = false;
                                if (eq.isSelected)
                                {
                                    LastSavedEquipmentPresentationModel = eq;
                                    // OnEquipmentSelected clears first in this mode, so if several
                                    // items arrive selected, the last one in list order stays
                                    // selected and is remembered. For example, with items A and C
                                    // selected, A is selected and then cleared, and C ends
                                    // selected.
                                    OnEquipmentSelected(eq);
                                }
                            }
                            else
                            {
                                // In normal mode an incoming selection is kept and just enables
                                // Apply and Clear.
                                if (eq.isSelected)
                                {
                                    EnableApplyButton();
                                }
                            }
                            // Every incoming item starts with no preferred mark; a prefer tap sets
                            // one again.
                            eq.isPrefeered = false;
                            eq.PrefeeredText = "PREFER";
                            eq.PreferredBtnBgColor = Color.White;
                            eq.PreferredBtnTextColor = Color.FromHex("#0091EA");
                            eq.PreferredBtnBorderColor = Color.FromHex("#ececec");
                        }
                    }
                    else
                    {
                        // Empty or null list: categories are fetched and turned into a new list.
                        var GetEquipmentResponse = await _brokerageService.GetEquipmentCategories();
                        FillEquipment(GetEquipmentResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.TrackException($"MultipleEquipmentSelectionPageViewModel-OnNavigatedTo", ex);
            }

            // Outside the try, so the view refreshes even after a failure.
            OnPropertyChanged(nameof(EquipmentList));
        }

        /// <summary>
        /// Builds a new list; a null or empty response leaves it empty. In post-a-truck mode the
        /// prefer button is hidden on each category before it is wrapped.
        /// </summary>
        private void FillEquipment(List<EquipmentCategory> response)
        {
            EquipmentList = new List<EquipmentListPresentationModel>();
            if (response != null && response.Count > 0)
            {
                foreach (var item in response)
                {
                    if (this.IsPostedTruck)
                    {
                        item.IsPreferButtonVisible = false;
                    }
                    EquipmentList.Add(new EquipmentListPresentationModel(item));
                }
            }
        }

        /// <summary>
        /// Function to enable apply and clear button
        /// </summary>
        private void EnableApplyButton()
        {
            // Enabled look: Apply takes the button colour with white text, and Clear gets a white
            // background with dark text.
            ApplyBGColor = BUTTON_BG_COLOR;
            ApplyTextColor = ClearBGColor = "#FFFFFF";
            ClearTextColor = "#333333";
            ApplyEnabled = ClearEnabled = true;
        }

        /// <summary>
        /// function to get the equipment preference from DB
        /// </summary>
        /// <returns></returns>
        ///
        private async Task GetEquipmentFromDB()
        {
            // Fills EquipmentInDB and the pending selection from the stored user preferences. A
            // null record or a null preferred equipment leaves all three unchanged.
            SignUpConfirmationRecord userPreferenceDB = await DatabaseInstance.SignUpDatabase.GetUserPreferences(string.Empty);
            if (userPreferenceDB != null)
            {
                if (userPreferenceDB.PreferredEquipment != null)
                {
                    EquipmentInDB = userPreferenceDB.PreferredEquipment;
                    this.SelectedEquipment = userPreferenceDB.PreferredEquipment;
                    this.SelectedEquipmentCode = userPreferenceDB.PreferredEquipmentCode;
                }
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
