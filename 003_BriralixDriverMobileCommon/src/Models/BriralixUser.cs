/*
 * Represents a user by name, role, subject and a guest flag, with value equality over name, role
 * and sub.
 */
using System;

namespace Briralix.DriverMobile.Common.Models
{
    public class BriralixUser
    {
        public string name { get; set; }
        public string role { get; set; }

        public string sub { get; set; }
        public bool isGuest { get; set; }

        public BriralixUser(string name, string role, string sub, bool isGuest = false)
        {
            this.name = name;
            this.role = role;
            this.sub = sub;
            this.isGuest = isGuest;
        }

        /// <summary>
        /// Compares the three strings with ordinal equality and ignores isGuest, so a guest and a
        /// non-guest with matching values are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            BriralixUser other = obj as BriralixUser;
            if (this.name == other?.name && this.role == other?.role && this.sub == other?.sub)
                return true;
            return false;
        }

        /// <summary>
        /// The casts to object make the null checks compare references instead of calling this
        /// operator again, which would recurse.
        /// </summary>
        public static bool operator == (BriralixUser lhs, BriralixUser rhs)
        {
            if ((object)lhs == null && (object)rhs == null)
                return true;
            if ((object)lhs == null)
                return false;
            return lhs.Equals(rhs);
        }

        public static bool operator != (BriralixUser lhs, BriralixUser rhs)
        {
            return !(lhs == rhs);
        }
        /// <summary>
        /// Combines the same three fields that Equals uses, seeded with 17 and multiplied by 31, so
        /// equal users hash alike. The unchecked block lets overflow wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (name?.GetHashCode() ?? 0);
                hash = hash * 31 + (role?.GetHashCode() ?? 0);
                hash = hash * 31 + (sub?.GetHashCode() ?? 0);
                return hash;
            }
        }

    }
}
