/*
 * A generic value-type pair of minimum and maximum. Nothing enforces their order.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public struct RangeFilterRequest<T>
    {
        public T Minimum { get; set; }
        public T Maximum { get; set; }
    }
}
