/*
 * Defines permission bits that combine with bitwise OR, plus preset combinations built from them.
 */
using System;

namespace DORVENEX.Base.Enums
{
    [Flags]
    public enum PrivilegeType
    {
        None = 0,
        Basket = 1,
        Checkout = 2,
        Wishlist = 4,
        Login = 8,
        Calculator = 16,
        Scanner = 32
    }

    public static class Privileges
    {
        /// <summary>
        /// All is 1+2+4+8+16+32 = 63, with every bit set; Default is 53, lacking Checkout and
        /// Login.
        /// </summary>
        public static readonly PrivilegeType All = PrivilegeType.Basket | PrivilegeType.Checkout | PrivilegeType.Wishlist | PrivilegeType.Login | PrivilegeType.Calculator | PrivilegeType.Scanner;
        public static readonly PrivilegeType Default = PrivilegeType.Basket | PrivilegeType.Wishlist | PrivilegeType.Calculator | PrivilegeType.Scanner;
        /// <summary>
        /// This None is 48 (Calculator and Scanner), unlike PrivilegeType.None, which is 0.
        /// </summary>
        public static readonly PrivilegeType None = PrivilegeType.Calculator | PrivilegeType.Scanner;
        /// <summary>
        /// OrderingNotAllowed is 60: every bit except Basket and Checkout.
        /// </summary>
        public static readonly PrivilegeType OrderingNotAllowed = PrivilegeType.Wishlist | PrivilegeType.Login | PrivilegeType.Calculator | PrivilegeType.Scanner;
    }
}
