// Stand-in for Xamarin.Forms.Maps' Map: a view that keeps its pins, map type and visible region.
// No map is drawn; MapClicked is there for a renderer to raise.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public class Map : View
    {
        /// <summary>The map opens on region.</summary>
        public Map(MapSpan region)
        {
            VisibleRegion = region;
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapType MapType { get; set; }

        public bool IsShowingUser { get; set; }

        public MapSpan VisibleRegion { get; private set; }

        // Raised by a renderer, which this stand-in has none of.
#pragma warning disable CS0067
        public event EventHandler<MapClickedEventArgs> MapClicked;
#pragma warning restore CS0067

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
