/*
 * Fuel savings data: an enrollment flag, two nullable fuel averages and an integer
 * miles-per-gallon figure.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public partial class GlobalFuelSaving
    {
        public bool IsEnrolled { get; set; }
        public decimal? GlobalFuelAverage { get; set; }
        public decimal? GlobalFuelAvergareUsingLoyaltybadge { get; set; }
        public int MilesPerGallon { get; set; }
    }
}
