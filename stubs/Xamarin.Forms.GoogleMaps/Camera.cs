// Stand-in for Xamarin.Forms.GoogleMaps' camera: where the map looks (a target and a zoom
// level) and the updates that move it.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class CameraPosition
    {
        public CameraPosition(Position target, double zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public Position Target { get; }

        /// <summary>0 shows the whole world (360 degrees); each level up halves the degrees shown.</summary>
        public double Zoom { get; }
    }

    /// <summary>A move of the camera: to a new camera position, or to a new target at the current zoom.</summary>
    public sealed class CameraUpdate
    {
        private readonly Position target;
        private readonly CameraPosition cameraPosition;

        internal CameraUpdate(Position target, CameraPosition cameraPosition)
        {
            this.target = target;
            this.cameraPosition = cameraPosition;
        }

        internal CameraPosition ApplyTo(CameraPosition current)
        {
            return cameraPosition ?? new CameraPosition(target, current.Zoom);
        }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPosition(Position target)
        {
            return new CameraUpdate(target, null);
        }

        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
        {
            return new CameraUpdate(default(Position), cameraPosition);
        }
    }
}
