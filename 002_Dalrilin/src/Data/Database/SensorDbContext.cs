/*
 * Entity Framework context over the given connection string, exposing sensors, calibration points
 * and sensor groups as sets; proxy creation is on unless the constructor is told otherwise.
 */
using Dalrilin.Sensors;
using System.Data.Entity;

namespace Dalrilin.Data.Database
{
    public class SensorDbContext : DbContext
    {
        public DbSet<SensorBase> Sensors => Set<SensorBase>();
        public DbSet<CalibrationPoint> CalibrationPoints => Set<CalibrationPoint>();
        public DbSet<SensorGroup> GroupsOfSensors => Set<SensorGroup>();

        public SensorDbContext(string connectionString, bool proxyCreationEnabled = true) : base(connectionString)
        {
            Configuration.ProxyCreationEnabled = proxyCreationEnabled;
        }
    }
}
