/*
 * Turns a loaded move (a MoveDetail result) into the state bound to a move details page. It fills
 * presentation models for the overview, finances, stops, order requirements and reference numbers,
 * and sets visibility flags and icons from the move status and the selected tabs. The Populate
 * methods replace models or collections and raise property-changed notifications. The display and
 * status methods then read what they left behind: PresentationModel, OverviewPresentationModel and
 * MoveServicesPresentationModelList. Each stop becomes two list entries, an arrival and a
 * departure. Their translated ServiceType labels are later matched by text to pick the stop kept
 * in mapService.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Prism.AppModel;
using Prism.Autofac;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Views;
using Briralix.DriverMobile;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;
using static Briralix.DriverMobile.Common.Helpers.Constants;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Flattens the order requirements into a three-level list: a Heading row per requirement
        /// category, a SubHeading row per parameter, and a SubSubHeading row per configurable
        /// parameter under it. The list is cleared only when there are requirements. With none or
        /// null, earlier rows stay in OrderRequirements, only OrderRequirementsIsVisible is turned
        /// off, and LoadRequirementsIsVisible keeps its previous value.
        /// </summary>
        private void DisplayOrderRequirements()
        {
            if (PresentationModel.orderRequirements != null && PresentationModel.orderRequirements.Count > 0)
            {
                OrderRequirements.Clear();
                foreach (var requirement in PresentationModel.orderRequirements)
                {
                    // The two joined-word category names get a space. The requirement object
                    // itself is changed, so the new name also stays in
                    // PresentationModel.orderRequirements, and a second call finds nothing left to
                    // rename.
                    if (requirement.requirementCategoryName == "LOADINGINSTRUCTIONS")
                    {
                        requirement.requirementCategoryName = "LOADING INSTRUCTIONS";
                    }
                    if (requirement.requirementCategoryName == "UNLOADINGINSTRUCTIONS")
                    {
                        requirement.requirementCategoryName = "UNLOADING INSTRUCTIONS";
                    }
                    OrderRequirements.Add(new RequirementsPresentationModel(requirement.requirementCategoryName, IndentLevel.Heading));

                    var requirementParameters = requirement.requirementParameters;
                    if (requirementParameters != null && requirementParameters.Count() > 0)
                    {
                        foreach (var requirementParameter in requirementParameters)
                        {
                            // A null parameter entry is skipped, so its configurable parameters
                            // never get rows.
                            if (requirementParameter != null)
                            {
                                OrderRequirements.Add(new RequirementsPresentationModel(requirementParameter.requirementParameterName, IndentLevel.SubHeading));

                                var configurableParameters = requirementParameter.configurableParameters;
                                if (configurableParameters != null && configurableParameters.Count() > 0)
                                {
                                    foreach (var configurableParameter in configurableParameters)
                                    {
                                        OrderRequirements.Add(new RequirementsPresentationModel(configurableParameter.configurableParameterName, IndentLevel.SubSubHeading));
                                    }
                                }
                            }
                        }
                    }
                }
                OrderRequirementsIsVisible = true;
                LoadRequirementsIsVisible = true;
            }
            else
            {
                OrderRequirementsIsVisible = false;
            }
            // Both flags are notified in either branch, so the page refreshes even when only one
            // of them changed.
            OnPropertyChanged(nameof(OrderRequirementsIsVisible));
            OnPropertyChanged(nameof(LoadRequirementsIsVisible));
        }

        /// <summary>
        /// Reads OrderRequirementsIsVisible, so DisplayOrderRequirements has to run first or a
        /// stale value is used. The load requirements section shows when any of three things is
        /// true: order requirements, general notes text, or a non-empty overview LoadRequirements.
        /// When a move has no requirements, PopulateMoveOverview stores "N/A", which counts as
        /// non-empty here, so the section still shows once the overview is built.
        /// </summary>
        private void DisplayLoadRequirements()
        {
            IsGeneralNotesVisible = !string.IsNullOrEmpty(PresentationModel.LoadRequirementsText) && PresentationModel.LoadRequirementsText.Length > 0 ? true : false;
            System.Console.WriteLine(PresentationModel.loadNotes);




            OnPropertyChanged(nameof(IsGeneralNotesVisible));
            LoadRequirementsIsVisible = OrderRequirementsIsVisible || IsGeneralNotesVisible || !string.IsNullOrEmpty(OverviewPresentationModel.LoadRequirements) ? true : false;
            OnPropertyChanged(nameof(LoadRequirementsIsVisible));
        }

        /// <summary>
        /// Sets the start button, the assigned-driver layouts, paperwork, timestamps and icons from
        /// the move status. The in-progress status is compared case-sensitively; the completed and
        /// start statuses ignore case. A status that matches none of the three changes no flag, but
        /// all notifications below still fire.
        /// </summary>
        private void SetMoveStatusTile(Services.Dto.Loads.MoveDetail result)
        {
            if (result.status.Equals(IN_PROGRESS_LOAD))
            {
                // True only when the assigned-driver category and the Active status tab are both
                // selected, validation is not required, and the start has not been performed yet.
                // Any other tab combination gives false.
                DisplayStartMoveButton = (SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves) && selectedLoadsStatusTab.Equals(MyLoadsStatusTab.Active)) ? ((!IsValidationRequired && !IsStartMovePerformed) ? true : false) : false;
                IsAssignedDriverLayoutVisible = SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves);
                IsAssignedDriverInProgress = false;
                IsAssignedDriverInProgress = false;
                IsAssignedDriverCompleted = false;
                SubmitPaperWorkVisibilty = false;



                // The current stop list goes to UIForMultiStop, which is called in every branch
                // that matches.
                UIForMultiStop(MoveServicesPresentationModelList);


            }
            else if (result.status.Equals(COMPLETED_LOAD, StringComparison.OrdinalIgnoreCase))
            {
                IsAssignedDriverLayoutVisible = SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves);
                IsAssignedDriverInProgress = false;
                IsAssignedDriverCompleted = true;
                // Unlike the in-progress case, a completed move in the assigned-driver category on
                // the Active tab shows the start button whenever validation is not required,
                // whether or not start was performed.
                DisplayStartMoveButton = (SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves) && selectedLoadsStatusTab.Equals(MyLoadsStatusTab.Active)) ? (!IsValidationRequired ? true : false) : false;

                // Paperwork submission shows only for non-travel orders seen outside the
                // assigned-driver category.
                SubmitPaperWorkVisibilty = !PresentationModel.isTravelOrder && !SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves); // HIDE when Travel Order;

                // A completed move hides all four arrive and depart action buttons and shows all
                // four recorded-time layouts instead.
                ArrivedAtOriginButtonVisibility = false;
                ArrivedAtDestinationButtonVisibilty = false;
                DepartedAtOriginButtonVisibility = false;
                DepartedAtDestinationButtonVisibilty = false;
                DepartureDetailsLayoutVisible = true;
                // The icon is derived from the flag set one line above, so on this path it is
                // always the collapse icon.
                DestinationExpandCollapseIcon = DepartureDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                OnPropertyChanged("DestinationExpandCollapseIcon");
                ArrivedAtOriginTimeLayout = true;
                DepartedAtOriginTimeLayout = true;
                ArrivedAtDestinationTimeLayout = true;
                DepartedAtDestinationTimeLayout = true;
                ArrivalDetailsLayoutVisible = false;

                PickupIconIndicators = blackTickMark;
                DropOffIconIndicators = blackTickMark;

                // The POD status shows only when IsNA holds and the load is not an MT load.
                IsPODStatusVisible = IsNA && !(PresentationModel.IsMTLoad);

                // mapService becomes the first entry labelled with the translated
                // departed-destination text, which SplitServiceTypeIntoDeparture gives to Delivery
                // stops. It is null when no entry matches, and it is left unchanged when the list
                // is null.
                if (MoveServicesPresentationModelList != null)
                {
                    UIForMultiStop(MoveServicesPresentationModelList);
                    var _departedDestinationServiceType = Translate("DepartedDestination_DepartedDestinationText");
                    mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _departedDestinationServiceType);
                }
            }
            else if (result.status.Equals(START_LOAD, StringComparison.OrdinalIgnoreCase))
            {
                UIForMultiStop(MoveServicesPresentationModelList);
                // In the assigned-driver category the button needs both a start not yet performed
                // and no validation required. In any other category only the validation check
                // applies, because the inner category test on that side always passes.
                DisplayStartMoveButton = SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves) ? ((!IsStartMovePerformed && !IsValidationRequired) ? true : false) : (!SelectedMyLoadsCategoryTab.Equals(MyLoadsCategoryTab.AssignedDriverMoves) ? (!IsValidationRequired ? true : false) : false);

                ArrivalDetailsLayoutVisible = true;
                ArrivalExpandCollapseIcon = ArrivalDetailsLayoutVisible ? "resource://Briralix.DriverMobile.Resources.collapse_blue.svg" : "resource://Briralix.DriverMobile.Resources.expand_blue.svg";
                OnPropertyChanged("ArrivalExpandCollapseIcon");
                IsAssignedDriverCompleted = false;
                SubmitPaperWorkVisibilty = false;

                // The false assignment is overwritten at once, so the layout's visibility comes
                // from CanVisibleDispatch alone.
                IsAssignedDriverLayoutVisible = false;
                IsAssignedDriverLayoutVisible = !CanVisibleDispatch;
                PickupIconIndicators = locationInActiveIcon;
                DropOffIconIndicators = locationInActiveIcon;

                if(MoveServicesPresentationModelList != null)
                {
                    // On a move that has not started, mapService is the first arrival-at-origin
                    // entry, which is the arrival half of the first Pickup stop in list order.
                    var _arrivedOriginServiceType = Translate("ArrivedAtOrigin_Arrived_At_Origin_Text");
                    mapService = MoveServicesPresentationModelList.FirstOrDefault(prop => prop.ServiceType == _arrivedOriginServiceType);
                }
            }
            // Property names are passed as strings, so renaming any of these properties needs a
            // matching edit here or the page will not refresh it.
            OnPropertyChanged("DisplayStartMoveButton");
            OnPropertyChanged("IsAssignedDriverLayoutVisible");
            OnPropertyChanged("IsAssignedDriverInProgress");
            OnPropertyChanged("IsAssignedDriverCompleted");
            OnPropertyChanged("SubmitPaperWorkVisibilty");
            OnPropertyChanged("DepartedAtDestinationButtonVisibilty");
            OnPropertyChanged("ArrivedAtOriginButtonVisibility");
            OnPropertyChanged("DepartedAtOriginButtonVisibility");
            OnPropertyChanged("ArrivedAtDestinationButtonVisibilty");
            OnPropertyChanged("DepartureDetailsLayoutVisible");
            OnPropertyChanged("ArrivedAtOriginTimeLayout");
            OnPropertyChanged("DepartedAtOriginTimeLayout");
            OnPropertyChanged("ArrivedAtDestinationTimeLayout");
            OnPropertyChanged("DepartedAtDestinationTimeLayout");
            OnPropertyChanged("ArrivalDetailsLayoutVisible");
            OnPropertyChanged("PickupIconIndicators");
            OnPropertyChanged("DropOffIconIndicators");
            OnPropertyChanged("IsPODStatusVisible");
            OnPropertyChanged("UnLoadingDetailsLayoutVisible");
            OnPropertyChanged("LoadingDetailsLayoutVisible");
        }

        /// <summary>
        /// A null result changes nothing. The phone and the email are checked independently, and
        /// either one alone turns on the contact tab. A blank value never turns a flag off, so
        /// values set by an earlier call stay visible.
        /// </summary>
        public void UpdateBrokerNumberAvailabilityAndCallButtonTextColor(Services.Dto.Loads.MoveDetail result)
        {
            if (result is null)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(result.briralixContactPhone))
            {
                IsBrokerNumberAvailable = true;
                BRIRALIXRepContactNumber = result.briralixContactPhone;
                OnPropertyChanged("BRIRALIXRepContactNumber");
                PhoneNumberLayout = true;
                OnPropertyChanged("PhoneNumberLayout");
                ContactTabVisibility = true;
                OnPropertyChanged("ContactTabVisibility");
            }
            if (!string.IsNullOrWhiteSpace(result.briralixContactEmail))
            {
                BRIRALIXRepEmailID = result.briralixContactEmail;
                OnPropertyChanged("BRIRALIXRepEmailID");
                IsBrokerEmailAvailable = true;
                EmailLayout = true;
                OnPropertyChanged("EmailLayout");
                ContactTabVisibility = true;
                OnPropertyChanged("ContactTabVisibility");
            }
        }

        /// <summary>
        /// Set Finances section
        /// </summary>
        /// <param name="loadDetail"></param>
        private void PopulateMoveFinances(Services.Dto.Loads.MoveDetail loadDetail)
        {

            // The finances model is rebuilt from the whole MoveDetail rather than updated field by
            // field, so the notification below is what rebinds the section.
            FinancesPresentationModel = new MoveFinancesPresentationModel(loadDetail);

            OnPropertyChanged(nameof(FinancesPresentationModel));
        }

        /// <summary>
        /// Reference tabs are filled only on the Completed status tab; on any other tab both are
        /// hidden and nothing is fetched. IsFetchingReferencesStatus blocks a second call while an
        /// earlier one is still awaiting the fetch. Because the method is async void, callers
        /// cannot await it, and code that runs right after the call may see a partly filled
        /// MoveReferenceNumbers.
        /// </summary>
        private async void PopulateMoveReferences(Services.Dto.Loads.MoveDetail loadDetail)
        {

            if (selectedLoadsStatusTab != MyLoadsStatusTab.Completed)
            {
                ReferenceTabVisiblity = false;
                OnPropertyChanged("ReferenceTabVisiblity");
                ReferenceEUTabVisiblity = false;
                OnPropertyChanged("ReferenceEUTabVisiblity");
                return;
            }
            if (IsFetchingReferencesStatus) { return; }

            IsFetchingReferencesStatus = true;
            MoveReferenceNumbers.Clear();
            // MT loads use the references carried in the MoveDetail, one entry per reference.
            // Other loads clear both working lists, await FetchReferenceNumbers, and then read
            // ReferenceNumberFilteredList.
            if (loadDetail.IsMTLoad)
            {
                foreach (var references in loadDetail.referenceNumbers)
                {
                    MoveReferenceNumbers.Add(BuildMoveReferencesPresentationModel(references));
                }
            }
            else
            {
                ReferenceNumberList.Clear();
                ReferenceNumberFilteredList.Clear();
                await FetchReferenceNumbers();
                foreach (var reference in ReferenceNumberFilteredList)
                {
                    MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = reference.ReferenceNumberType, ReferenceNumbers = new ObservableCollection<string> { reference.ReferenceNumber } });
                }
            }

            var referenceCount = MoveReferenceNumbers.Count;
            // The plain reference tab ends up hidden whatever was found; only the EU tab can
            // become visible here.
            ReferenceTabVisiblity = false;
            OnPropertyChanged("ReferenceTabVisiblity");

            // When ReferenceNumbers is null, the EU tab flag keeps its previous value.
            if (this.ReferenceNumbers != null)
            {
                var hasReferenceNumbers = false;

                if (MoveReferenceNumbers?.Count > 0)
                {
                    // Placeholder entries from AddEmptyReferenceNumberType have no number list, so
                    // a list made only of placeholders leaves the EU tab hidden. Any entry built
                    // in this method holds one number and is enough to show it.
                    var treeViewItem = MoveReferenceNumbers.FirstOrDefault(x => x.ReferenceNumbers?.Count > 0);
                    hasReferenceNumbers = treeViewItem != null;
                }
                ReferenceEUTabVisiblity = ((MoveReferenceNumbers.Count > 0 && hasReferenceNumbers) ? true : false);
                OnPropertyChanged("ReferenceEUTabVisiblity");
            }
            IsFetchingReferencesStatus = false;
        }

        /// <summary>
        /// Appends exactly five groups in a fixed order: order level, shipment, origin,
        /// intermediate stops, destination. An empty or missing group still gets a title-only
        /// placeholder, so a null ReferenceNumbers yields five placeholders. The collection is not
        /// cleared first, so repeated calls add duplicates.
        /// </summary>
        private void PopulateNewReferenceNumbers()
        {

            if (this.ReferenceNumbers?.OrderLevelReferenceNumbers?.Count > 0)
            {
                // Each reference becomes one "Code: Value" line; for example, code BOL with value
                // 42 gives "BOL: 42".
                MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = this.OrderLevelText, ReferenceNumbers = new ObservableCollection<string>(ReferenceNumbers.OrderLevelReferenceNumbers.Select(rf => $"{ rf.Code}: { rf.Value }").ToList()) });
            }
            else
            {
                AddEmptyReferenceNumberType(this.OrderLevelText);
            }

            // The shipment group holds a single string instead of coded pairs.
            if (!string.IsNullOrEmpty(this.ReferenceNumbers?.Shipment))
            {
                MoveReferenceNumbers.Add(new MoveReferencesPresentationModel
                {
                    ReferenceNumberType = this.ShipmentText,
                    ReferenceNumbers = new ObservableCollection<string> { this.ReferenceNumbers.Shipment }
                });
            }
            else
            {
                AddEmptyReferenceNumberType(this.ShipmentText);
            }

            if (this.ReferenceNumbers?.OriginStopReferenceNumbers?.Count > 0)
            {
                MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = this.OriginText, ReferenceNumbers = new ObservableCollection<string>(ReferenceNumbers.OriginStopReferenceNumbers.Select(rf => $"{ rf.Code}: { rf.Value }").ToList()) });
            }
            else
            {
                AddEmptyReferenceNumberType(this.OriginText);
            }

            if (this.ReferenceNumbers?.IntermediateStopsReferenceNumbers?.Count > 0)
            {
                MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = this.IntermediateSTopLevelText, ReferenceNumbers = new ObservableCollection<string>(ReferenceNumbers.IntermediateStopsReferenceNumbers.Select(rf => $"{ rf.Code}: { rf.Value }").ToList()) });
            }
            else
            {
                AddEmptyReferenceNumberType(this.IntermediateSTopLevelText);
            }

            if (this.ReferenceNumbers?.DestinationStopReferenceNumbers?.Count > 0)
            {
                MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = this.DestinationText, ReferenceNumbers = new ObservableCollection<string>(ReferenceNumbers.DestinationStopReferenceNumbers.Select(rf => $"{ rf.Code}: { rf.Value }").ToList()) });
            }
            else
            {
                AddEmptyReferenceNumberType(this.DestinationText);
            }
        }

        /// <summary>
        /// ReferenceNumbers is left unset, so the entry shows only its type title and counts as
        /// empty in PopulateMoveReferences.
        /// </summary>
        private void AddEmptyReferenceNumberType(string referenceNumberType)
        {
            MoveReferenceNumbers.Add(new MoveReferencesPresentationModel { ReferenceNumberType = referenceNumberType });
        }

        /// <summary>
        /// Wraps one reference into its own entry with a single number, so two references of the
        /// same type give two separate entries.
        /// </summary>
        private MoveReferencesPresentationModel BuildMoveReferencesPresentationModel(Services.Dto.Loads.Reference reference)
        {

            return new MoveReferencesPresentationModel
            {
                ReferenceNumbers = new ObservableCollection<string> { reference.referenceNumber },
                ReferenceNumberType = reference.referenceNumberType
            };
        }

        /// <summary>
        /// Replaces PresentationModel, which the requirement and status methods read afterwards.
        /// The title is the translated prefix followed by displayNumber; for example, a prefix of
        /// "Order " and displayNumber 1001 give "Order 1001".
        /// </summary>
        private void PopulateMoveDetails(Services.Dto.Loads.MoveDetail loadDetail)
        {
          
            PresentationModel = new LoadDetailPresentationModel(loadDetail);
            NavigationTitle = this.OrderNumberText + PresentationModel.displayNumber; // update PageTitle after data load
          
            OnPropertyChanged("PresentationModel");
        }
 
        /// <summary>
        /// A new list replaces the old one, with two entries per service: its arrival, then its
        /// departure, in service order. Each entry adds MOVE_WINDOW_ROW_HEIGHT plus 30 to the
        /// height. For example, three services make six entries and a height of 6 ×
        /// MOVE_WINDOW_ROW_HEIGHT + 180.
        /// </summary>
        private void PopulateMoveServicesList(Services.Dto.Loads.MoveDetail loadDetail)
        {
          
            MoveServicesPresentationModelList = new MoveServicesList();
            foreach (MoveService moveService in loadDetail.services)
            {
                MoveServicesPresentationModelList.Add(BuildArrivedMovesPresentationModel(moveService));
                MoveServicesPresentationModelList.Add(BuildDepartedMovesPresentationModel(moveService));
            }
            this.MoveWindowHeight = MOVE_WINDOW_ROW_HEIGHT * this.MoveServicesPresentationModelList.Count + 30 * this.MoveServicesPresentationModelList.Count;
            OnPropertyChanged(nameof(this.MoveWindowHeight));
            OnPropertyChanged(nameof(this.MoveServicesPresentationModelList));

        }

        /// <summary>
        /// MoveOverview Section
        /// </summary>
        /// <param name="loadDetail"></param>
        public void PopulateMoveOverview(Services.Dto.Loads.MoveDetail loadDetail)
        {
            // LoadRequirements is "N/A" when the requirement list is null or empty. Otherwise it
            // is the requirement names joined by line breaks; names A and B give "A\nB". Any
            // exception is caught and dropped, which leaves the previous overview model in place
            // with no notification.
            try
            {
                OverviewPresentationModel = new MoveOverviewContentPresentationModel
                {
                    OrderNumber = loadDetail.displayNumber,
                    LoadRequirements = (loadDetail.requirements == null || loadDetail.requirements.Count == 0) ? "N/A" : String.Join("\n", loadDetail.requirements.Select(a => a.workOrderRequirementName).ToArray()),
                    Equipment = loadDetail.equipmentType,

                };
                OnPropertyChanged(nameof(this.OverviewPresentationModel));
            }
            catch (Exception e)
            {
                var m = e.Message;
            }
        }
        /// <summary>
        /// Shared stop fields come from BuildNewSequencePresentationModel, and the arrival label
        /// and time are added afterwards.
        /// </summary>
        private MoveServicesPresentationModel BuildArrivedMovesPresentationModel(Services.Dto.Loads.MoveService moveService) 
        {
            MoveServicesPresentationModel moveServicesPresentationModel = BuildNewSequencePresentationModel(moveService); 
            SplitServiceTypeIntoArrival(moveService, moveServicesPresentationModel);
            return moveServicesPresentationModel;
        }

        /// <summary>
        /// The departure counterpart builds its own fresh model, so the arrival and departure
        /// entries of a stop never share an object.
        /// </summary>
        private MoveServicesPresentationModel BuildDepartedMovesPresentationModel(Services.Dto.Loads.MoveService moveService)
        {
            MoveServicesPresentationModel moveServicesPresentationModel = BuildNewSequencePresentationModel(moveService);
            SplitServiceTypeIntoDeparture(moveService, moveServicesPresentationModel);
            return moveServicesPresentationModel;
        }

        /// <summary>
        /// Copies only the fields common to both halves of a stop: address, appointment window,
        /// notes, time zone, coordinates, pending-approval flags and IDs. ServiceType and the
        /// actual times are left for the split methods.
        /// </summary>
        private MoveServicesPresentationModel BuildNewSequencePresentationModel(MoveService moveService)
        {
            return new MoveServicesPresentationModel
            {
                Sequence = moveService.sequence,
                AddressLine1 = moveService.addressLine1,
                AddressLine2 = moveService.addressLine2,
                City = moveService.city,
                State = moveService.state,
                PostalCode = moveService.postalCode,
                Country = moveService.country,
                AppointmentWindowStart = moveService.appointmentWindowStart,
                AppointmentWindowEnd = moveService.appointmentWindowEnd,
                ServiceNotes = moveService.serviceNotes,
                IanaTimeZone = moveService.IanaTimeZone,
                Latitude = moveService.latitude,
                Longitude = moveService.longitude,
                ArrivedAtStopPendingTMSApproval = moveService.isArrivalCheckCallPending,
                DepartedStopPendingTMSApproval = moveService.isDepartureCheckCallPending,
                CustomerOrderNumber = moveService.customerOrderNumber,
                LoadStopId = moveService.loadStopId
            };
        }

        /// <summary>
        /// Only the "Pickup" and "Delivery" service types are recognised, in any letter case. Any
        /// other type leaves ServiceType and ActualArrival unset. The translated labels are both
        /// shown on the page and matched in SetMoveStatusTile, so the keys must stay in step with
        /// it.
        /// </summary>
        public void SplitServiceTypeIntoArrival(MoveService moveService, MoveServicesPresentationModel moveServicesPresentationModel)
        {
            if (moveService.serviceType.Equals("Pickup", StringComparison.OrdinalIgnoreCase))
            {
                moveServicesPresentationModel.ServiceType = Translate("ArrivedAtOrigin_Arrived_At_Origin_Text");
                moveServicesPresentationModel.ActualArrival = moveService.actualArrival;
            }
            else if (moveService.serviceType.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
            {
                moveServicesPresentationModel.ServiceType = Translate("ArrivedAtDestination_Arrived_At_Destination_Text");
                moveServicesPresentationModel.ActualArrival = moveService.actualArrival;
            }
        }

        /// <summary>
        /// Mirrors the arrival split with departure labels and ActualDeparture. The Delivery label
        /// set here is the one SetMoveStatusTile searches for on completed moves.
        /// </summary>
        public void SplitServiceTypeIntoDeparture(MoveService moveService, MoveServicesPresentationModel moveServicesPresentationModel)
        {
            if (moveService.serviceType.Equals("Pickup", StringComparison.OrdinalIgnoreCase))
            {
                moveServicesPresentationModel.ServiceType = Translate("DepartedOrigin_Departed_Origin_Text");
                moveServicesPresentationModel.ActualDeparture = moveService.actualDeparture;
            }
            else if (moveService.serviceType.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
            {
                moveServicesPresentationModel.ServiceType = Translate("DepartedDestination_DepartedDestinationText");
                moveServicesPresentationModel.ActualDeparture = moveService.actualDeparture;
            }
        }
        
    }

}
