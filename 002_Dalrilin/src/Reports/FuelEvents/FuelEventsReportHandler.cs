/*
 * Builds the fuel-events report from fuel-level data for either one sensor or a set of equipment
 * items. Execute chooses the source: a sensor id takes precedence, otherwise each equipment id is
 * loaded and processed in parallel. Each GetEquipmentData overload opens its own database
 * connection and context and finds a fuel sensor. It then reads smoothed levels and monotonic
 * intervals for the report interval and turns the intervals into operations stamped with the
 * equipment's identity. A null result means no suitable sensor was found, and that item is dropped
 * from the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.PostgreSql;
using Dalrilin.Data.Repository;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;

namespace Dalrilin.Reports.FuelEvents
{
    public class FuelEventsReportHandler : GenericReportHandler<FuelEventsReportParameters>
    {
        public FuelEventsReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        protected override IReportData Execute(FuelEventsReportParameters parameters)
        {
            try
            {
                // The file name depends only on Detailing, and the interval bounds are resolved
                // here for the report header.
                var reportData = new FuelEventsReportData(parameters.Detailing ? "fuel_events_detail" : "fuel_events")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                };

                // When neither a sensor id nor any equipment id is given, Equipments is left
                // unset.
                if (parameters.SensorId.HasValue)
                { 
                    // Wrapping the single result in a list lets the same null filter apply, giving
                    // an empty list when the sensor is not a fuel-volume sensor.
                    reportData.Equipments = new List<EquipmentData> { GetEquipmentData(parameters.SensorId.Value, parameters) }.Where(data => data != null).ToList();
                }
                else if (parameters.EquipmentIds != null && parameters.EquipmentIds.Length > 0)
                { 
                    // ForceParallelism runs the per-equipment work concurrently, with each item
                    // opening its own connection and context. Without AsOrdered, the result order
                    // need not follow EquipmentIds.
                    reportData.Equipments = parameters.EquipmentIds.Select(id => AggregateService.EquipmentRepository.GetById(id)).AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .Select(equipment => GetEquipmentData(equipment, parameters)).Where(data => data != null).ToList();
                }

                return reportData;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                // A bare throw rethrows the exception with its original stack trace after logging.
                throw;
            }
        }

        private EquipmentData GetEquipmentData(Equipment equipment, FuelEventsReportParameters parameters)
        {
            var fromTime = parameters.Interval.GetFromTime();
            var tillTime = parameters.Interval.GetTillTime();

            // A raw PgSql connection feeds the volume readings while the context serves the sensor
            // lookup; both are disposed before the method returns.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorsRepo = new GenericRepository<SensorBase>(context);
                    var sensors = sensorsRepo.Query(s => s.ObjectId == equipment.Id).ToList();
                    // TankReport selects the tank sensor instead of the fuel-volume sensor among
                    // this equipment's sensors.
                    var llsSensor = parameters.TankReport ? sensors.GetTankSensor() : sensors.GetFuelVolumeSensor();
                    if (llsSensor != null)
                    {
                        llsSensor.GetVolumeData(connection, fromTime, tillTime, out List<AnalogValue> levels, out List<IntervalMonotonicity> intervalMonotonicities);

                        // Consumption adds the absolute values of consumption-type intervals, so
                        // intervals valued -12 and -8 give 20.
                        var equipmentData = new EquipmentData
                        {
                            EquipmentId = equipment.Id,
                            Name = equipment.Name,
                            Label = equipment.Label,
                            TankVolume = llsSensor.TankVolume,

                            Consumption = (from ii in intervalMonotonicities where ii.IntervalType == IntervalMonotonicity.EIntervalType.Consumption select ii).SumEx(ii => (double?)Math.Abs(ii.Value))
                        };

                        // Initial and final volumes come from the first and last smoothed levels
                        // and stay null when no levels were read.
                        if (levels.Any())
                        {
                            equipmentData.InitialVolume = levels.FirstOrDefault()?.SmoothedValue;
                            equipmentData.FinalVolume = levels.LastOrDefault()?.SmoothedValue;
                        }

                        // The callback hands the operation list to FillTransactions together with
                        // this equipment's id and the report interval.
                        var operations = GetOperationsList(llsSensor, intervalMonotonicities, connection,
                            AggregateService.Geocoder, list =>
                            {
                                FillTransactions(list, AggregateService.FuelEventsRepository, equipment.Id, fromTime, tillTime);
                            });

                        // Each operation is copied into an OperationDetail that carries the
                        // equipment's id, name and label.
                        var operationsDetail = operations.Select(operation => new OperationDetail(operation)
                        {
                            EquipmentId = equipment.Id,
                            Name = equipment.Name,
                            Label = equipment.Label
                        }).ToList();

                        equipmentData.Operations.AddRange(operationsDetail);

                        return equipmentData;
                    }
                }
            }

            return null;
        }

        private EquipmentData GetEquipmentData(long sensorId, FuelEventsReportParameters parameters)
        { 
            var fromTime = parameters.Interval.GetFromTime();
            var tillTime = parameters.Interval.GetTillTime();

            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var context = AggregateService.DbContextFactory.GetContext(true))
                {
                    var sensorsRepo = new GenericRepository<SensorBase>(context);
                    // Only the first sensor with this id is used, and the pattern match skips any
                    // sensor that is not a fuel-volume sensor. TankReport is not consulted on this
                    // path.
                    var sensor = sensorsRepo.Query(s => s.SensorId == sensorId).FirstOrDefault();
                    if (sensor is IFuelVolumeSensor llsSensor)
                    {
                        // The equipment may be missing, so its name and label are read with null
                        // propagation and the id comes from the sensor.
                        Equipment equipment = AggregateService.EquipmentRepository.GetById(llsSensor.ObjectId);

                        llsSensor.GetVolumeData(connection, fromTime, tillTime, out List<AnalogValue> levels, out List<IntervalMonotonicity> intervalMonotonicities);

                        var equipmentData = new EquipmentData
                        {
                            EquipmentId = llsSensor.ObjectId,
                            Name = equipment?.Name,
                            Label = equipment?.Label,
                            TankVolume = llsSensor.TankVolume,

                            Consumption = (from ii in intervalMonotonicities where ii.IntervalType == IntervalMonotonicity.EIntervalType.Consumption select ii).SumEx(ii => (double?)Math.Abs(ii.Value))
                        };

                        if (levels.Any())
                        {
                            equipmentData.InitialVolume = levels.FirstOrDefault()?.SmoothedValue;
                            equipmentData.FinalVolume = levels.LastOrDefault()?.SmoothedValue;
                        }

                        // No callback is passed here, so FillTransactions does not run for a
                        // single-sensor report.
                        var operations = GetOperationsList(llsSensor, intervalMonotonicities, connection, AggregateService.Geocoder, null);

                        var operationsDetail = operations.Select(operation => new OperationDetail(operation)
                        {
                            EquipmentId = llsSensor.ObjectId,
                            Name = equipment?.Name,
                            Label = equipment?.Label
                        }).ToList();

                        equipmentData.Operations.AddRange(operationsDetail);

                        return equipmentData;
                    }
                }
            }

            return null;
        }
    }
}
