/*
 * A banner that pairs a description label with a toggle image, flips a two-way bindable filter
 * flag when OnToggle runs, and then runs an optional bound command. Every change to IsFilterOn
 * passes through OnPropertyChanged to ToggleSwitch, so the image follows the flag whether the tap
 * or a binding changed it. Changes to LayoutStyle restyle the label and image for the DEFAULT or
 * APPLE variant. The constructor shows the off image because the flag starts false and no change
 * notice has fired yet.
 */
using FFImageLoading.Forms;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.Views.CustomLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TAFuelStationBannerView : StackLayout
    {
        private const string ICON_SWITCH_ON = "resource://Briralix.DriverMobile.Resources.icon_toggle_on.svg";
        private const string ICON_SWITCH_OFF = "resource://Briralix.DriverMobile.Resources.icon_toggle_off.svg";
        /// <summary>
        /// Two-way by default, so a flip made inside the view is written back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsFilterOnProperty =
           BindableProperty.Create(nameof(IsFilterOn), typeof(bool), typeof(TAFuelStationBannerView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(TAFuelStationBannerView), "TA / Petro Only");

        /// <summary>
        /// UpdateLayout runs only when the value actually changes, so the DEFAULT styling in
        /// UpdateLayout is applied only after switching back from another value.
        /// </summary>
        public static readonly BindableProperty LayoutStyleProperty =
           BindableProperty.Create(nameof(LayoutStyle), typeof(CommonUtilities.TAFilterLayout), typeof(TAFuelStationBannerView), CommonUtilities.TAFilterLayout.DEFAULT);

        public static readonly BindableProperty CommandProperty =
           BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TAFuelStationBannerView));

        public TAFuelStationBannerView()
        {
            InitializeComponent();
            SwitchImage.Source = ICON_SWITCH_OFF;
        }

        public bool IsFilterOn
        {
            get => (bool)GetValue(IsFilterOnProperty);
            set => SetValue(IsFilterOnProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public CommonUtilities.TAFilterLayout LayoutStyle
        {
            get => (CommonUtilities.TAFilterLayout)GetValue(LayoutStyleProperty);
            set => SetValue(LayoutStyleProperty, value);
        }  

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Does nothing for a null command or one whose CanExecute(null) is false; the command
        /// always gets a null parameter.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command is null)
                return;
            if (command.CanExecute(null))
                command.Execute(null);
        }        

        /// <summary>
        /// A new Command is built on every read. The flag is flipped before the command runs, so
        /// the command sees the new value. Setting IsFilterOn already updates the image through
        /// OnPropertyChanged, so the image line below sets the same source a second time.
        /// </summary>
        public Command OnToggle => new Command(() =>
        {
            IsFilterOn = !IsFilterOn;
            Execute(Command);
            SwitchImage.Source = IsFilterOn ? ICON_SWITCH_ON : ICON_SWITCH_OFF;
        });

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Compares against the bindable property names, since SetValue raises the change with
            // those names.
            if (propertyName == LayoutStyleProperty.PropertyName)
            {
                UpdateLayout();
            }
            else if (propertyName == IsFilterOnProperty.PropertyName)
            {
                ToggleSwitch();
            }
        }

        private void ToggleSwitch()
        {
            SwitchImage.Source = IsFilterOn ? ICON_SWITCH_ON : ICON_SWITCH_OFF;
        }

        private void UpdateLayout()
        {
            // Any value other than APPLE, including unknown enum values, falls to the DEFAULT
            // styling: bold 14pt label pushed to the end, 20-high image at the start.
            switch (LayoutStyle)
            {
                case CommonUtilities.TAFilterLayout.DEFAULT:
                default:
                    LabelTA.HorizontalOptions = LayoutOptions.EndAndExpand;
                    LabelTA.FontAttributes = FontAttributes.Bold;
                    LabelTA.FontSize = 14;
                    SwitchImage.HorizontalOptions = LayoutOptions.StartAndExpand;
                    SwitchImage.HeightRequest = 20;
                    break;
                case CommonUtilities.TAFilterLayout.APPLE:
                    LabelTA.HorizontalOptions = LayoutOptions.StartAndExpand;
                    LabelTA.FontAttributes = FontAttributes.None;
                    LabelTA.FontSize = 16;
                    SwitchImage.HorizontalOptions = LayoutOptions.EndAndExpand;
                    SwitchImage.HeightRequest = 27;
                    break;
            }
        }
    }
}
