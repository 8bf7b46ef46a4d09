using Xamarin.Forms;
using Briralix.DriverMobile.Common.Helpers;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Keeps a phone-number entry to digits only, at most MaxDigits of them (the most an
    /// international number has): whatever else is typed or pasted is dropped as it arrives.
    /// </summary>
    public class PhoneNumberValidationBehavior : Behavior<Entry>
    {
        public const int MaxDigits = 15;

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            var digits = ValidationUtil.ValidateMaxLength(ValidationUtil.ValidateOnlyNumbers(e.NewTextValue), MaxDigits);
            if (digits != e.NewTextValue)
                ((Entry)sender).Text = digits;
        }
    }
}
