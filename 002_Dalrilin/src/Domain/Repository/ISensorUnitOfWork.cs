/*
 * Disposable unit of work over the sensor, sensor group and calibration point repositories, with
 * Save committing them.
 */
using System;

namespace Dalrilin.Domain.Repository
{
    public interface ISensorUnitOfWork : IDisposable
    {
        ISensorRepository SensorRepository { get; }
        ISensorGroupRepository SensorGroupRepository { get; }
        ICalibrationPointRepository CalibrationPointRepository { get; }
        void Save();
    }
}
