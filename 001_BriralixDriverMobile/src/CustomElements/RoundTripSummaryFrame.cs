using Xamarin.Forms;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// The round trip's two loads one under the other: the outbound (FirstLoad) with its details
    /// button (CurrentToFirstLoad), the total deadhead, the inbound (SecondLoad) with its details
    /// button (ViewLoadFrame), and the business-hours message.
    /// </summary>
    public class RoundTripSummaryFrame : Frame
    {
        public LoadSummary FirstLoad { get; } = new LoadSummary();
        public LoadSummary SecondLoad { get; } = new LoadSummary();
        public ViewDetailsFrame CurrentToFirstLoad { get; } = new ViewDetailsFrame("outbound");
        public ViewDetailsFrame ViewLoadFrame { get; } = new ViewDetailsFrame("inbound");
        public Label TotalDeadHead { get; } = new Label { AutomationId = "RoundTripTotalDeadHead" };
        public Label businessHoursRequireLabel { get; } = new Label { TextColor = Color.FromHex("#cc0000"), AutomationId = "RoundTripBusinessHours" };

        public RoundTripSummaryFrame()
        {
            Content = new StackLayout
            {
                Children = { FirstLoad, CurrentToFirstLoad, TotalDeadHead, SecondLoad, ViewLoadFrame, businessHoursRequireLabel }
            };
        }

        /// <summary>One load: its number, then origin and destination, each with its time.</summary>
        public class LoadSummary : StackLayout
        {
            public Label DisplayNumber { get; } = new Label { FontAttributes = FontAttributes.Bold };
            public Label OriginAddress { get; } = new Label();
            public Label OriginTime { get; } = new Label();
            public Label DestinationAddress { get; } = new Label();
            public Label DestinationTime { get; } = new Label();

            public LoadSummary()
            {
                Children.Add(DisplayNumber);
                Children.Add(OriginAddress);
                Children.Add(OriginTime);
                Children.Add(DestinationAddress);
                Children.Add(DestinationTime);
            }
        }

        /// <summary>A load's details button; its command gets which load ("outbound" or "inbound").</summary>
        public class ViewDetailsFrame : ContentView
        {
            public Button ViewDetailsCommad { get; }

            public ViewDetailsFrame(string load)
            {
                ViewDetailsCommad = new Button
                {
                    Text = TranslateExtension.GetTranslation("viewDetails", TranslateExtension.CultureInfo),
                    CommandParameter = load,
                    AutomationId = "RoundTripViewDetails_" + load
                };
                Content = ViewDetailsCommad;
            }
        }
    }
}
