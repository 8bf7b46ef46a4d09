/*
 * Editor subclass that requests a fresh layout measurement after every text change.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            TextChanged += OnTextChanged_Expand;
        }

        private void OnTextChanged_Expand(object sender, TextChangedEventArgs e)
        {
            // The parent layout then recomputes this editor's size from the new text.
            InvalidateMeasure();
        }
    }
}
