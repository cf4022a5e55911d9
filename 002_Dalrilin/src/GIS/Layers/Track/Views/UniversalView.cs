/*
 * Builds the chart indicators for one piece of equipment over a time interval: a line per visible
 * fuel tank, an optional total-fuel line, speed, external power voltage and engine running ranges.
 * LoadInterval finds each sensor in the unit of work's locally loaded sensors and reads its data
 * through the shared connection. Line series go through ViewBase.ProcessValues with the interval
 * bounds. Each result is appended to the inherited Indicators list in a fixed order. Colors come
 * from the readonly fields at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Sensors;
using Dalrilin.Sensors.Values;
using Devart.Data.PostgreSql;

namespace Dalrilin.GIS.Layers.Track.Views
{
  public class UniversalView : ViewBase
  {
    /// <summary>
    /// Every instance returns the same GUID, even though a new Guid is built on each call.
    /// </summary>
    public override System.Guid Id { get { return new System.Guid("7a309cfd-1768-47bc-ad9b-517c08cd6e69"); } }
    public override string Name { get { return "Датчики"; } }

    public UniversalView(long equipmentId)
      : base(equipmentId)
    {
    }
        
    public override void LoadInterval(ISensorUnitOfWork sensorUnitOfWork, PgSqlConnection connection, DateTime from, DateTime till)
    {
      ISensorRepository sensorRepository = sensorUnitOfWork.SensorRepository;

      //Общие хар-ки
      TotalVolumeOfFuelSensor totalVolumeOfFuelSensor = sensorRepository.GetLocal().OfType<TotalVolumeOfFuelSensor>().FirstOrDefault(s => s.Visible);

      //Объём топлива в баках 
      //  датчики объёма топлива в баках
      List<FuelVolumeSensor> fuelVolumeSensors = sensorRepository.GetLocal().OfType<FuelVolumeSensor>().Where(s => s.Visible && (s.Metrics.Equals("м³") || s.Metrics.Equals("л"))).OrderBy(s => s.Name).ToList();
      // Tanks are sorted by name, so the loop index that picks a color from tankVolumeColors is
      // the same from one load to the next; only sensors measured in м³ or л are included.
      for (int i = 0; i < fuelVolumeSensors.Count; i++)
      {
        FuelVolumeSensor fuelVolumeSensor = fuelVolumeSensors[i];
        // With precision 2 and metrics "л" the format becomes "{0,5:F2} л": right-aligned in 5
        // characters with two decimals. Tanks beyond the third get a null color.
        LineIndicator indicator = new LineIndicator(fuelVolumeSensor.Name) { Color = i < tankVolumeColors.Length ? tankVolumeColors[i] : (Color?)null, Metrics = fuelVolumeSensor.Metrics, Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + fuelVolumeSensor.Precision, fuelVolumeSensor.Precision, fuelVolumeSensor.Metrics) };
        List<AnalogValue> analogValues; List<IntervalMonotonicity> intervalMonotonicities;
        fuelVolumeSensor.GetVolumeData(connection, from, till, out analogValues, out intervalMonotonicities);
        ViewBase.ProcessValues(analogValues, from, till);
        indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
        // When a visible total sensor exists, the consumption counter goes on the total line
        // instead, so the per-tank lines carry none.
        if (totalVolumeOfFuelSensor == null)
        {
          // Only consumption intervals are summed; with none the counter is 0.
          indicator.Counter = intervalMonotonicities.Where(m => m.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(m => m.Value);
          indicator.CounterMetrics = fuelVolumeSensor.Metrics;
        }
        Indicators.Add(indicator);
      }
      //  датчик общего объёма топлива в баках
      if (totalVolumeOfFuelSensor != null)
      {
        // The total sensor needs at least one item, and its first item supplies the unit and
        // precision for the whole line.
        string metrics = totalVolumeOfFuelSensor.Items.First().Metrics;
        int precision = totalVolumeOfFuelSensor.Items.First().Precision;
        LineIndicator indicator = new LineIndicator(totalVolumeOfFuelSensor.Name) { Color = totalVolumeColor, Metrics = metrics, Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics) };
        List<AnalogValue> analogValues; List<IntervalMonotonicity> tankOilVolumeValue;
        totalVolumeOfFuelSensor.GetVolumeData(connection, from, till, out analogValues, out tankOilVolumeValue);
        ViewBase.ProcessValues(analogValues, from, till);
        indicator.Values.AddRange(analogValues.Select(v => new ValueBase(v.Time, v.SmoothedValue)));
        indicator.Counter = tankOilVolumeValue.Where(i => i.IntervalType == IntervalMonotonicity.EIntervalType.Consumption).Sum(i => i.Value);
        indicator.CounterMetrics = metrics;
        Indicators.Add(indicator);
      }

      //  скорость
      using (PgSqlCommand command = new PgSqlCommand("track_get_speed", connection) { CommandType = CommandType.StoredProcedure })
      {
        // The stored procedure receives the equipment id and the interval bounds as a timestamp
        // with time zone.
        command.Parameters.Add("p_equipment_id", PgSqlType.BigInt).Value = EquipmentId;
        command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;
        using (PgSqlDataReader reader = command.ExecuteReader())
        {
          List<ValueBase> values = new List<ValueBase>();
          while (reader.Read())
          {
            // The casts expect record_time as a DateTime and speed as a float column; any other
            // column type throws InvalidCastException.
            values.Add(new ValueBase((System.DateTime)reader["record_time"], (float)reader["speed"]));
          }

          string metrics = "км/час";
          int precision = 0;
          // Speed uses Y axis 1 with whole numbers, so it is scaled apart from the fuel lines,
          // which set no axis.
          LineIndicator indicator = new LineIndicator("Скорость") { Color = speedColor, Metrics = metrics, Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics), YAxis = 1 };
          ViewBase.ProcessValues(values, @from, till);
          indicator.Values.AddRange(values);
          Indicators.Add(indicator);
        }
      }
      // Only the first external power sensor is used, and unlike the fuel sensors its Visible flag
      // is not checked.
      if (sensorRepository.GetLocal().OfType<ExternalPowerSensor>().FirstOrDefault() is ExternalPowerSensor externalPowerSensor)
      {
        List<ValueBase> values = externalPowerSensor.GetAnalogValues(connection, from, till).Cast<ValueBase>().ToList();
        string metrics = "В";
        int precision = 1;
        LineIndicator indicator = new LineIndicator("Сеть") { Color = lineColor, Metrics = metrics, Format = string.Format("{{0,{0}:F{1}}} {2}", 3 + precision, precision, metrics), YAxis = 1 };
        ViewBase.ProcessValues(values, @from, till);
        indicator.Values.AddRange(values);
        Indicators.Add(indicator);
      }
      if (sensorRepository.GetLocal().OfType<EngineSensor>().FirstOrDefault() is EngineSensor engineSensor)
      {
        StripLineIndicator indicator = new StripLineIndicator(engineSensor.Name) { Color = engineColor };
        IEnumerable<Range<System.DateTime>> ranges = engineSensor.GetRanges(connection, from, till);
        indicator.Values.AddRange(ranges);
        // Engine time is the sum of range lengths in hours. For example, a range from 08:00 to
        // 10:30 adds 2.5.
        double? engineTime = ranges.SumEx(r => (r.UpperBound - r.LowerBound).TotalHours);
        indicator.Counter = engineTime;
        indicator.CounterMetrics = "час";
        Indicators.Add(indicator);
      }
    }
    
    #region Colors

    private readonly Color[] tankVolumeColors = new Color[] { Color.Yellow, Color.Gold, Color.Orange };
    private readonly Color totalVolumeColor = Color.Silver;
    private readonly Color lineColor = Color.Red;
    private readonly Color speedColor = Color.LightSkyBlue;
    /// <summary>
    /// An alpha of 120 out of 255 makes the engine strip a semi-transparent orange.
    /// </summary>
    private readonly Color engineColor = Color.FromArgb(120, 255, 165, 0);

    #endregion
  }
}
