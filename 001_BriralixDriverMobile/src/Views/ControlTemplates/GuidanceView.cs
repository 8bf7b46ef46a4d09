using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.ControlTemplates
{
    /// <summary>
    /// The guidance shown over a page to explain the GPS banner. Its look is the control
    /// template of the implicit style in Styles/GuidanceView.xaml; this class fills that
    /// template's parts: the Guidance lines go, in order, into the labels of PART_Text and the
    /// last one onto PART_Button, whose tap runs OnButton_1_Command. Extra_Param_1 is the place
    /// the banner inside the guidance shows.
    /// </summary>
    public class GuidanceView : ContentView
    {
        public static readonly BindableProperty GuidanceProperty =
            BindableProperty.Create(nameof(Guidance), typeof(IList<string>), typeof(GuidanceView), null, propertyChanged: OnGuidanceChanged);

        public static readonly BindableProperty OnButton_1_CommandProperty =
            BindableProperty.Create(nameof(OnButton_1_Command), typeof(ICommand), typeof(GuidanceView));

        public static readonly BindableProperty Extra_Param_1Property =
            BindableProperty.Create(nameof(Extra_Param_1), typeof(string), typeof(GuidanceView));

        private StackLayout textPart;
        private Button buttonPart;

        /// <summary>The texts, then the button's text.</summary>
        public IList<string> Guidance
        {
            get { return (IList<string>)GetValue(GuidanceProperty); }
            set { SetValue(GuidanceProperty, value); }
        }

        public ICommand OnButton_1_Command
        {
            get { return (ICommand)GetValue(OnButton_1_CommandProperty); }
            set { SetValue(OnButton_1_CommandProperty, value); }
        }

        public string Extra_Param_1
        {
            get { return (string)GetValue(Extra_Param_1Property); }
            set { SetValue(Extra_Param_1Property, value); }
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            textPart = GetTemplateChild("PART_Text") as StackLayout;
            buttonPart = GetTemplateChild("PART_Button") as Button;
            Update();
        }

        private static void OnGuidanceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GuidanceView)bindable).Update();
        }

        private void Update()
        {
            var lines = Guidance ?? new List<string>();
            var labels = textPart?.Children.OfType<Label>().ToList() ?? new List<Label>();
            for (var i = 0; i < labels.Count; i++)
                labels[i].Text = i < lines.Count - 1 ? lines[i] : string.Empty;

            if (buttonPart != null)
                buttonPart.Text = lines.Count > 0 ? lines[lines.Count - 1] : string.Empty;
        }
    }
}
