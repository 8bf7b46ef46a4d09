/*
 * Checks that VoiceAssistant.GetIntent turns a spoken phrase into a NavigableIntent naming the
 * page to open, or naming no page when nothing matches.
 */
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class VoiceAssistantTests
    {
        [Fact]
        public void A_spoken_phrase_names_the_page_to_open()
        {
            // The cast throws InvalidCastException unless GetIntent returns a NavigableIntent.
            var intent = (NavigableIntent)new VoiceAssistant().GetIntent("Show me the nearest Diesel stations");

            Assert.Equal("FuelStationsPage", intent.PageName);
            // Parameters map the page name to itself.
            Assert.Equal("FuelStationsPage", intent.parameters["FuelStationsPage"]);
        }

        [Fact]
        public void The_first_matching_list_wins_and_no_match_names_no_page()
        {
            var assistant = new VoiceAssistant();

            Assert.Equal("AssignedLoadsPage", ((NavigableIntent)assistant.GetIntent("my loads")).PageName);
            Assert.Equal("CounterOfferPage", ((NavigableIntent)assistant.GetIntent("counter offer")).PageName);

            // Even an unmatched phrase returns a NavigableIntent, with a null PageName and no
            // parameters.
            var none = (NavigableIntent)assistant.GetIntent("what time is it");
            Assert.Null(none.PageName);
            Assert.Equal(0, none.parameters.Count);
        }
    }
}
