/// <summary>
/// Pairs a Min and a Max of type T; nothing enforces Min ≤ Max.
/// </summary>
public struct Range<T>
{
    public T Min { get; set; }

    public T Max { get; set; }
}
