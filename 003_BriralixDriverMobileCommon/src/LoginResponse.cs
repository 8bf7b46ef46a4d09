/*
 * Holds a login result: a message, a status, and the user name and password as plain strings.
 */
namespace Briralix.DriverMobile.Common
{
    public class LoginResponse
    {
        public string message { get; set; }
        public string Status { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public LoginResponse()
        {

        }

    }
}
