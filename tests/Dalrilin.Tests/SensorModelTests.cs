/*
 * Checks that sensors of several kinds round-trip between the database tables and the entity
 * model. Rows are seeded with raw SQL through TestDatabase.Admin, then read or written through a
 * context from SensorDbContextFactory, usually wrapped in a SensorUnitOfWork. Saved changes are
 * checked again with raw SQL or a fresh context. Reading tests also pass an open connection to a
 * sensor's value methods to check calibration and resampling. The constructor, which xUnit runs
 * for each test, gives every test its own user and vehicle, so counts see only that test's rows.
 */
using System;
using System.Linq;
using Dalrilin.Data.Database;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Service;
using Dalrilin.Sensors;
using Dalrilin.UI.Mappers;
using Dalrilin.UI.Models;
using Devart.Data.PostgreSql;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The sensor model through SensorDbContextFactory and SensorUnitOfWork: Entity Framework on
    /// 001_Devart's provider against the database stand-in.
    /// </summary>
    public class SensorModelTests
    {
        /// <summary>
        /// A settable provider, so the factory uses the test user's connection string.
        /// </summary>
        private sealed class ConnectionStringProvider : IConnectionStringProvider
        {
            public string ConnectionString { get; set; }
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so _user exists when the vehicle row
        /// is inserted for its account.
        /// </summary>
        private readonly TestUser _user = new TestUser();
        private readonly SensorDbContextFactory _factory;
        private readonly int _objectId;

        public SensorModelTests()
        {
            // This vehicle owns every sensor in these tests.
            _objectId = int.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name) VALUES (:'p1', 'ТС') RETURNING equipment_id", _user.AccountId));
            _factory = new SensorDbContextFactory(new ConnectionStringProvider { ConnectionString = _user.ConnectionString });
        }

        /// <summary>
        /// Runs admin SQL whose single result, usually from a RETURNING clause, is an integer id.
        /// </summary>
        private int Sql(string sql, params object[] values) => int.Parse(TestDatabase.Admin(sql, values));

        [Fact]
        public void SensorsOfVehicle_LoadWithGroupAndCalibrationLazily()
        {
            // The group takes the vehicle's account through the SELECT, so no account id is
            // passed.
            var groupId = Sql("INSERT INTO sensor_groups (account_id, group_type, name) SELECT account_id, 'Analog', 'Топливо' FROM equipment WHERE equipment_id = :'p1' RETURNING group_id", _objectId);
            var sensorId = Sql("INSERT INTO sensors (sensor_type, object_id, name, analog_sensor_group_id, min_value, max_value, precision, data_source, min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value, min_fuel_up_rate, minimum_stay_timeout, detect_fuel_filling_only_while_stopped, detect_fuel_theft_in_motion, separate_thefts_timeout) VALUES ('FuelVolume', :'p1', 'ДУТ', :'p2', 0, 500, 1, 'Analog', 0, 0, 0, 0, 60, false, false, 600) RETURNING sensor_id", _objectId, groupId);
            // The points are stored high raw value first, but the assertion sorts by RawValue, so
            // storage order does not matter.
            TestDatabase.Admin("INSERT INTO calibration_points (sensor_id, raw_value, value) VALUES (:'p1', 4095, 500), (:'p1', 0, 0)", sensorId);
            // A second, digital sensor means the query must return both kinds, each as its own
            // subtype.
            Sql("INSERT INTO sensors (sensor_type, object_id, name, channel) VALUES ('Digital', :'p1', 'Дверь', 2) RETURNING sensor_id", _objectId);

            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                var sensors = unitOfWork.SensorRepository.Query(s => s.ObjectId == _objectId).ToList();

                Assert.Equal(2, sensors.Count);
                var fuel = sensors.OfType<FuelVolumeSensor>().Single();
                Assert.Equal(sensorId, fuel.SensorId);
                Assert.Equal(600, fuel.SeparateTheftsTimeout.TotalSeconds);
                // Group and calibration are read while the context is still open, after a query
                // that asked only for sensors.
                Assert.Equal("Топливо", fuel.AnalogSensorGroup.Name);
                Assert.Equal(new[] { 0.0, 500.0 }, fuel.Calibration.OrderBy(p => p.RawValue).Select(p => p.Value));
                Assert.Equal(2, sensors.OfType<DigitalSensor>().Single().Channel);
            }
        }

        /// <summary>A level sensor on the digital interface: the lost-connection marker 65535 gives no value, not the top of the calibration.</summary>
        [Fact]
        public void FuelVolumeOnTheDigitalInterface_SkipsTheLostConnectionMarker()
        {
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            // With data source DigitalInterface, the readings used are the lls_values rows at
            // address 0 seeded below.
            var sensorId = Sql("INSERT INTO sensors (sensor_type, object_id, name, address, min_value, max_value, precision, data_source, min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value, min_fuel_up_rate, minimum_stay_timeout, detect_fuel_filling_only_while_stopped, detect_fuel_theft_in_motion, separate_thefts_timeout) VALUES ('FuelVolume', :'p1', 'ДУТ', 0, 0, 500, 1, 'DigitalInterface', 0, 0, 0, 0, 60, false, false, 600) RETURNING sensor_id", _objectId);
            TestDatabase.Admin("INSERT INTO calibration_points (sensor_id, raw_value, value) VALUES (:'p1', 4095, 500), (:'p1', 0, 0)", sensorId);
            // The readings are at 30, 90 and 150 s: 2000, the 65535 marker, then 2000 again.
            TestDatabase.Admin("INSERT INTO lls_values (equipment_id, address, record_time, value) VALUES (:'p1', 0, :'p2', 2000), (:'p1', 0, :'p3', 65535), (:'p1', 0, :'p4', 2000)",
                _objectId, t0.AddSeconds(30), t0.AddSeconds(90), t0.AddSeconds(150));

            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            using (var connection = new PgSqlConnection(_user.ConnectionString))
            {
                connection.Open();
                var fuel = (FuelVolumeSensor)unitOfWork.SensorRepository.Query(s => s.SensorId == sensorId).Single();
                var values = fuel.GetAnalogValues(connection, t0, t0.AddMinutes(3));

                Assert.Equal(4, values.Count);
                // 2000 × 500 / 4095 ≈ 244.20 on the line from 0→0 to 4095→500, given as 244.2; any
                // point built from 65535 would differ from it.
                Assert.All(values, v => Assert.Equal(244.2, v.Value));
            }
        }

        /// <summary>
        /// Resampling with a 60 s interval: the step holding the last reading averages the readings gathered before it,
        /// and the closing point repeats that average; a negative stored reading parses.
        /// </summary>
        [Fact]
        public void AnalogSensorResampling_AveragesTheReadingsOfTheLastStep()
        {
            var t0 = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Local);
            // sampling_interval 60 gives one-minute steps, and the calibration below maps each raw
            // value to itself.
            var sensorId = Sql("INSERT INTO sensors (sensor_type, object_id, name, address, sampling_interval, min_value, max_value, precision) VALUES ('Analog', :'p1', 'Давление', 1, 60, -100, 100, 1) RETURNING sensor_id", _objectId);
            TestDatabase.Admin("INSERT INTO calibration_points (sensor_id, raw_value, value) VALUES (:'p1', -100, -100), (:'p1', 100, 100)", sensorId);
            // The readings are 10, 20 and 30 at 10, 20 and 30 s, plus −5 at 2 min, outside the
            // first query's range.
            TestDatabase.Admin("INSERT INTO adc_values (equipment_id, address, record_time, value) VALUES (:'p1', 1, :'p2', 10), (:'p1', 1, :'p3', 20), (:'p1', 1, :'p4', 30), (:'p1', 1, :'p5', -5)",
                _objectId, t0.AddSeconds(10), t0.AddSeconds(20), t0.AddSeconds(30), t0.AddMinutes(2));

            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            using (var connection = new PgSqlConnection(_user.ConnectionString))
            {
                connection.Open();
                var sensor = (AnalogSensor)unitOfWork.SensorRepository.Query(s => s.SensorId == sensorId).Single();

                // 15 is (10 + 20) / 2, and the closing point at t0 + 60 s repeats it.
                Assert.Equal(new[] { (t0, 15.0), (t0.AddSeconds(60), 15.0) }, sensor.GetAnalogValues(connection, t0, t0.AddSeconds(60)).Select(v => (v.Time, v.Value)));
                // A query from and to the same instant returns only the −5 reading, so the
                // negative stored value parses.
                Assert.Equal(-5, sensor.GetValues(connection, t0.AddMinutes(2), t0.AddMinutes(2)).Single().Value);
            }
        }

        /// <summary>A sensor added and edited before the save (as the vehicle dialog's calibration does) is still inserted.</summary>
        [Fact]
        public void AddedSensorEditedBeforeTheSave_IsInserted()
        {
            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                // Add then Edit on the same new entity must still end in an insert that carries
                // the later Metrics.
                var sensor = new AnalogSensor { ObjectId = _objectId, Name = "Давление" };
                unitOfWork.SensorRepository.Add(sensor);
                sensor.Metrics = "бар";
                unitOfWork.SensorRepository.Edit(sensor);
                unitOfWork.Save();
            }

            // Name and metrics are joined in SQL so one string checks both; this vehicle has only
            // this sensor.
            Assert.Equal("Давление|бар", TestDatabase.Admin("SELECT name || '|' || metrics FROM sensors WHERE object_id = :'p1'", _objectId));
        }

        /// <summary>A group added and renamed before the save (as the sensor wizard's groups dialog does) is inserted with its sensor.</summary>
        [Fact]
        public void AddedGroupRenamedBeforeTheSave_IsInsertedWithItsSensor()
        {
            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                // ToNewSensorGroup builds the group from the dialog values; ApplyTo then renames
                // it in place after it was added.
                var group = new GroupEditValues { Name = "Двери" }.ToNewSensorGroup<DigitalSensorGroup>();
                unitOfWork.SensorGroupRepository.Add(group);
                new GroupEditValues { Name = "Люки" }.ApplyTo(group);
                unitOfWork.SensorGroupRepository.Edit(group);
                // The sensor links to the group object, not to an id, so one Save must store both
                // and link them.
                unitOfWork.SensorRepository.Add(new DigitalSensor { ObjectId = _objectId, Name = "Люк", Channel = 1, DigitalSensorGroup = group });
                unitOfWork.Save();
            }

            // The join through digital_sensor_group_id shows that the link and the later name were
            // both saved.
            Assert.Equal("Люк|Люки", TestDatabase.Admin(
                "SELECT s.name || '|' || g.name FROM sensors s JOIN sensor_groups g ON g.group_id = s.digital_sensor_group_id WHERE s.object_id = :'p1'", _objectId));
        }

        [Fact]
        public void NewAnalogSensor_SavesWithIdentity_AndReloads()
        {
            int sensorId;
            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                var sensor = new AnalogSensor { ObjectId = _objectId, Name = "Давление", Metrics = "бар", MaxValue = 10 };
                // Each point is linked both ways, through the sensor's list and through its Sensor
                // property.
                sensor.Calibration.Add(new CalibrationPoint { RawValue = 0, Value = 0, Sensor = sensor });
                sensor.Calibration.Add(new CalibrationPoint { RawValue = 1000, Value = 10, Sensor = sensor });
                unitOfWork.SensorRepository.Add(sensor);
                unitOfWork.Save();

                // After Save, the generated identities are read back into the entities themselves.
                sensorId = sensor.SensorId;
                Assert.True(sensorId > 0);
                Assert.All(sensor.Calibration, p => Assert.True(p.Id > 0));
            }

            // A fresh context makes the values come from the database, not from the first
            // context's tracked entities.
            using (var context = _factory.GetContext())
            {
                // The query runs on context.Sensors directly, and the cast checks the stored
                // subtype.
                var sensor = (AnalogSensor)context.Sensors.Single(s => s.SensorId == sensorId);
                Assert.Equal("бар", sensor.Metrics);
                Assert.Equal(10, sensor.MaxValue);
                Assert.Equal(new[] { 0.0, 1000.0 }, sensor.Calibration.Select(p => p.RawValue).OrderBy(v => v));
            }
        }

        [Fact]
        public void EditAndDelete_Persist()
        {
            var sensorId = Sql("INSERT INTO sensors (sensor_type, object_id, name, number_of_the_sensor) VALUES ('Temperature', :'p1', 'Рефрижератор', 1) RETURNING sensor_id", _objectId);
            TestDatabase.Admin("INSERT INTO calibration_points (sensor_id, raw_value, value) VALUES (:'p1', 1, 1)", sensorId);

            using (var context = _factory.GetContext(false))
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                // The sensor is loaded, changed and marked edited within one unit of work before
                // Save.
                var sensor = (TemperatureSensor)unitOfWork.SensorRepository.Query(s => s.SensorId == sensorId).Single();
                sensor.Name = "Кузов";
                sensor.NumberOfTheSensor = 3;
                unitOfWork.SensorRepository.Edit(sensor);
                unitOfWork.Save();
            }
            // number_of_the_sensor is concatenated as text, so 3 reads back as "3".
            Assert.Equal("Кузов|3", TestDatabase.Admin("SELECT name || '|' || number_of_the_sensor FROM sensors WHERE sensor_id = :'p1'", sensorId));

            using (var context = _factory.GetContext())
            using (var unitOfWork = new SensorUnitOfWork(context))
            {
                var sensor = unitOfWork.SensorRepository.Query(s => s.SensorId == sensorId).Single();
                // ToList copies the points so that deleting one cannot change the collection the
                // loop is walking.
                foreach (var point in sensor.Calibration.ToList())
                {
                    unitOfWork.CalibrationPointRepository.Delete(point);
                }
                // The sensor is deleted after its calibration points, and both deletions go in one
                // Save.
                unitOfWork.SensorRepository.Delete(sensor);
                unitOfWork.Save();
            }
            // Admin returns count(*) as text, so "0" means the row is gone.
            Assert.Equal("0", TestDatabase.Admin("SELECT count(*) FROM sensors WHERE sensor_id = :'p1'", sensorId));
        }

        [Fact]
        public void OfTypeWithNavigationFilter_ReturnsTheMatchingSensor()
        {
            var fuelGroup = Sql("INSERT INTO sensor_groups (account_id, group_type, name) SELECT account_id, 'Analog', 'Топливо' FROM equipment WHERE equipment_id = :'p1' RETURNING group_id", _objectId);
            var otherGroup = Sql("INSERT INTO sensor_groups (account_id, group_type, name) SELECT account_id, 'Analog', 'Прочее' FROM equipment WHERE equipment_id = :'p1' RETURNING group_id", _objectId);
            const string columns = "min_value, max_value, precision, data_source, min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value, min_fuel_up_rate, minimum_stay_timeout, detect_fuel_filling_only_while_stopped, detect_fuel_theft_in_motion, separate_thefts_timeout";
            const string values = "0, 500, 1, 'Analog', 0, 0, 0, 0, 60, false, false, 600";
            // Of three fuel sensors, only "Кубы" is both in the fuel group and has metrics М3;
            // each of the other two misses one condition.
            Sql($"INSERT INTO sensors (sensor_type, object_id, name, metrics, analog_sensor_group_id, {columns}) VALUES ('FuelVolume', :'p1', 'Литры', 'л', :'p2', {values}) RETURNING sensor_id", _objectId, fuelGroup);
            Sql($"INSERT INTO sensors (sensor_type, object_id, name, metrics, analog_sensor_group_id, {columns}) VALUES ('FuelVolume', :'p1', 'Прочий', 'М3', :'p2', {values}) RETURNING sensor_id", _objectId, otherGroup);
            var expected = Sql($"INSERT INTO sensors (sensor_type, object_id, name, metrics, analog_sensor_group_id, {columns}) VALUES ('FuelVolume', :'p1', 'Кубы', 'М3', :'p2', {values}) RETURNING sensor_id", _objectId, fuelGroup);

            using (var context = _factory.GetContext())
            {
                // The filter reaches the group through a navigation property and lowers the
                // metrics, so "М3" matches "м3".
                var sensor = context.Sensors.OfType<FuelVolumeSensor>()
                    .FirstOrDefault(s => s.ObjectId == _objectId && s.AnalogSensorGroup.Name == "Топливо" && s.Metrics.ToLower().Contains("м3"));

                // The ids are compared as nullable, so no match shows as null instead of throwing.
                Assert.Equal(expected, sensor?.SensorId);
            }
        }
    }
}
