/*
 * Shapes of a claims response as a tree. Each Claim is a partner with its applications, each
 * application lists roles by code, and each role lists its permissions, so access for a partner is
 * read from partner down to permission.
 */
namespace Briralix.DriverMobile.Services.Dto.Claims
{
    using System.Collections.Generic;

    public class ClaimsResponse
    {
        public List<Claim> Claims { get; set; }
    }

    public class Permission
    {
        public int ApplicationPermissionId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Typed as object, so whatever value arrives, including null, is held without a fixed
        /// type.
        /// </summary>
        public object Description { get; set; }
    }

    public class Role
    {
        public int ApplicationRoleId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public List<Permission> Permissions { get; set; }
    }

    public class Application
    {
        public string AppCode { get; set; }

        public List<Role> Roles { get; set; }
    }

    public class Claim
    {
        public string PartnerIdentifier { get; set; }

        public string PartnerName { get; set; }

        public List<Application> Applications { get; set; }
    }
}
