/*
 * Result of creating a driver; driverId stays null unless a value is set.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    public class CreateDriverResponse
    {
        public int? driverId { get; set; } = null;

        public bool isUserExistingInDXPO { get; set; }
    }
}
