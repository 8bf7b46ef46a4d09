/*
 * Models a directions response as read by Json.NET: GoogleDirection holds geocoded waypoints,
 * routes and a status string; each Route has bounds, legs, an overview polyline and summary text;
 * each Leg has distance, duration, addresses, endpoints and steps; each Step repeats distance,
 * duration and endpoints with its instructions, polyline and travel mode. JsonProperty attributes
 * map the snake_case JSON names onto these PascalCase properties, so a property can be renamed
 * without touching the JSON, but editing an attribute string changes which field it binds to.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Briralix.DriverMobile.Services.Dto
{
    public class GeocodedWaypoint
    {
        [JsonProperty("geocoder_status")]
        public string GeocoderStatus { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("types")]
        public IList<string> Types { get; set; }
    }

    /// <summary>
    /// Northeast and Southwest have the same lat/lng shape but are separate types, so one cannot be
    /// assigned where the other is expected.
    /// </summary>
    public class Northeast
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class Southwest
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class Bounds
    {
        [JsonProperty("northeast")]
        public Northeast Northeast { get; set; }

        [JsonProperty("southwest")]
        public Southwest Southwest { get; set; }
    }

    /// <summary>
    /// Text is the readable form and Value the integer form of the same measure; Duration uses the
    /// same pair.
    /// </summary>
    public class DistanceOp
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }
    }

    public class Duration
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }
    }

    /// <summary>
    /// EndLocation and StartLocation repeat the lat/lng shape of the bounds corners; Step and Leg
    /// both reuse these two types.
    /// </summary>
    public class EndLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }



    public class StartLocation
    {
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class Polyline
    {
        /// <summary>
        /// Points holds the encoded polyline string as received; nothing in these types decodes it
        /// into coordinates.
        /// </summary>
        [JsonProperty("points")]
        public string Points { get; set; }
    }

    public class Step
    {
        [JsonProperty("distance")]
        public DistanceOp Distance { get; set; }

        [JsonProperty("duration")]
        public Duration Duration { get; set; }

        [JsonProperty("end_location")]
        public EndLocation EndLocation { get; set; }

        /// <summary>
        /// Holds markup, so showing it as plain text needs the tags stripped or rendered.
        /// </summary>
        [JsonProperty("html_instructions")]
        public string HtmlInstructions { get; set; }

        [JsonProperty("polyline")]
        public Polyline Polyline { get; set; }

        [JsonProperty("start_location")]
        public StartLocation StartLocation { get; set; }

        [JsonProperty("travel_mode")]
        public string TravelMode { get; set; }

        /// <summary>
        /// If a step's JSON has no maneuver field, this stays null after deserialization.
        /// </summary>
        [JsonProperty("maneuver")]
        public string Maneuver { get; set; }
    }

    public class Leg
    {
        [JsonProperty("distance")]
        public DistanceOp Distance { get; set; }

        [JsonProperty("duration")]
        public Duration Duration { get; set; }

        [JsonProperty("end_address")]
        public string EndAddress { get; set; }

        [JsonProperty("end_location")]
        public EndLocation EndLocation { get; set; }

        [JsonProperty("start_address")]
        public string StartAddress { get; set; }

        [JsonProperty("start_location")]
        public StartLocation StartLocation { get; set; }

        [JsonProperty("steps")]
        public IList<Step> Steps { get; set; }

        /// <summary>
        /// Entries with no modeled shape are IList&lt;object&gt;; Json.NET fills them with its own
        /// token objects or primitive values, which callers must inspect themselves.
        /// </summary>
        [JsonProperty("traffic_speed_entry")]
        public IList<object> TrafficSpeedEntry { get; set; }

        [JsonProperty("via_waypoint")]
        public IList<object> ViaWaypoint { get; set; }
    }

    public class OverviewPolyline
    {
        [JsonProperty("points")]
        public string Points { get; set; }
    }

    public class Route
    {
        [JsonProperty("bounds")]
        public Bounds Bounds { get; set; }

        [JsonProperty("copyrights")]
        public string Copyrights { get; set; }

        [JsonProperty("legs")]
        public IList<Leg> Legs { get; set; }

        [JsonProperty("overview_polyline")]
        public OverviewPolyline OverviewPolyline { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("warnings")]
        public IList<object> Warnings { get; set; }

        [JsonProperty("waypoint_order")]
        public IList<object> WaypointOrder { get; set; }
    }

    public class GoogleDirection
    {
        [JsonProperty("geocoded_waypoints")]
        public IList<GeocodedWaypoint> GeocodedWaypoints { get; set; }

        [JsonProperty("routes")]
        public IList<Route> Routes { get; set; }

        /// <summary>
        /// Routes, Legs and Steps are lists with no guaranteed length, so check for null and empty
        /// before indexing the first element.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}
