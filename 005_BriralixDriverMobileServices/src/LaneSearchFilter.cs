/// <summary>
/// One location criterion: optional coordinates or place text, with a radius and unit.
/// </summary>
public struct LaneSearchFilter
{
    public double? Latitude { get; set; }

    public string Location { get; set; }

    public double? Longitude { get; set; }

    public int Radius { get; set; }

    public string Unit { get; set; }
}
