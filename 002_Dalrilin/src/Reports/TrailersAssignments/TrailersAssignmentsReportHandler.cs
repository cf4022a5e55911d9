/*
 * Builds the trailer-registration report. For each selected vehicle it reads trailer bindings and
 * driver assignments from PostgreSQL stored procedures, joins the two, and marks unusual values.
 * Execute loads all trailers and drivers once, runs GetTrailersBindings for each vehicle in
 * parallel, and flattens the results. GetTrailersBindings flags a vehicle's gaps and durations
 * against that vehicle's mean and standard deviation, then attaches an overlapping driver. Execute
 * then computes per-trailer gaps across all vehicles and groups the bindings into compound rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Devart.Data.PostgreSql;
using MathNet.Numerics.Statistics;
using Dalrilin.Domain.Model;
using Dalrilin.Extensions;
using Range = Dalrilin.Domain.Model.Range<System.DateTime>;
using System.Linq;

namespace Dalrilin.Reports.TrailersAssignments
{
	/// <summary>
	/// Обработчик отчета "Регистрации прицепов".
	/// </summary>
	public class TrailersAssignmentsReportHandler : GenericReportHandler<TrailersAssignmentsReportParameters>
	{
		public TrailersAssignmentsReportHandler(IReportHandlerAggregateService aggregateService) : 
            base(aggregateService)
		{
        }

        protected override IReportData Execute(TrailersAssignmentsReportParameters parameters)
        {
            try
            {
                // These lists are loaded once and shared by every parallel GetTrailersBindings
                // call, which only reads them to look up names by id.
                var trailers = AggregateService.TrailerRepository.GetAll().ToList();
                var drivers = AggregateService.DriverRepository.GetAll().ToList();
                // ForceParallelism makes PLINQ process vehicles concurrently even where it would
                // choose sequential execution. No ordering is requested, so Bindings is not in
                // vehicle order.
                var list = new TrailersAssignmentsReportData("trailers_bindings")
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Bindings = parameters.UnitIds
                        .Select(id => AggregateService.EquipmentRepository.GetById(id))
                        .AsParallel()
                        .WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .SelectMany(vehicle => GetTrailersBindings(vehicle, trailers, drivers, parameters))
                        .ToList(),
                };
                // The key holds only TrailerId, so each group is one trailer's bindings on any
                // vehicle.
                foreach (var grouping in list.Bindings.GroupBy(b => new {b.TrailerId}))
                {
                    DateTime? previous = null;
                    foreach (var binding in grouping.OrderBy(g => g.Begin))
                    {
                        // This is the gap since this trailer's previous binding ended, and the
                        // first binding gets zero. Example: 10:00–11:00 then 12:30 gives 1 h 30
                        // min. A binding with no End sets previous to null, so the next one also
                        // gets zero.
                        binding.TrailerTimeBetween = binding.Begin - (previous ?? binding.Begin);
                        previous = binding.End;
                    }
                    var values = grouping.Select(b => b.TrailerTimeBetween.TotalSeconds).ToList();
                    var descriptiveStatistics = new DescriptiveStatistics(values);
                    var mean = descriptiveStatistics.Mean;
                    var standardDeviation = descriptiveStatistics.StandardDeviation;
                    foreach (var binding in grouping)
                    {
                        // Gaps more than one standard deviation from the mean are flagged.
                        // Example: gaps of 0, 600 and 7200 s give a mean of 2600 s and a sample
                        // deviation of about 3995 s, so only 7200 s is marked.
                        binding.HighlightTrailerTimeBetween = 
                            binding.TrailerTimeBetween.TotalSeconds > mean + standardDeviation ||
                            binding.TrailerTimeBetween.TotalSeconds < mean - standardDeviation;
                    }
                }

                // There is one compound row per vehicle, driver and trailer combination. Names are
                // taken from the first binding in each group.
                list.CompoundBindings = list.Bindings
                    .GroupBy(b => new {b.EquipmentId, b.DriverId, b.TrailerId})
                    .Select(g => new CompoundBinding
                    {
                        EquipmentId = g.Key.EquipmentId,
                        EquipmentName = g.FirstOrDefault()?.EquipmentName,
                        DriverId = g.Key.DriverId,
                        DriverName = g.FirstOrDefault()?.DriverName,
                        TrailerId = g.Key.TrailerId,
                        TrailerName = g.FirstOrDefault()?.TrailerName,
                        Bindings = g.ToList(),
                    })
                    .ToList();

                return list;
            }
            catch (Exception e)
            {
                // The exception is rethrown with its original stack trace, so the caller still
                // sees the failure after logging.
                Logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Возвращает информацию о привязках прицепа к ТС.
        /// </summary>
        private List<TrailerBinding> GetTrailersBindings(Equipment equipment, List<Trailer> trailers, List<Driver> drivers, TrailersAssignmentsReportParameters parameters)
        {
            var from = parameters.Interval.GetFromTime();

            var till = parameters.Interval.GetTillTime();
            // The end is capped at the current time, so open bindings are measured up to now
            // rather than to a future period end. Example: period ends tomorrow and it is now
            // 15:00, so till becomes 15:00.
            till = till < DateTime.Now ? till : DateTime.Now;

            var result = new List<TrailerBinding>();

            var driverAssignments = new List<DriverAssignmentBase>();
            // Each vehicle call opens its own connection, so parallel calls never share one, and
            // the time-zone setting below applies only to this session.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                try
                {
                    connection.Open();
                    using (PgSqlCommand command = connection.CreateCommand())
                    {
                        // The session uses the local offset at the start of the period, minutes
                        // and daylight saving included, so timestamptz values come back in local
                        // time.
                        command.CommandText = $@"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
                        command.ExecuteNonQuery();
                    }

                    var query = new PgSqlCommand("get_trailers_bindings", connection);
                    query.CommandType = CommandType.StoredProcedure;
                    query.CommandTimeout = CommandTimeout;

                    using (query)
                    {
                        query.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipment.Id;
                        query.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                        query.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                        // The procedure receives an interval of 180 seconds, while CommandTimeout
                        // separately limits how long the client waits.
                        query.Parameters.Add("p_timeout", PgSqlType.Interval).Value = TimeSpan.FromSeconds(180);
                        using (var reader = query.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var trailerId = reader.GetNullableValue<long>("trailer_id");
                                // This is a linear search in the preloaded list. An unknown id
                                // leaves TrailerName null.
                                var trailer = trailers.FirstOrDefault(t => t.Id.Equals(trailerId));
                                var begin = reader.GetNullableValue<DateTime>("begin_time");
                                var end = reader.GetNullableValue<DateTime?>("end_time");
                                var duration = reader.GetNullableValue<TimeSpan?>("duration");
                                // A binding without end_time is treated as lasting until till for
                                // EndNotNull, Range and the fallback duration. DurationNotNull
                                // prefers the stored duration and drops fractional seconds.
                                // Example: begin 10:00:00, no end and till 10:05:30.7 give 330 s.
                                var binding = new TrailerBinding
                                {
                                    EquipmentId = equipment.Id,
                                    EquipmentName = equipment.ToString(),
                                    TrailerId = trailerId,
                                    TrailerName = trailer?.Name,
                                    Begin = begin,
                                    End = end,
                                    EndNotNull = end ?? till,
                                    Duration = duration,
                                    DurationNotNull = TimeSpan.FromSeconds((long)(duration ?? ((end ?? till) - begin)).TotalSeconds),
                                    BindingCount = reader.GetNullableValue<int>("binding_count"),
                                    Range = new Range(begin, end ?? till),
                                };
                                result.Add(binding);
                            }
                        }
                    }

                    // These are per-vehicle gaps, from the end of one trailer binding on this
                    // vehicle to the start of the next. The zero-for-first and null-End rules are
                    // the same as in Execute's per-trailer pass.
                    DateTime? previous = null;
                    foreach (var binding in result.OrderBy(g => g.Begin))
                    {
                        binding.EquipmentTimeBetween = binding.Begin - (previous ?? binding.Begin);
                        previous = binding.End;
                    }
                    var values1 = result.Select(b => b.EquipmentTimeBetween.TotalSeconds).ToList();
                    var descriptiveStatistics1 = new DescriptiveStatistics(values1);
                    var mean1 = descriptiveStatistics1.Mean;
                    var standardDeviation1 = descriptiveStatistics1.StandardDeviation;

                    var values2 = result.Select(b => b.DurationNotNull.TotalSeconds).ToList();
                    var descriptiveStatistics2 = new DescriptiveStatistics(values2);
                    var mean2 = descriptiveStatistics2.Mean;
                    var standardDeviation2 = descriptiveStatistics2.StandardDeviation;

                    foreach (var binding in result)
                    {
                        // Gaps are flagged outside the mean ± one standard deviation, but
                        // durations only outside ± two. Example: a mean of 3600 s with a deviation
                        // of 600 s flags durations below 2400 s or above 4800 s.
                        binding.HighlightEquipmentTimeBetween =
                            binding.EquipmentTimeBetween.TotalSeconds > mean1 + standardDeviation1 ||
                            binding.EquipmentTimeBetween.TotalSeconds < mean1 - standardDeviation1;
                        binding.HighlightDuration =
                            binding.DurationNotNull.TotalSeconds > mean2 + standardDeviation2 * 2 ||
                            binding.DurationNotNull.TotalSeconds < mean2 - standardDeviation2 * 2;
                    }
                    
                    // Назначенные водители за период
                    var query1 = new PgSqlCommand("get_drivers_bindings", connection);
                    query1.CommandType = CommandType.StoredProcedure;
                    query1.CommandTimeout = CommandTimeout;

                    using (query1)
                    {
                        query1.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = equipment.Id;
                        query1.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
                        query1.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
                        query1.Parameters.Add("p_timeout", PgSqlType.Interval).Value = TimeSpan.FromSeconds(180);
                        using (var reader1 = query1.ExecuteReader())
                        {
                            while (reader1.Read())
                            {
                                var driverId = reader1.GetNullableValue<long>("driver_id");
                                // An id missing from the preloaded drivers leaves DriverName null.
                                var driver = drivers.FirstOrDefault(d => d.Id.Equals(driverId));
                                var begin = reader1.GetNullableValue<DateTime>("begin_time");
                                var end = reader1.GetNullableValue<DateTime?>("end_time");
                                var binding = new DriverAssignmentBase
                                {
                                    DriverId = driverId,
                                    DriverName = driver?.FullName,
                                    Begin = begin,
                                    End = end,
                                    Range = new Range(begin, end ?? till),
                                };
                                driverAssignments.Add(binding);
                            }
                        }
                    }                    
                }
                finally
                {
                    // This closes the connection explicitly even when a query fails, before the
                    // using block disposes it.
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
            // Указываем назначенного водителя
            foreach (var binding in result)
            {
                // The first assignment whose range intersects the binding's is used, in the order
                // the procedure returned them. If several drivers overlap, only that one is kept,
                // and with none the driver fields stay unset.
                var assignment = driverAssignments.FirstOrDefault(it => it.Range.GetIntersectionRange(binding.Range) != null);
                if (assignment != null)
                {
                    binding.DriverId = assignment.DriverId;
                    binding.DriverName = assignment.DriverName;
                }
            }
            return result;
        }        
    }
}
