/// <summary>
/// Generic pair of read-only origin and destination values of one type.
/// </summary>
public interface ILane<T>
{
    T Destination { get; }
    T Origin { get; }
}
