/*
 * Tracks the last known transition of each monitored geofence region and turns real changes into
 * navigation requests for the matching load stop. CrossGeofenceListener receives plugin callbacks
 * and keeps a per-region state in RegionStates. When a region newly enters or exits, it asks its
 * EventFirer to publish a "Get Load Details" message whose region id carries the transition.
 * GeofenceNavigation is a single static instance subscribed to that message: it splits the id back
 * into load id, stop sequence and transition, fetches the load, and publishes "Navigate To Modal"
 * with the page to show. ListenForGeofenceNavigation has to run before such messages are sent,
 * otherwise they reach no handler.
 */
using System.Collections.Generic;
using System.Linq;
using Plugin.Geofence;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Contracts;

namespace Briralix.DriverMobile.Services.Helpers
{
    public class CrossGeofenceListener : IGeofenceListener
    {
        //Dictionary to keep track of the region states
        public Dictionary<string, GeofenceTransition> RegionStates { get; } = new Dictionary<string, GeofenceTransition>();

        //The EventFirer for this class
        public EventFirer eventFirer { get; set; } = new EventFirer();

        /// <summary>
        /// On Android, records a newly monitored geofence with an unknown state
        /// </summary>
        /// <param name="identifier">Geofence id</param>
        public void OnMonitoringStarted(string identifier)
        {
            try
            {
                // Seeding Unknown makes the plugin's first Entered or Exited for this id count as
                // a change in OnRegionStateChanged, so that first report fires an event; on other
                // platforms the first report is only recorded. An id already present keeps its
                // current state.
                if (Device.RuntimePlatform == Device.Android && !RegionStates.ContainsKey(identifier))
                {
                    RegionStates[identifier] = GeofenceTransition.Unknown;
                }
            }catch(System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"OnMonitoringStarted: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }
        }

        public void OnMonitoringStopped()
        {

        }
        public void OnMonitoringStopped(string identifier)
        {

        }

        /// <summary>
        /// Triggered when the plug in indicates a state chage.
        /// 
        /// In the IOS Plugin this is where a there might be multiple calls.  On Entry for an in memory
        /// state doesnt indicate an event we acconut for that and tell the Firer to send a message.
        /// </summary>
        public void OnRegionStateChanged(GeofenceResult result)
        {
            try
            {
                // The first report for an id not seen before only records its transition and fires
                // nothing; for example, a fresh id reported as Entered is stored as Entered, and
                // only a later Exited fires.
                if (!RegionStates.ContainsKey(result.RegionId))
                {
                    RegionStates[result.RegionId] = result.Transition;
                    return;
                }

                // Repeated reports of the same transition are suppressed: Entered after Entered
                // fires nothing, while Entered after Exited or Unknown fires the entrance event.
                if (result.Transition.Equals(GeofenceTransition.Entered))
                {
                    if (!RegionStates[result.RegionId].Equals(GeofenceTransition.Entered))
                    {
                        eventFirer.FireEntranceEvent(result.RegionId);
                    }
                }

                if (result.Transition.Equals(GeofenceTransition.Exited))
                {
                    if (!RegionStates[result.RegionId].Equals(GeofenceTransition.Exited))
                    {
                        eventFirer.FireExitEvent(result.RegionId);
                    }
                }

                // Stored only after the checks, so they compare against the previous transition;
                // any transition other than Entered or Exited is stored without firing.
                RegionStates[result.RegionId] = result.Transition;
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"OnRegionStateChanged: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }
        }

        public void OnError(string error)
        {
        }

        public void OnAppStarted()
        {
        }

        public void OnLocationChanged(GeofenceLocation location)
        {
        }

        /// <summary>
        /// Rebuilds the geofence id (loadId "L7" with sequence 3 gives "L7|3") and reports true
        /// only when that id's last transition is Entered; an unknown id or any error gives false.
        /// </summary>
        public bool IsCurrentlyWithinGeofence(string loadId, int sequence)
        {
            bool retVal = false;
            try
            {

                string geofenceId = loadId + "|" + sequence.ToString();
                if (RegionStates.ContainsKey(geofenceId))
                {
                    retVal = RegionStates[geofenceId] == GeofenceTransition.Entered;
                }
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"IsCurrentlyWithinGeofence: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }

            return retVal;

        }

        
    }



    /// <summary>
    /// Publishes geofence transitions as "Get Load Details" messages. The region id gets "|Exited"
    /// or "|Entered" appended so the receiver can tell which transition occurred, and the repeat
    /// flag is always false here. The methods are virtual so a subclass can replace the publishing.
    /// </summary>
    public class EventFirer
    {
        public virtual void FireExitEvent(string regionId)
        {
            try
            {
                Dictionary<string, object> eventNavigationParams = new Dictionary<string, object>();
                // For region "L7|3" this yields "L7|3|Exited", which PerformGeofenceNavigation
                // splits into three parts.
                eventNavigationParams["RegionId"] = regionId + "|Exited";
                eventNavigationParams["notificationDateTime"] = System.DateTime.Now;
                eventNavigationParams["isRepeatNotification"] = false;
                MessagingCenter.Send(new NavigationMessage(), "Get Load Details", eventNavigationParams);
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"FireExitEvent: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }
        }

        public virtual void FireEntranceEvent(string regionId)
        {
            try
            {
                Dictionary<string, object> eventNavigationParams = new Dictionary<string, object>();
                eventNavigationParams["RegionId"] = regionId + "|Entered";
                eventNavigationParams["notificationDateTime"] = System.DateTime.Now;
                eventNavigationParams["isRepeatNotification"] = false;
                MessagingCenter.Send(new NavigationMessage(), "Get Load Details", eventNavigationParams);
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"FireEntranceEvent: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }
        }
    }

    /// <summary>
    /// Receives the geofence messages and decides which arrival or departure page to open. The
    /// private constructor and the static instance field let ListenForGeofenceNavigation create at
    /// most one subscriber, so each message is handled once.
    /// </summary>
    public class GeofenceNavigation
    {
        IBrokerageService _brokerageService;

        private GeofenceNavigation(IBrokerageService brokerageService)
        {
            _brokerageService = brokerageService;
           
            // The subscription uses this instance as the subscriber, which
            // StopListeningForGeofenceNavigation later passes to Unsubscribe.
            MessagingCenter.Subscribe<NavigationMessage, Dictionary<string, object>>(this, "Get Load Details", (sender, parameters) => { PerformGeofenceNavigation(parameters); });
           
        }

        public static void ListenForGeofenceNavigation(IBrokerageService brokerageService)
        {
            // A second call while already listening does nothing, and the brokerage service passed
            // with it is ignored; the first one stays in use.
            if (instance == null)
            {
                instance = new GeofenceNavigation(brokerageService);
            }
        }

        public static void StopListeningForGeofenceNavigation()
        {
            // The instance is unsubscribed before it is cleared, so a later Listen call adds the
            // only handler.
            if (instance != null)
            {
                MessagingCenter.Unsubscribe<NavigationMessage, Dictionary<string, object>>(instance, "Get Load Details");
            }
            instance = null;
        }

        /// <summary>
        /// Runs as async void from the message callback, so everything is inside the try. A failure
        /// such as a missing key, a region id with fewer than three parts, or a non-numeric
        /// sequence is logged rather than thrown.
        /// </summary>
        private async void PerformGeofenceNavigation(Dictionary<string, object> parameters)
        {
            try
            {
                string regionId = parameters["RegionId"].ToString();
                System.DateTime notificationDate = (System.DateTime)parameters["notificationDateTime"];
                bool isRepeatNotification = (bool)parameters["isRepeatNotification"];

                // Example: "L7|3|Entered" splits into loadId "L7", sequence 3 and transition
                // "Entered".
                string[] geofenceParams = regionId.Split(new char[] { '|' });
                string loadId = geofenceParams[0];
                int sequenceNumber = int.Parse(geofenceParams[1], System.Globalization.CultureInfo.InvariantCulture);
                string transitionState = geofenceParams[2];

                // Only the first returned load detail is used, or null when nothing comes back.
                Dto.Loads.MoveDetail loadDetail = (await _brokerageService.GetAssignedLoadsAndDetails(string.Empty, string.Empty, AppConfiguration.CarrierCode, loadId)).FirstOrDefault();

                string pickupNumber = Common.Helpers.ReferenceNumberUtil.CalculatePickupNumber(loadDetail);
                string modalToDisplay = DetermineModalToDisplay(loadDetail, sequenceNumber, transitionState);

                // No page matched, for instance because the load is null, the sequence is zero or
                // less, or the transition is neither Entered nor Exited, so nothing is shown.
                if (modalToDisplay == null) { return; }

                NavigationParameters navigationParameters = new NavigationParameters();
                // Sequences are treated as 1-based positions in services: sequence 3 picks
                // services[2].
                navigationParameters.Add("MoveServicesPresentationModel", new MoveServicesPresentationModel(loadDetail.services[sequenceNumber-1]));
                navigationParameters.Add("loadId", loadDetail.loadIdentifier);
                // The final stop is the highest sequence after sorting; sequences 1, 2 and 3 give
                // 3.
                navigationParameters.Add("finalStopSequence", loadDetail.services.OrderBy(items => items.sequence).Last().sequence);
                navigationParameters.Add("Pickup Number", pickupNumber);
                navigationParameters.Add("ModalToDisplay", modalToDisplay);
                navigationParameters.Add("GeofenceTransitionState", transitionState);
                navigationParameters.Add("notificationDateTime", notificationDate);
                navigationParameters.Add("isRepeatNotification", isRepeatNotification);
                navigationParameters.Add("RegionId", regionId);

                MessagingCenter.Send(new NavigationMessage(), "Navigate To Modal", navigationParameters);
            }
            catch (System.Exception ex)
            {
                MessagingCenter.Send(new LoggerMessage() { LogMessage = $"PerformGeofenceNavigation: {ex.Message} {ex.StackTrace}" }, "LogMsg");
            }

        }

        /// <summary>
        /// Picks the page name from the stop type and the transition. A "Pickup" stop maps Exited
        /// to DepartedOriginPage and Entered to ArrivedAtOriginPage; every other stop type maps to
        /// the destination pages. It returns null for a null load or services list, a sequence
        /// below 1, or an unrecognised transition. A sequence past the end of services throws, and
        /// the caller logs it.
        /// </summary>
        private string DetermineModalToDisplay(Dto.Loads.MoveDetail loadDetail, int sequenceNumber, string transitionState)
        {
            if (loadDetail == null || loadDetail.services == null || sequenceNumber <= 0)
            {
                return null;
            }

            string modalToDisplay = null;
   
            if ("Pickup".Equals(loadDetail?.services[sequenceNumber - 1]?.serviceType))
            {
                if ("Exited".Equals(transitionState))
                {
                    modalToDisplay = "DepartedOriginPage";
                }
                else if ("Entered".Equals(transitionState))
                {
                    modalToDisplay = "ArrivedAtOriginPage";
                }
            }
            else
            {
                if ("Exited".Equals(transitionState))
                {
                    modalToDisplay = "DepartedDestinationPage";
                }
                else if ("Entered".Equals(transitionState))
                {
                    modalToDisplay = "ArrivedAtDestinationPage";
                }
            }

            return modalToDisplay;
        }
        /// <summary>
        /// Shared by the static Listen and Stop methods; null means no subscriber is registered.
        /// </summary>
        private static GeofenceNavigation instance;
    }
}
