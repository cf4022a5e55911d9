/*
 * Groups three repositories over one shared DbContext so that one SaveChanges call writes all
 * their changes together. Save first removes calibration points from
 * CalibrationPointRepository.GetLocal() whose Sensor is null, then saves. Dispose disposes the
 * context.
 */
using System;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Repository;
using Dalrilin.Sensors;
using System.Data.Entity;
using System.Linq;

namespace Dalrilin.Data.Database
{
    public class SensorUnitOfWork : ISensorUnitOfWork, IDisposable
    {
        private readonly DbContext _dbContext;

        public ISensorRepository SensorRepository { get; }
        public ISensorGroupRepository SensorGroupRepository { get; }
        public ICalibrationPointRepository CalibrationPointRepository { get; }

        public SensorUnitOfWork(DbContext dbContext)
        {
            _dbContext = dbContext;
            SensorRepository = new SensorRepository(dbContext);
            SensorGroupRepository = new SensorGroupRepository(dbContext);
            CalibrationPointRepository = new CalibrationPointRepository(dbContext);
        }

        public void Save()
        {
            // Points with no Sensor are deleted within the same SaveChanges call rather than
            // written as they are.
            foreach (var calibrationPoint in CalibrationPointRepository.GetLocal().Where(point => point.Sensor == null))
            {
                CalibrationPointRepository.Delete(calibrationPoint);
            }

            _dbContext.SaveChanges();
        }

        public void Dispose()
        {
            // The null check means a unit of work built with a null context can still be disposed
            // without error.
            _dbContext?.Dispose();
        }
    }
}
