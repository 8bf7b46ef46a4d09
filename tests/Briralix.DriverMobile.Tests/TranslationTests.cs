/*
 * Checks key lookup through the GetTranslation string extension, the static
 * TranslateExtension.GetTranslation and AppResources properties: a key with an entry in the
 * resource table returns its value whatever culture is passed, and a key without one comes back
 * unchanged under any culture.
 */
using System.Globalization;
using Briralix.DriverMobile.Extensions;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class TranslationTests
    {
        [Fact]
        public void A_key_with_an_entry_in_the_app_resource_table_gives_its_value()
        {
            Assert.Equal("#FFFFFF", "ColorWhiteBackground".GetTranslation(CultureInfo.InvariantCulture));
            Assert.Equal("Triangle_outbound.png", TranslateExtension.GetTranslation("TriangleOutboundImagePath", new CultureInfo("en-US")));
            Assert.Equal("#333333", AppResources.DarkGrayMobileColor);
        }

        [Fact]
        public void A_key_without_an_entry_stays_the_key()
        {
            Assert.Equal("driving2734", "driving2734".GetTranslation(CultureInfo.InvariantCulture));
            Assert.Equal("driving2734", TranslateExtension.GetTranslation("driving2734", new CultureInfo("fr-FR")));
            // An AppResources property with no entry returns its own name.
            Assert.Equal("ButtonTextInbound", AppResources.ButtonTextInbound);
        }
    }
}
