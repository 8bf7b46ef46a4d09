// Stand-in for Xamarin.Forms.GoogleMaps' Polyline: a line through positions, drawn over a map
// from Map.Polylines.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public class Polyline
    {
        public IList<Position> Positions { get; } = new List<Position>();

        public Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }
    }
}
