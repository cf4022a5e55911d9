/*
 * Builds a daily boat report. The info class shows an equipment page and a date-only period page,
 * pre-selecting any ids passed in, and SetParameters copies the user's choices into
 * BoatDailyReportParameters. The handler then loads each chosen boat in parallel on its own
 * database connection: it sets the session time zone, calls a stored procedure and deserializes
 * one JSON row per day into DailyData. BoatData computes its totals, averages and rates from those
 * daily rows each time they are read, so nothing is cached and the results follow any later change
 * to the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Devart.Data.PostgreSql;
using Castle.Core.Internal;
using Dalrilin.Extensions;
using Dalrilin.Domain.Model;
using Dalrilin.UI.Controls;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.WelriZo.Boat.BoatDaily
{
    public class BoatDailyReportInfo : GenericReportInfo<BoatDailyReportParameters>
    {
        public override Guid Guid => new Guid("157576C2-42E8-4025-A9D1-09C381422475");

        public override string Name => "Ежедневный отчет катера";

        public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService)
        {
            // Same pages with nothing pre-selected.
            return GetParametersPageControls(aggregateService, null, ItemType.None);
        }

	public override WizardPageControlBase[] GetParametersPageControls(IWizardPageAggregateService aggregateService, IList<long> itemIds, ItemType itemType)
        {
            // Interior page for choosing objects; any ids passed in are added to its EquipmentIDs
            // before the pages are returned.
            var pageControlUnits = new WizardPageEquipments(aggregateService) { InteriorPage = true, PageTitle = "Выберите объекты" };
            // Date-only period selection.
            var pagePeriod = new WizardPagePeriod(aggregateService) { UseTime = false };            
            // заполняем список выбранных объектов
            if (itemIds != null && itemIds.Count > 0)
                itemIds.ForEach(id => pageControlUnits.EquipmentIDs.Add(id));

            return new WizardPageControlBase[] { pageControlUnits, pagePeriod };
        }

        public override void SetParameters(WizardPageControlBase[] pageControls)
        {
            // First throws if either page type is absent, so the array must come from
            // GetParametersPageControls or otherwise hold both page types.
            var pageUnits = pageControls.OfType<WizardPageEquipments>().First();
            var pagePeriod = pageControls.OfType<WizardPagePeriod>().First();

            Parameters.ShipIds = pageUnits.EquipmentIDs.ToArray();
            // With an explicit period the chosen bounds are stored; otherwise only the flags are
            // kept, and the handler gets the bounds through GetFromTime and GetTillTime.
            if (pagePeriod.Flags.HasFlag(PeriodFlags.Specified))
            {
                Parameters.Interval = new ReportInterval
                {
                    From = pagePeriod.From,
                    Till = pagePeriod.Till
                };
            }
            else
                Parameters.Interval = new ReportInterval { Flags = pagePeriod.Flags };
        }
    }

    public class BoatDailyReportParameters : ParametersBase
    {        
        public long[] ShipIds { get; set; }

        public ReportInterval Interval { get; set; }
    }

    public class BoatDailyReportData : IReportData
    {
        public string FileName => "boat_daily";

        public DateTime From { get; set; }
        
        public DateTime Till { get; set; }

        public List<BoatData> Boats { get; set; } = new List<BoatData>();


        public class BoatData
        {
            public int BoatId { get; set; }

            public string Name { get; set; }

            public List<DailyData> DailyDatas { get; } = new List<DailyData>();

            public double? Distance => DailyDatas.SumEx(dd => dd.Distance);

            /// <summary>
            /// Null when underway hours are null or zero, because the lifted comparison is false
            /// then; for example, a distance of 120 over 8 hours gives 15.
            /// </summary>
            public double? SpeedAverage
            {
                get
                {
                    if (UnderwayHours > 0)
                        return Distance / UnderwayHours;

                    return null;
                }
            }

            public double? UnderwayHours => DailyDatas.SumEx(dd => dd.UnderwayHours);

            public double? AtAnchorHours => DailyDatas.SumEx(dd => dd.AtAnchorHours);

            /// <summary>
            /// Lifted subtraction gives null if either sum is null; for example, 10 engine hours
            /// with 2 idling gives 8.
            /// </summary>
            public double? UnderwayEngineHours => EngineHours - IdlingHours;

            public double? IdlingHours => DailyDatas.SumEx(dd => dd.IdlingHours);

            public double? EngineHours => DailyDatas.SumEx(dd => dd.EngineHours);

            public double? UnderwayFuelConsumption => FuelConsumption - IdlingFuelConsumption;

            public double? IdlingFuelConsumption => DailyDatas.SumEx(dd => dd.IdlingFuelConsumption);

            public double? FuelConsumption => DailyDatas.SumEx(dd => dd.FuelConsumption);

            public double? HeaterFuelConsumption => DailyDatas.SumEx(dd => dd.HeaterFuelConsumption);

            /// <summary>
            /// Heater fuel is added with lifted addition, so a null heater total makes the whole
            /// total null rather than counting as zero.
            /// </summary>
            public double? TotalFuelConsumption => FuelConsumption + HeaterFuelConsumption;

            /// <summary>
            /// Averages and maxima of the daily engine speeds, not values recomputed from the
            /// totals.
            /// </summary>
            public double? EngineAverageSpeed => DailyDatas.AverageEx(dd => dd.EngineAverageSpeed);

            public double? EngineMaxSpeed => DailyDatas.MaxEx(dd => dd.EngineMaxSpeed);

            /// <summary>
            /// Fuel per underway engine hour: 40 underway fuel over 8 hours gives 5; null when the
            /// hours are null, zero or negative.
            /// </summary>
            public double? UnderwayFuelRate
            {
                get
                {
                    if (UnderwayEngineHours > 0)
                        return UnderwayFuelConsumption / UnderwayEngineHours;
                    return null;
                }
            }

            public double? IdlingFuelRate
            {
                get
                {
                    if (IdlingHours > 0)
                        return IdlingFuelConsumption / IdlingHours;

                    return null;
                }
            }

            /// <summary>
            /// Underway fuel per unit of distance, excluding idling fuel; for example, 60 over 120
            /// gives 0.5.
            /// </summary>
            public double? SpecificFuelConsumption
            {
                get
                {
                    if (Distance > 0)
                        return UnderwayFuelConsumption / Distance;

                    return null;
                }
            }

            /// <summary>
            /// The boat's name is what appears wherever the object is turned into text.
            /// </summary>
            public override string ToString() => Name;
        }


        /// <summary>
        /// One row of the stored procedure result. The JsonProperty names map the snake_case keys,
        /// and the computed properties have no setter, so deserialization does not set them.
        /// </summary>
        public class DailyData
        {
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("distance")]
            public double? Distance { get; set; }

            /// <summary>
            /// Same formulas as in BoatData, but over one day's values.
            /// </summary>
            public double? SpeedAverage
            {
                get
                {
                    if (UnderwayHours > 0)
                        return Distance / UnderwayHours;

                    return null;
                }
            }

            [JsonProperty("underway")]
            public double? UnderwayHours { get; set; }

            [JsonProperty("at_anchor")]
            public double? AtAnchorHours { get; set; }

            [JsonProperty("idling")]
            public double? IdlingHours { get; set; }

            public double? UnderwayEngineHours => EngineHours - IdlingHours;

            [JsonProperty("engine_hours")]
            public double? EngineHours { get; set; }

            [JsonProperty("idling_fuel_consumption")]
            public double? IdlingFuelConsumption { get; set; }

            public double? UnderwayFuelConsumption => FuelConsumption - IdlingFuelConsumption;

            [JsonProperty("fuel_consumption")]
            public double? FuelConsumption { get; set; }

            [JsonProperty("heater_fuel_consumption")]
            public double? HeaterFuelConsumption { get; set; }

            public double? TotalFuelConsumption => FuelConsumption + HeaterFuelConsumption;

            [JsonProperty("engine_average_speed")]
            public double? EngineAverageSpeed { get; set; }

            [JsonProperty("engine_max_speed")]
            public double? EngineMaxSpeed { get; set; }

            public double? UnderwayFuelRate
            {
                get
                {
                    if (UnderwayEngineHours > 0)
                        return UnderwayFuelConsumption / UnderwayEngineHours;

                    return null;
                }
            }

            public double? IdlingFuelRate
            {
                get
                {
                    if (IdlingHours > 0)
                        return IdlingFuelConsumption / IdlingHours;

                    return null;
                }
            }

            public double? SpecificFuelConsumption
            {
                get
                {
                    if (Distance > 0)
                        return UnderwayFuelConsumption / Distance;

                    return null;
                }
            }
        }
    }

    public class BoatDailyReportHandler : GenericReportHandler<BoatDailyReportParameters>
    {
        public BoatDailyReportHandler(IReportHandlerAggregateService aggregateService)
            : base(aggregateService)
        { }

        protected override IReportData Execute(BoatDailyReportParameters parameters)
        {
            try
            {
                // ForceParallelism runs the per-boat queries concurrently even for short lists;
                // without AsOrdered, PLINQ does not keep source order, so Boats may not follow the
                // order of ShipIds.
                var result = new BoatDailyReportData
                {
                    From = parameters.Interval.GetFromTime(),
                    Till = parameters.Interval.GetTillTime(),
                    Boats = parameters.ShipIds.AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism).Select(id => GetBoatData((int)id, parameters)).ToList()
                };

                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from the parallel query arrive wrapped in an AggregateException; they
                // are logged, and the bare throw keeps the original stack trace.
                Logger.Error(ex);
                throw;
            }
        }

        private BoatDailyReportData.BoatData GetBoatData(int boatId, BoatDailyReportParameters parameters)
        {
            // The equipment label becomes the boat name; GetById is called from the parallel
            // workers in Execute, once per boat.
            var result = new BoatDailyReportData.BoatData
            {
                BoatId = boatId,
                Name = AggregateService.EquipmentRepository.GetById(boatId).Label
            };

            // Each call opens and disposes its own connection, so the parallel boats share no
            // connection or session state.
            using (var connection = new PgSqlConnection(AggregateService.ConnectionStringProvider.ConnectionString))
            {
                connection.Open();

                using (var cmd = connection.CreateCommand())
                {
                    // Sets the session zone to the local offset at the start of the period, minutes
                    // and daylight saving included, so the timestamptz bounds and daily grouping
                    // follow local time.
                    cmd.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(parameters.Interval.GetFromTime())}'";
                    cmd.ExecuteNonQuery();
                }
                // Runs after SET TIME ZONE on the same connection; a setting made on another
                // connection would not apply to this session.
                using (var cmd = new PgSqlCommand("report_boat_daily", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add("p_boat_id", PgSqlType.Int4).Value = boatId;
                    // The bounds are computed again here from the same interval that supplies the
                    // report's From and Till.
                    cmd.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetFromTime();
                    cmd.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = parameters.Interval.GetTillTime();

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row holds one day as JSON text in daily_data; the direct cast
                            // to string throws if the column is NULL.
                            var row = (string)reader["daily_data"];

                            var dailyData = JsonConvert.DeserializeObject<BoatDailyReportData.DailyData>(row);
                            // Rows are appended in the order the reader returns them; the code
                            // applies no sorting by date.
                            result.DailyDatas.Add(dailyData);
                        }
                    }
                }
            }

            return result;
        }
    }
}
