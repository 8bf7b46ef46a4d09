/// <summary>
/// A location search term, Value, paired with its Type; both are free strings.
/// </summary>
public class SearchLocationTypeFilter
{
    public string Value { get; set; }
    public string Type { get; set; }
}
