using System;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.CustomPages
{
    /// <summary>
    /// A tap on a search bar puts the cursor in it. The layout the bar sits in is read when the
    /// tap comes (through the delegate), so the bar's page may rebuild it meanwhile; while that
    /// layout is hidden the tap does nothing.
    /// </summary>
    public class SearchBarTapBehaviour : GestureRecognizer
    {
        private readonly SearchBar _searchBar;
        private readonly Func<View> _baseLayout;

        public SearchBarTapBehaviour(SearchBar searchBar, Func<View> baseLayout)
        {
            _searchBar = searchBar;
            _baseLayout = baseLayout;
        }

        /// <summary>What the platform calls when the bar is tapped.</summary>
        public void SendTapped()
        {
            if (_baseLayout()?.IsVisible != false)
                _searchBar.Focus();
        }
    }
}
