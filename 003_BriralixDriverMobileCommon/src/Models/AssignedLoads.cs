/*
 * Declares two data-free classes, each with only an empty parameterless constructor.
 */
namespace Briralix.DriverMobile.Common.Models
{
    public class ProfileUpdateMessage
    {
        public ProfileUpdateMessage()
        {

        }
    }

    public class AssignedLoadsMessage
    {
        public AssignedLoadsMessage()
        {

        }
    }
}
