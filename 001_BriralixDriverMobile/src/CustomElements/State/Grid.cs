using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements.State
{
    /// <summary>
    /// A grid whose State (attachable to any view) names the visual state the view goes to; a
    /// button also shows the state as its text.
    /// </summary>
    public class Grid : Xamarin.Forms.Grid
    {
        public static readonly BindableProperty StateProperty =
            BindableProperty.CreateAttached("State", typeof(object), typeof(Grid), null, propertyChanged: OnStateChanged);

        public static object GetState(BindableObject view) => view.GetValue(StateProperty);

        public static void SetState(BindableObject view, object value) => view.SetValue(StateProperty, value);

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
                VisualStateManager.GoToState(element, newValue?.ToString());
            if (bindable is Button button)
                button.Text = newValue?.ToString();
        }
    }
}
