/*
 * Turns a spoken command into a navigation target by lowercasing it and testing it against fixed
 * keyword lists in a set order. Each call to GetIntent builds a new NavigableIntent, stores it in
 * the public navIntent field and returns that same object. When a list matches, PageName is set
 * and the page name is added to the parameters as both key and value. When nothing matches, the
 * caller gets an intent whose PageName is null and whose parameters are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Interface;

namespace Briralix.DriverMobile.APIAIVoiceAssistant.Implementation
{
    public class VoiceAssistant : IVoiceAssistant
    {
        /// <summary>
        /// Holds the intent from the latest GetIntent call and is replaced on every call.
        /// </summary>
        public NavigableIntent navIntent;
        /// <summary>
        /// Entries are tested as substrings of the whole command, so a short entry also hits longer
        /// words that contain it.
        /// </summary>
        List<string> FuelStations = new List<string>() { "discount", "fuel", "gas", "diesel", "station" };
        List<string> LoadBoard = new List<string>() { "available", "loads", "board", "load", "loadboard", "load board" };
        /// <summary>
        /// Since "rest" is a substring test, a command like "interest" also reaches
        /// SearchPlacesPage if no earlier list matches.
        /// </summary>
        List<string> Amenities = new List<string>() { "restaurants", "restaurant", "food", "rest area", "parking", "restarea", "rest", "area" };
        List<string> Contacts = new List<string>() { "contact", "feedback", "contacts", "support", "help" };
        List<string> AssignedMoves = new List<string>() { "myloads", "my loads", "moves", "move", "active loads", "activeloads", "assignedloads", "assigned loads", 
            "assigned", "upcoming", "upcomingloads", "upcoming loads", "delivered", "delivered loads", "deliveredloads", "active load", "activeload", "active", "assignedload",
            "assigned load", "upcoming load", "upcomingload", "delivered load", "deliveredload" };
        List<string> Bids = new List<string>() { "bids", "counteroffer", "counter offer", "counter", "bid", "mybids", "my bids" };
        List<string> Offers = new List<string>() { "offer", "offers", " loads for me", "loadsforme", "recommendations", "recommendation" };

        public BaseIntent GetIntent(string voiceCommand)
        {
            //Reset navIntent with voice request
            navIntent = new NavigableIntent();
            navIntent.parameters = new NavigationParameters();

            // Lowercasing makes the match case-insensitive; a null command throws here before any
            // list is checked.
            string command = voiceCommand.ToLower();
            
            // Checks run in this order and the first list with any substring hit wins, so "gas
            // station loads" opens fuel stations, while LoadBoard skips commands that also match
            // AssignedMoves or Offers, such as "my loads".
            if (FuelStations.Any(command.Contains))
            {
                navIntent.PageName = "FuelStationsPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (LoadBoard.Any(command.Contains) && !AssignedMoves.Any(command.Contains) && !Offers.Any(command.Contains))
            {
                navIntent.PageName = "LoadSearchResultsPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (Amenities.Any(command.Contains))
            {
                navIntent.PageName = "SearchPlacesPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (AssignedMoves.Any(command.Contains))
            {
                navIntent.PageName = "AssignedLoadsPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (Contacts.Any(command.Contains)) {
                navIntent.PageName = "ContactSupportPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (Bids.Any(command.Contains))
            {
                // "counter offer" also contains "offer", but Bids is checked first, so it opens
                // CounterOfferPage.
                navIntent.PageName = "CounterOfferPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            else if (Offers.Any(command.Contains)) {
                // For example, "show loads for me" hits LoadBoard's "loads" but is excluded there
                // by the Offers match, then falls through to this branch.
                navIntent.PageName = "MyOffersPage";
                navIntent.parameters.Add(navIntent.PageName, navIntent.PageName);
            }
            // If no branch matched, PageName is still null and parameters is empty.
            return navIntent;
        }
    }
}
