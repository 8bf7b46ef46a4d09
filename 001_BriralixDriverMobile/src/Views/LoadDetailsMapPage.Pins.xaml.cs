/*
 * Keeps the map's pins in step with the load details map view model. A new binding context is
 * subscribed to and drawn at once, and each later change of its Pins property redraws them.
 */
using System.ComponentModel;
using Xamarin.Forms.Maps;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadDetailsMapPage
    {
        /// <summary>
        /// The map shows the load's stops (the view model's Pins) and opens on their region.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is LoadDetailsMapPageViewModel viewModel)
            {
                // Removing the handler first keeps it from being attached twice when the same view
                // model is bound again.
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
                ShowPins(viewModel);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LoadDetailsMapPageViewModel.Pins))
            {
                ShowPins((LoadDetailsMapPageViewModel)sender);
            }
        }

        private void ShowPins(LoadDetailsMapPageViewModel viewModel)
        {
            // Clearing before adding replaces the pins, so stops from an earlier list do not
            // remain.
            MapLoad.Pins.Clear();
            foreach (var pin in viewModel.Pins)
            {
                MapLoad.Pins.Add(pin);
            }
            // A null Region leaves the map's view where it is.
            if (viewModel.Region != null)
            {
                MapLoad.MoveToRegion(viewModel.Region);
            }
        }
    }
}
