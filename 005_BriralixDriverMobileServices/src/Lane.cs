/// <summary>
/// Pairs an origin and a destination of the same type T.
/// </summary>
public struct Lane<T> : ILane<T>
{
    public T Destination { get; set; }
    public T Origin { get; set; }
}
