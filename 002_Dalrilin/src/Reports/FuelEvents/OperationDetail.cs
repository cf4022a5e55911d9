/*
 * Copy of an operation plus the equipment's id, name and label, used as one report row. The
 * constructor copies the base fields, and callers set the equipment fields through an initializer.
 */
namespace Dalrilin.Reports.FuelEvents
{
    public class OperationDetail : Operation
    {
        public long EquipmentId { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        public OperationDetail(Operation operation)
        {
            Beginning = operation.Beginning;
            End = operation.End;

            InitialVolume = operation.InitialVolume;
            FinalVolume = operation.FinalVolume;
            Volume = operation.Volume;
            Registered = operation.Registered;

            TankVolume = operation.TankVolume;

            Address = operation.Address;
        }
    }
}
