/*
 * Reads account-level permissions from a bit mask in the current session's ACL, one property per
 * flag. Values are read on every access, so they follow Connection's Session as it is replaced or
 * cleared.
 */
using System;
using Dalrilin.Data.Network;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service {
    public class AccountACL : IAccountACL {
        private readonly Connection _connection;

        public AccountACL(Connection connection) {
            _connection = connection;
        }
        /// <summary>
        /// Bits 16 to 25 of the session mask. Each View flag sits directly below its matching Edit
        /// flag.
        /// </summary>
        [Flags]
        private enum AccountACLFlags
        {
            None = 0x0,
            GeofencesView = 0x10000,
            GeofencesEdit = 0x20000,
            DriversView = 0x40000,
            DriversEdit = 0x80000,
            TrailersView = 0x100000,
            TrailersEdit = 0x200000,
            NotificationsView = 0x400000,
            NotificationsEdit = 0x800000,
            FuelCardsView = 0x1000000,
            FuelCardsEdit = 0x2000000
        }

        public bool GeofencesView => HasFlag(AccountACLFlags.GeofencesView);

        public bool GeofencesEdit => HasFlag(AccountACLFlags.GeofencesEdit);

        public bool DriversView => HasFlag(AccountACLFlags.DriversView);

        public bool DriversEdit => HasFlag(AccountACLFlags.DriversEdit);

        public bool TrailersView => HasFlag(AccountACLFlags.TrailersView);

        public bool TrailersEdit => HasFlag(AccountACLFlags.TrailersEdit);

        public bool NotificationsView => HasFlag(AccountACLFlags.NotificationsView);

        public bool NotificationsEdit => HasFlag(AccountACLFlags.NotificationsEdit);

        public bool FuelCardsView => HasFlag(AccountACLFlags.FuelCardsView);

        public bool FuelCardsEdit => HasFlag(AccountACLFlags.FuelCardsEdit);

        private bool HasFlag(AccountACLFlags flag)
        {
            // With no session or ACL the mask is 0, so every property is false. A mask of 0x30000
            // makes GeofencesView and GeofencesEdit true and all others false.
            var aclFlags = _connection.Session?.ACL?.AccountACL ?? 0;
            return ((AccountACLFlags)aclFlags).HasFlag(flag);
        }
    }
}
