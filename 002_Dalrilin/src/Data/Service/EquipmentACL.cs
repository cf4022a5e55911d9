/*
 * Reads equipment permissions from the session's EquipmentACL bit mask, one property per flag.
 * Values are read on every access, so they follow Connection's Session and become false after
 * Disconnect.
 */
using System;
using Dalrilin.Data.Network;
using Dalrilin.Domain.Service;

namespace Dalrilin.Data.Service {
    public class EquipmentACL : IEquipmentACL{
        private readonly Connection _connection;

        public EquipmentACL(Connection connection) {
            _connection = connection;
        }
        
        /// <summary>
        /// The low bits hold the basic, edit, member and delete rights. Bits 16 to 27 hold the
        /// rights for settings, sensors, counters, events, commands, service intervals and
        /// messages.
        /// </summary>
        [Flags]
        private enum EquipmentACLFlags {
            None = 0x0,
            BasicView = 0x1,
            Edit = 0x10,
            MembersEdit = 0x20,
            Delete = 0x80,
            ConnectivitySettingsView = 0x10000,
            ConnectivitySettingsEdit = 0x20000,
            SensorsView = 0x40000,
            SensorsEdit = 0x80000,
            CountersEdit = 0x100000,
            EventsRegister = 0x200000,
            CommandsExecute = 0x400000,
            CommandsEdit = 0x800000,
            ServiceIntervalsView = 0x1000000,
            ServiceIntervalsEdit = 0x2000000,
            MessagesImport = 0x4000000,
            MessagesDelete = 0x8000000
        }

        public bool BasicView => HasFlag(EquipmentACLFlags.BasicView);

        /// <summary>
        /// Edit does not imply BasicView, because each property checks only its own bit.
        /// </summary>
        public bool Edit => HasFlag(EquipmentACLFlags.Edit);

        public bool MembersEdit => HasFlag(EquipmentACLFlags.MembersEdit);

        public bool Delete => HasFlag(EquipmentACLFlags.Delete);

        public bool ConnectivitySettingsView => HasFlag(EquipmentACLFlags.ConnectivitySettingsView);

        public bool ConnectivitySettingsEdit => HasFlag(EquipmentACLFlags.ConnectivitySettingsEdit);

        public bool SensorsView => HasFlag(EquipmentACLFlags.SensorsView);

        public bool SensorsEdit => HasFlag(EquipmentACLFlags.SensorsEdit);

        public bool CountersEdit => HasFlag(EquipmentACLFlags.CountersEdit);

        public bool EventsRegister => HasFlag(EquipmentACLFlags.EventsRegister);

        public bool CommandsExecute => HasFlag(EquipmentACLFlags.CommandsExecute);

        public bool CommandsEdit => HasFlag(EquipmentACLFlags.CommandsEdit);

        public bool ServiceIntervalsView => HasFlag(EquipmentACLFlags.ServiceIntervalsView);

        public bool ServiceIntervalsEdit => HasFlag(EquipmentACLFlags.ServiceIntervalsEdit);

        public bool MessagesImport => HasFlag(EquipmentACLFlags.MessagesImport);

        public bool MessagesDelete => HasFlag(EquipmentACLFlags.MessagesDelete);

        private bool HasFlag(EquipmentACLFlags flag)
        {
            // Enum.HasFlag needs every bit of the flag set. With a mask of 0x11, BasicView and
            // Edit are true and Delete (0x80) is false. A missing session gives 0, which denies
            // everything.
            var aclFlags = _connection.Session?.ACL?.EquipmentACL ?? 0;
            return ((EquipmentACLFlags)aclFlags).HasFlag(flag);
        }
    }
}
