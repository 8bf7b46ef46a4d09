/*
 * Checks three control behaviors against real Xamarin.Forms views. Two of them turn a list
 * selection into a call of a bound command, using SelectedItemEventArgsToSelectedItemConverter.
 * The third rewrites an entry's text. Each list test binds a PickerViewModel, simulates taps with
 * TapRow and then reads what the command recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Briralix.DriverMobile.Behaviors;
using Briralix.DriverMobile.Converters;
using Briralix.DriverMobile.CustomElements;
using Xamarin.Forms;
using Xunit;
using EventToCommandBehavior = Briralix.DriverMobile.CustomElements.EventToCommandBehavior;

namespace Briralix.DriverMobile.Tests
{
    public class ControlsTests
    {
        /// <summary>A page's view model as the controls bind to it: a command that records what it got.</summary>
        class PickerViewModel
        {
            public List<object> Picked { get; } = new List<object>();
            /// <summary>
            /// Each read builds a new Command, but every instance adds to the same Picked list, so
            /// whichever one the binding fetched records the item.
            /// </summary>
            public Command SelectCommand => new Command(item => Picked.Add(item));
        }

        static void TapRow(ListView list, int row)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().ToList();
            // Group index 0 because the lists are flat; the call sets SelectedItem from the cell
            // as a user tap would.
            list.NotifyRowTapped(0, row, cells[row]);
        }

        [Fact]
        public void Event_to_command_runs_the_bound_command_with_the_row_the_converter_takes_from_the_event()
        {
            TestDevice.Start();
            var viewModel = new PickerViewModel();
            var list = new ListView { ItemsSource = new[] { "15 min", "30 min", "1 hour" } };
            var behavior = new EventToCommandBehavior
            {
                EventName = "ItemSelected",
                EventArgsConverter = new SelectedItemEventArgsToSelectedItemConverter()
            };
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectCommand");
            list.Behaviors.Add(behavior);
            list.BindingContext = viewModel;

            TapRow(list, 1);

            // Row 1 of the three sources is "30 min", so the converter gave the command the item
            // itself, not the event args.
            Assert.Equal(new object[] { "30 min" }, viewModel.Picked);
        }

        [Fact]
        public void A_custom_list_lets_go_of_a_tapped_row_so_picking_it_again_runs_the_command_again()
        {
            TestDevice.Start();
            var viewModel = new PickerViewModel();
            var list = new CustomListView { ItemsSource = new[] { "English", "Español", "Français" } };
            var behavior = new ListViewSelectedItemBehavior { Converter = new SelectedItemEventArgsToSelectedItemConverter() };
            behavior.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectCommand");
            list.Behaviors.Add(behavior);
            list.BindingContext = viewModel;

            // ItemSelected fires only when SelectedItem changes, so this second tap on row 2
            // yields a second "Français" only if the list cleared its selection after the first.
            TapRow(list, 2);
            TapRow(list, 2);

            Assert.Equal(new object[] { "Français", "Français" }, viewModel.Picked);
            Assert.Null(list.SelectedItem);
        }

        [Fact]
        public void A_phone_number_field_keeps_only_digits_and_at_most_fifteen_of_them()
        {
            TestDevice.Start();
            var entry = new Entry();
            entry.Behaviors.Add(new PhoneNumberValidationBehavior());

            entry.Text = "(555) 123-4567";
            Assert.Equal("5551234567", entry.Text);

            entry.Text = "+44 20 7946 0958 ext. 123456";
            // This text holds 18 digits; the first 15 remain and the trailing "456" is dropped.
            Assert.Equal("442079460958123", entry.Text);
        }
    }
}
