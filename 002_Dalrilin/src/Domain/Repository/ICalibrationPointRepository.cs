/*
 * Calibration point storage: Query takes a filter expression and returns an IQueryable that
 * callers can extend before it runs, while GetLocal returns a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalrilin.Sensors;

namespace Dalrilin.Domain.Repository
{
    public interface ICalibrationPointRepository
    {
        void Add(CalibrationPoint point);
        void Edit(CalibrationPoint point);
        void Delete(CalibrationPoint point);
        IQueryable<CalibrationPoint> Query(Expression<System.Func<CalibrationPoint, bool>> expression);
        IList<CalibrationPoint> GetLocal();
    }
}
