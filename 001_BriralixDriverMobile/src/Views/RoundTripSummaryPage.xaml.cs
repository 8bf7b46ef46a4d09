/*
 * Code-behind for the round-trip summary page. It takes its view model through the constructor and
 * uses it as the binding context. It then wires controls from the XAML one by one to that view
 * model's properties and commands: the GPS banner, the live chat button, the two-load summary
 * frame, the dispatch notice and the truck-empty details. Every binding names the same view model
 * instance as its explicit Source, so each one resolves against that object even if BindingContext
 * is later changed.
 */
using System;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class RoundTripSummaryPage : Briralix.DriverMobile.Views.CustomPages.CustomContentPage
    {
        /// <summary>
        /// The view model arrives through the constructor, and this one instance is the Source of
        /// every binding below and supplies both detail commands.
        /// </summary>
        public RoundTripSummaryPage(RoundTripSummaryPageViewModel viewmodel)
        {
            // Must run before any SetBinding call, because the named elements used below, such as
            // gpsBanner and loadSummaryFrame, are only created while the XAML loads.
            InitializeComponent();
            // Prism's own view model (autowiring is off in the XAML) would be another instance.
            BindingContext = viewmodel;
           
            // The banner grid and its button bind StateProperty to the same CurrentGPSBannerStatus
            // path, so a single property change switches both of them together.
            gpsBanner.SetBinding(
                            Briralix.DriverMobile.CustomElements.State.Grid.StateProperty,
                            new Binding
                            {
                                Path = nameof(viewmodel.CurrentGPSBannerStatus),
                                Source = viewmodel

                            });
            gpsBanner.lblButton.SetBinding(
                            Briralix.DriverMobile.CustomElements.State.Grid.StateProperty,
                            new Binding
                            {
                                Path = nameof(viewmodel.CurrentGPSBannerStatus),
                                Source = viewmodel
                            });
            gpsBanner.lblLocation.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.LastKnownCityState),
                Source = viewmodel
            });

            // The banner button's command is bound rather than assigned. It therefore follows
            // later replacements of GPSBannerCommand that the view model reports, unlike the
            // detail commands set further down.
            gpsBanner.lblButton.SetBinding(Xamarin.Forms.Button.CommandProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.GPSBannerCommand),
                Source = viewmodel
            });

            liveChatButton.SetBinding(Xamarin.Forms.Button.CommandProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.LiveChatCommand),
                Source = viewmodel
            });

            // Each first-load label binds to its own flat view model property. nameof keeps each
            // path string in step if a property is renamed.
            loadSummaryFrame.FirstLoad.DisplayNumber.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.FirstLoadDisplayNumber),
                Source = viewmodel
            });
            loadSummaryFrame.FirstLoad.OriginAddress.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.FirstLoadOriginAddress),
                Source = viewmodel
            });
            loadSummaryFrame.FirstLoad.OriginTime.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.FirstLoadOriginTime),
                Source = viewmodel
            });
            loadSummaryFrame.FirstLoad.DestinationAddress.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.FirstLoadDestinationAddress),
                Source = viewmodel
            });
            loadSummaryFrame.FirstLoad.DestinationTime.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.FirstLoadDestinationTime),
                Source = viewmodel
            });
            // This is a plain assignment, not a binding, so the button keeps whatever command
            // object ViewDetailsCommad held at construction time, and a later replacement on the
            // view model will not reach it.
            loadSummaryFrame.CurrentToFirstLoad.ViewDetailsCommad.Command = viewmodel.ViewDetailsCommad;
            // nameof on a member access yields only the last identifier, "TotalRoundTripDeadhead",
            // so the parent name is joined manually to build the path
            // "SecondLoad.TotalRoundTripDeadhead". TargetNullValue makes the label show "0" when
            // the resolved value is null.
            loadSummaryFrame.TotalDeadHead.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoad) + "." + nameof(viewmodel.SecondLoad.TotalRoundTripDeadhead),
                Source = viewmodel,
                TargetNullValue = "0"
            });
            
            // The second-load labels follow the same pattern as the first-load block, reading from
            // the SecondLoad-prefixed properties.
            loadSummaryFrame.SecondLoad.DisplayNumber.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoadDisplayNumber),
                Source = viewmodel
            });
            loadSummaryFrame.SecondLoad.OriginAddress.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoadOriginAddress),
                Source = viewmodel
            });
            loadSummaryFrame.SecondLoad.OriginTime.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoadOriginTime),
                Source = viewmodel
            });
            loadSummaryFrame.SecondLoad.DestinationAddress.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoadDestinationAddress),
                Source = viewmodel
            });
            loadSummaryFrame.SecondLoad.DestinationTime.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.SecondLoadDestinationTime),
                Source = viewmodel
            });
            // This assigns the same command instance as the current-to-first-load button, so both
            // detail buttons run the same command, and it is likewise fixed at construction.
            loadSummaryFrame.ViewLoadFrame.ViewDetailsCommad.Command = viewmodel.ViewDetailsCommad;

            //Setting WithInThresholdTime
            loadSummaryFrame.businessHoursRequireLabel.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsLoadWithinThresholdTime),
                Source = viewmodel,
                Converter = new Briralix.DriverMobile.Common.Helpers.BooleanNegationConverter()
            });
            // DispatchRequiredMessage also feeds DriverDispatchHeadingLabel below, so one property
            // sets the text in both places.
            loadSummaryFrame.businessHoursRequireLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.DispatchRequiredMessage),
                Source = viewmodel
            });

            //Setting WithinBusinessHoursTime
            AddDriverDispatchDetails.Content.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsLoadProcessingWithinBusinessTimings),
                Source = viewmodel,
                Converter = new Briralix.DriverMobile.Common.Helpers.BooleanNegationConverter()
            });

            // The heading shows the same message as businessHoursRequireLabel. Its visibility
            // comes from the AddDriverDispatchDetails content binding above, not from a binding of
            // its own.
            DriverDispatchHeadingLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.DispatchRequiredMessage),
                Source = viewmodel
            });

            //Setting isTruckEmptyTime

            TruckEmptyDetailsFrame.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsTruckEmptyDetailsAvailable),
                Source = viewmodel
            });

            // Besides the frame, each of the three labels inside it binds IsVisible to
            // IsTruckEmptyDetailsAvailable on its own, so they hide together with the frame.
            AssignedDriverName.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsTruckEmptyDetailsAvailable),
                Source = viewmodel
            });

            // A bindable object holds one binding per property, so the visibility and text
            // bindings on the same label sit side by side without replacing each other.
            AssignedDriverName.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.DriverName),
                Source = viewmodel
            });

            AssignedTruckDetails.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsTruckEmptyDetailsAvailable),
                Source = viewmodel
            });

            // Shows TruckStatus under the same visibility rule as the driver name.
            AssignedTruckDetails.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.TruckStatus),
                Source = viewmodel
            });

            TruckEmptyTimeDetails.SetBinding(Xamarin.Forms.View.IsVisibleProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.IsTruckEmptyDetailsAvailable),
                Source = viewmodel
            });

            // TruckEmptyTime fills the last label of the truck-empty group, which follows the same
            // IsTruckEmptyDetailsAvailable rule as the other two labels.
            TruckEmptyTimeDetails.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding
            {
                Path = nameof(viewmodel.TruckEmptyTime),
                Source = viewmodel
            });
        }
    }
}
