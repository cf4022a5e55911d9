/*
 * Groups the account and equipment permission objects. Create says whether the session user may
 * create items and is false when there is no session or user.
 */
using Dalrilin.Data.Network;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service {
    public class ACL : IACL {
        private readonly Connection _connection;
        public bool Create => _connection.Session?.User?.CanCreateItems ?? false;

        public IAccountACL AccountACL { get; }
        public IEquipmentACL EquipmentACL { get; }
        public ACL(Connection connection, IAccountACL accountACL, IEquipmentACL equipmentACL) {
            _connection = connection;
            AccountACL = accountACL;
            EquipmentACL = equipmentACL;
        }
    }
}
