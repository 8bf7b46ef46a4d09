/*
 * Shows the outcome of a load availability request. On arrival it reads from the navigation
 * parameters the load count, search results, query parameters, equipment lists and origin page. It
 * then picks between a found-loads message and a no-loads message, and rewrites the equipment
 * entries of the query as lists. Going back sends a ComingFrom marker naming this page. The page
 * texts are translated on each read, with their case changed for two of them.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.ViewModels
{
    public class LoadAvailabilityConfirmationPageViewModel : BindableBase, INavigatingAware
    {
        private readonly INavigationService _navigationService;
        public ICommand GoBackCommand { get; set; }
        public string GoBackText { get { return Translate("Go_Back_Caps_Text").ToLower(); } }
        public string RequestLoadsText { get { return Translate("LoadAvailabilityRequestDetails_Request_Loads_Text"); } }
        public string LoadAvailabilityConfirmationText1 => Translate("Request_Load_Confirmation_1");
        public string LoadIsNotAvailableLabelText => Translate("youwillrece991");
        public string LoadAvailableLabelText { get; set; }
        public string ViewAvailableLoadButtonText { get { return Translate("viewLoads3030").ToUpper(); } }
        /// <summary>
        /// These two fixed parts wrap the count when OnNavigatingTo builds LoadAvailableLabelText.
        /// </summary>
        public string LoadAvailableLabelTextPart1 { get; set; } = "We found";
        public string LoadAvailableLabelTextPart2 { get; set; } = "loads that match your request.";

        public string LoadCount { get; set; }
        public bool NoLoadFlag { get; set; }
        public bool LoadAvailableFlag { get; set; }
        /// <summary>
        /// Created once per instance, so each arrival that carries EQUIPMENT_CATEGORIES appends to
        /// it rather than starting a new list. The query dictionary then holds this same list
        /// object.
        /// </summary>
        public List<string> SelectedEquipmentList { get; set; } = new List<string>();
        public List<LoadSearchResult> loadsAvailable { get; set; }
        public Dictionary<string, object> LoadSearchQueryParameters { get; set; }
        public List<string> EquipmentCategories { get; set; }
        public bool IsFirstTimeFilterSearch { get; set; } = true;
        public string PageName { get; set; }
        public ObservableCollection<EquipmentListPresentationModel> equipmentListPresentationModels = new ObservableCollection<EquipmentListPresentationModel>();

        public LoadAvailabilityConfirmationPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            GoBackCommand = new Command(OnGoBackCommand);
            EquipmentCategories = new List<string>();

        }
        public async void OnGoBackCommand()
        {
            await GoBackAsync();
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Each key is optional and handled on its own; a missing key leaves the earlier value of
        /// its property in place.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("LOADS_COUNT"))
            {
                LoadCount = parameters.GetValue<string>("LOADS_COUNT");

                // The comparison is on the string, so only exactly "0" selects the no-loads
                // branch. For "5" the label becomes "We found 5 loads that match your request.".
                if (LoadCount != "0")
                {
                    LoadAvailableLabelText = LoadAvailableLabelTextPart1 + " " + LoadCount + " " + LoadAvailableLabelTextPart2;
                    LoadAvailableFlag = true;
                    NoLoadFlag = false;

                    // These properties have plain setters, so change notifications are raised by
                    // hand for the bound view to refresh.
                    OnPropertyChanged("LoadAvailableLabelText");
                    OnPropertyChanged("LoadAvailableFlag");
                    OnPropertyChanged("NoLoadFlag");
                }
                else
                {
                    LoadAvailableFlag = false;
                    NoLoadFlag = true;

                    // The no-loads text never changes, but its notification is raised together
                    // with the visibility flags.
                    OnPropertyChanged("LoadIsNotAvailableLabelText");
                    OnPropertyChanged("LoadAvailableFlag");
                    OnPropertyChanged("NoLoadFlag");
                }
            }

            
            if (parameters.ContainsKey("LOAD_SEARCH_RESULTS"))
            {
                loadsAvailable = parameters.GetValue<List<LoadSearchResult>>("LOAD_SEARCH_RESULTS");
            }

            if (parameters.ContainsKey("LOAD_SEARCH_QUERY_PARAMETERS"))
            {
                LoadSearchQueryParameters = new Dictionary<string, object>();
                LoadSearchQueryParameters = parameters.GetValue<Dictionary<string, object>>("LOAD_SEARCH_QUERY_PARAMETERS");
                // The EQUIPMENT value must arrive as a string array, and any other type fails the
                // cast. It is replaced by a List<string> under the same key, so later readers of
                // the dictionary see a list.
                if (LoadSearchQueryParameters.ContainsKey("EQUIPMENT"))
                {
                    var temp = (string[])LoadSearchQueryParameters["EQUIPMENT"];
                    LoadSearchQueryParameters.Remove("EQUIPMENT");
                    LoadSearchQueryParameters.Add("EQUIPMENT", temp.ToList());
                }

                if (LoadSearchQueryParameters.ContainsKey("EQUIPMENT_CATEGORIES"))
                {
                    // EQUIPMENT_CATEGORIES arrives as one string and is replaced by the
                    // selected-categories list. For example, "Flatbed" becomes a list that ends
                    // with "Flatbed".
                    var temp = (string)LoadSearchQueryParameters["EQUIPMENT_CATEGORIES"];
                    SelectedEquipmentList.Add(temp);
                    LoadSearchQueryParameters.Remove("EQUIPMENT_CATEGORIES");
                    LoadSearchQueryParameters.Add("EQUIPMENT_CATEGORIES", SelectedEquipmentList);

                }
            }

            if (parameters.ContainsKey("EquipmentList"))
            {
                EquipmentCategories = parameters.GetValue<List<string>>("EquipmentList");
                
            }

            if (parameters.ContainsKey("FirstTimeFilterSearch"))
            {
                IsFirstTimeFilterSearch = parameters.GetValue<bool>("FirstTimeFilterSearch");
            }

            if (parameters.ContainsKey("PageName"))
            {
                PageName = parameters.GetValue<string>("PageName");
            }

            if (parameters.ContainsKey("EquipmentFilterList"))
            {
                equipmentListPresentationModels = parameters.GetValue<ObservableCollection<EquipmentListPresentationModel>>("EquipmentFilterList");
            }
        }

        public async Task GoBackAsync()
        {
            // The previous page receives ComingFrom set to this page's name on return.
            var param = new NavigationParameters()
            {
                { "ComingFrom", "LoadAvailabilityConfirmationPage" }
            };
            await _navigationService.GoBackAsync(param);
        }

        public async void OpenRequestLoadsPage()
        {
            // Clears the shared static flag on SettingsPageViewModel when it is set; no navigation
            // happens here.
            if (SettingsPageViewModel.OpenRequestLoads) SettingsPageViewModel.OpenRequestLoads = false;
        }
    }
}
