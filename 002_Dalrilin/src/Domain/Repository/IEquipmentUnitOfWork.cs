/*
 * Pairs the equipment and equipment group repositories with load and save steps and a Rollback
 * event.
 */
using System;

namespace Dalrilin.Domain.Repository
{
    public interface IEquipmentUnitOfWork
    {
        IEquipmentRepository EquipmentRepository { get; }
        IEquipmentGroupRepository EquipmentGroupRepository { get; }
        event EventHandler Rollback;
        void LoadEquipments();
        void SaveEquipments();
    }
}
