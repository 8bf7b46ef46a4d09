// Stand-in for Xamarin.Forms.GoogleMaps' Map: a view that keeps its pins, polylines, settings
// and camera. No map is drawn; MapClicked, PinClicked and MyLocationButtonClicked
// are there for a renderer to raise.
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType
    {
        Street
    }

    public class UiSettings
    {
        public bool ZoomControlsEnabled { get; set; } = true;

        public bool ZoomGesturesEnabled { get; set; } = true;
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }

    public class MyLocationButtonClickedEventArgs : EventArgs
    {
    }

    public class Map : View
    {
        private CameraUpdate initialCameraUpdate;

        /// <summary>A map nobody has moved looks at the whole world around 0, 0.</summary>
        public Map()
        {
            ShowCamera(new CameraPosition(new Position(0, 0), 0));
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        public UiSettings UiSettings { get; } = new UiSettings();

        public MapType MapType { get; set; }

        /// <summary>Shows the device's position (the blue dot) and the my-location button.</summary>
        public bool MyLocationEnabled { get; set; }

        /// <summary>Space kept free at the map's edges.</summary>
        public Thickness Padding { get; set; }

        public CameraPosition CameraPosition { get; private set; }

        /// <summary>Where the map opens; setting it moves the camera there.</summary>
        public CameraUpdate InitialCameraUpdate
        {
            get { return initialCameraUpdate; }
            set
            {
                initialCameraUpdate = value;
                if (value != null)
                {
                    ShowCamera(value.ApplyTo(CameraPosition));
                }
            }
        }

        // Raised by a renderer, which this stand-in has none of.
#pragma warning disable CS0067
        public event EventHandler<MapClickedEventArgs> MapClicked;

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public event EventHandler<MyLocationButtonClickedEventArgs> MyLocationButtonClicked;
#pragma warning restore CS0067

        /// <summary>Shows mapSpan; there is nothing to animate, so animate changes nothing.</summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate)
        {
            if (mapSpan == null)
            {
                throw new ArgumentNullException(nameof(mapSpan));
            }

            // The zoom at which the larger side of the span fills the map: 360 / 2^zoom degrees.
            var zoom = Math.Log(360 / Math.Max(mapSpan.LongitudeDegrees, mapSpan.LatitudeDegrees), 2);
            ShowCamera(new CameraPosition(mapSpan.Center, zoom));
        }

        /// <summary>Moves the camera at once; the returned task is already complete.</summary>
        public Task AnimateCamera(CameraUpdate cameraUpdate)
        {
            if (cameraUpdate == null)
            {
                throw new ArgumentNullException(nameof(cameraUpdate));
            }

            ShowCamera(cameraUpdate.ApplyTo(CameraPosition));
            return Task.CompletedTask;
        }

        private void ShowCamera(CameraPosition camera)
        {
            CameraPosition = camera;
            OnPropertyChanged(nameof(CameraPosition));
        }
    }
}
