/*
 * Runs the report pipeline end to end. Each data test seeds one vehicle, with its positions,
 * counters or zone, through TestDatabase.Admin. It then builds a HandlerServices that serves only
 * that vehicle and zone, and casts the result of ReportDispatcher.Dispatch to the report's own
 * data type. The wizard tests build FormReportWizard over WizardServices, which offers three
 * report infos. They drive the form through controls found by the All walk and their captions,
 * then read ReportParameters. The shared in-memory repositories serve fixed data and throw on any
 * write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.Extensions;
using Dalrilin.Reports;
using Dalrilin.Reports.Counters;
using Dalrilin.Reports.FuelEvents;
using Dalrilin.Reports.Geofences;
using Dalrilin.Reports.Parkings;
using Dalrilin.Reports.Speeding;
using Dalrilin.Reports.Summary;
using Dalrilin.Reports.TrailersAssignments;
using Dalrilin.Reports.UI;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using Stimulsoft.Controls.Win.DotNetBar;
using NetTopologySuite.Geometries;
using Xunit;
using PeriodType = Dalrilin.Reports.Deprecated.ReportOnTheHistoryOfDisplacement.ReportData.PeriodType;

namespace Dalrilin.Tests
{
    /// <summary>
    /// Every seeded day sits two days back. Every interval is built with explicit From and Till,
    /// except in the period and wizard tests, which check the relative flags.
    /// </summary>
    public class ReportsTests
    {
        // Parkings: a vehicle that stops for half an hour between two drives; the report lists that stop.
        [Fact]
        public void Parkings_ListsTheStopMade()
        {
            // Each test makes its own user. Its AccountId owns the seeded equipment, and its
            // ConnectionString is what HandlerServices passes to the report code.
            var user = new TestUser();
            // Going two days back keeps the whole seeded morning in the past, whatever time of day
            // the test runs.
            var day = DateTime.Today.AddDays(-2);
            // RETURNING makes Admin's text result the new equipment id. The values after the SQL
            // fill :'p1', :'p2' and so on, in order.
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'КАМАЗ', 'А123ВС') RETURNING equipment_id", user.AccountId));
            // These are sixty fixes one minute apart from 10:00. Minutes 0–9 and 40–59 move east
            // at speed 40, and minutes 10–39 stay at lon 37.61 with speed 0, so the single stop
            // runs from 10:10 to 10:40.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed) SELECT :'p1'::bigint, :'p2'::timestamptz + m * interval '1 minute', " +
                               "CASE WHEN m < 10 OR m >= 40 THEN 37.6 + m * 0.001 ELSE 37.61 END, 55.7, CASE WHEN m < 10 OR m >= 40 THEN 40 ELSE 0 END FROM generate_series(0, 59) m",
                               id, day.AddHours(10));

            // The repository knows only this vehicle, so the report can resolve its id to this
            // name and label.
            var services = new HandlerServices(user, new Equipment { Id = id, Name = "КАМАЗ", Label = "А123ВС" });
            // The cast fails the test at once if Dispatch returns any other data type.
            var data = (ParkingReportData)new ReportDispatcher(services).Dispatch(new ParkingReportParameters
            {
                UnitIds = new[] { id },
                Interval = new ReportInterval { From = day.AddHours(9), Till = day.AddHours(12) }
            });

            // Nested Assert.Single demands exactly one unit with exactly one interval, so a stop
            // split in two, or an extra stop, also fails.
            var parking = Assert.Single(Assert.Single(data.Units).Intervals);
            Assert.Equal(day.AddHours(10).AddMinutes(10), parking.Beginning);
            Assert.Equal(day.AddHours(10).AddMinutes(40), parking.End);
            // Rendering must also succeed, giving a single page whose text carries the plate.
            var page = Assert.Single(new ReportRenderer().Render(data).RenderedPages);
            Assert.Contains("А123ВС", page.Text);
        }

        // The period page: a relative choice leaves Specified out, so the report infos keep the flags,
        // and the flags alone give the period's bounds (to the end of its last day, as the page shows); an explicit range keeps its dates.
        [Theory]
        [InlineData("Предыдущий день", PeriodFlags.Previous | PeriodFlags.Day)]
        [InlineData("Текущая неделя", PeriodFlags.Current | PeriodFlags.Week)]
        [InlineData("Предыдущий месяц", PeriodFlags.Previous | PeriodFlags.Month)]
        public void PeriodPage_RelativeFlagsSurvive(string choice, PeriodFlags expected)
        {
            // The page is built with null services; the test uses only its period controls.
            using (var page = new WizardPagePeriod(null))
            {
                // A new page starts on the explicit range, and an interval given that range
                // returns its own From from GetFromTime.
                Assert.True(page.Flags.HasFlag(PeriodFlags.Specified));
                var specified = new ReportInterval { From = page.From, Till = page.Till };
                Assert.Equal(page.From, specified.GetFromTime());

                // Checking the radio button whose caption is the choice is what changes the page's
                // flags.
                All(page).OfType<RadioButton>().Single(r => r.Text == choice).Checked = true;

                Assert.Equal(expected, page.Flags);
                Assert.False(page.Flags.HasFlag(PeriodFlags.Specified));
                // An interval given only the flags must compute the same From and Till that the
                // page shows, and From must come before Till.
                var interval = new ReportInterval { Flags = page.Flags };
                Assert.Equal(page.From, interval.GetFromTime());
                Assert.Equal(page.Till, interval.GetTillTime());
                Assert.True(interval.GetFromTime() < interval.GetTillTime());
            }
        }

        // Speeding: ten minutes at 110 km/h between stretches at 60; the report lists that stretch against the limit of 90.
        [Fact]
        public void Speeding_ListsTheStretchOverTheLimit()
        {
            var user = new TestUser();
            var day = DateTime.Today.AddDays(-2);
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'МАЗ', 'В456ОР') RETURNING equipment_id", user.AccountId));
            // These are thirty fixes from 10:00, moving 0.01° of longitude a minute. Minutes 10–19
            // run at 110 and the rest at 60, and mileage equals the minute number.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed, mileage) SELECT :'p1'::bigint, :'p2'::timestamptz + m * interval '1 minute', " +
                               "37.6 + m * 0.01, 55.7, CASE WHEN m >= 10 AND m < 20 THEN 110 ELSE 60 END, m FROM generate_series(0, 29) m", id, day.AddHours(10));

            var services = new HandlerServices(user, new Equipment { Id = id, Name = "МАЗ", Label = "В456ОР" });
            var data = (SpeedingReportData)new ReportDispatcher(services).Dispatch(new SpeedingReportParameters
            {
                UnitIds = new[] { id },
                Interval = new ReportInterval { From = day.AddHours(9), Till = day.AddHours(12) }
            });

            var stretch = Assert.Single(Assert.Single(data.Units).Intervals);
            Assert.Equal(day.AddHours(10).AddMinutes(10), stretch.Beginning);
            // LastTime is the last fix above the limit, minute 19, not the 10:20 fix where speed
            // falls back to 60.
            Assert.Equal(day.AddHours(10).AddMinutes(19), stretch.LastTime);
            Assert.Equal(110, stretch.MaxSpeed);
            // The parameters set no limit, so 90 comes from the report itself.
            Assert.Equal(90, stretch.SpeedLimit);
            // Mileage goes from 10 at the first fast fix to 19 at the last, a rise of 9 that the
            // report gives as 9000; the 6 is the decimal precision of the comparison.
            Assert.Equal(9000, stretch.Mileage, 6);
        }

        // Summary on a night shift 22:00–06:00 of one day: the drive at 01:00–01:12 after the day's midnight is the shift's,
        // the drive at noon, outside the shift, is not.
        [Fact]
        public void Summary_TakesTheShiftPastTheLastDaysMidnight()
        {
            var user = new TestUser();
            var day = DateTime.Today.AddDays(-2);
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'ГАЗ', 'К987МН') RETURNING equipment_id", user.AccountId));
            // Each pair is hours after the day's midnight and a speed. They give a drive from
            // 12:00 to 12:12, and one from 25 h to 25.2 h, that is 01:00–01:12 on the next
            // calendar day, with standing fixes around both.
            var fixes = new[] { (11.8, 0), (12, 40), (12.1, 40), (12.2, 0), (23, 0), (25, 40), (25.1, 40), (25.2, 0), (27, 0) };
            // unnest pairs the two arrays row by row into time and speed.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed) SELECT :'p1', t, 37.6, 55.7, v FROM unnest(:'p2'::timestamptz[], :'p3'::int[]) x(t, v)",
                id, fixes.Select(f => day.AddHours(f.Item1)).ToArray(), fixes.Select(f => f.Item2).ToArray());

            var services = new HandlerServices(user, new Equipment { Id = id, Name = "ГАЗ", Label = "К987МН" });
            // From and Till are the same day; the shift that starts at 22:00 on it runs to 06:00
            // of the next day.
            var data = (SummaryReportData)new ReportDispatcher(services).Dispatch(new SummaryReportParameters
            {
                UnitIds = new[] { id },
                Interval = new ReportInterval { From = day, Till = day },
                Shift = new Shift { Start = TimeSpan.FromHours(22), End = TimeSpan.FromHours(6) }
            });

            var shift = Assert.Single(Assert.Single(data.Equipments).DailyDatas);
            Assert.Equal(day, shift.Date);
            // Only the 01:00–01:12 drive, 12 minutes, falls within 22:00–06:00; counting the noon
            // drive too would give 24.
            Assert.Equal(TimeSpan.FromMinutes(12), shift.MoveTime);
            Assert.Equal(TimeSpan.FromMinutes(12), shift.EngineHours);
        }

        // History of displacement: a vehicle stands, sends nothing for an hour (longer than the grouping of 15 minutes), stands,
        // drives 2 km and stands; the rows show the hour as no data, and the vehicle's total is the 2 km.
        [Fact]
        public void HistoryOfDisplacement_ShowsAGapAndTheTotalDistance()
        {
            var user = new TestUser();
            var day = DateTime.Today.AddDays(-2);
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'ЛиАЗ', 'Р159СТ') RETURNING equipment_id", user.AccountId));
            // Each triple is hours, speed and mileage. Standing fixes come at 16:36, 16:48 and
            // 17:00, then nothing until 18:00. A drive follows from 18:12, with mileage rising
            // from 0 to 2 by 18:36, and a last standing fix at 18:48.
            var fixes = new[] { (16.6, 0, 0), (16.8, 0, 0), (17, 0, 0), (18, 0, 0), (18.2, 40, 0), (18.4, 40, 1), (18.6, 0, 2), (18.8, 0, 2) };
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed, mileage) " +
                               "SELECT :'p1', t, 37.6, 55.7, v, m FROM unnest(:'p2'::timestamptz[], :'p3'::int[], :'p4'::float8[]) x(t, v, m)",
                id, fixes.Select(f => day.AddHours(f.Item1)).ToArray(), fixes.Select(f => f.Item2).ToArray(), fixes.Select(f => f.Item3).ToArray());

            var services = new HandlerServices(user, new Equipment { Id = id, Name = "ЛиАЗ", Label = "Р159СТ" });
            // This report takes int ids and the 15:00–20:00 window; nothing is computed until
            // GetReport runs against the connection string.
            var report = new Reports.Deprecated.ReportOnTheHistoryOfDisplacement(services, new List<int> { (int)id }, day.AddHours(15), day.AddHours(20),
                TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(5), null);
            report.GetReport(services.ConnectionString);

            var vehicle = Assert.Single(report.Objects);
            // The 17:00–18:00 silence is four times the 15-minute grouping, so it becomes its own
            // NoData row between two parkings.
            Assert.Equal(new[] { PeriodType.Parking, PeriodType.NoData, PeriodType.Parking, PeriodType.Moving, PeriodType.Parking },
                vehicle.Data.Select(d => d.Period).ToArray());
            // The gap row starts at the last fix before the silence, 17:00, and lasts until the
            // 18:00 fix.
            Assert.Equal((day.AddHours(17), TimeSpan.FromHours(1)), (vehicle.Data[1].BeginTime.Value, vehicle.Data[1].Duration.Value));
            // Race is the mileage gained over the window, 2 − 0.
            Assert.Equal(2, vehicle.Race);
        }

        // The report wizard: the report chosen in the list gets its pages on Next, and Finish hands over
        // the parameters its report info set from them; a relative period keeps its flags, a specified one its dates.
        [Theory]
        [InlineData("Предыдущая неделя", PeriodFlags.Previous | PeriodFlags.Week)]
        [InlineData("Указанный период", PeriodFlags.Specified)]
        public void ReportWizard_StepsFromTheListToFinish(string period, PeriodFlags expected)
        {
            // WizardServices serves this equipment from memory, so id 7 needs no database row.
            var equipment = new Equipment { Id = 7, Name = "ГАЗ", Label = "Е789КХ" };
            using (var form = new FormReportWizard(new WizardServices(equipment)))
            {
                form.Show();
                var wizard = All(form).OfType<Wizard>().Single();
                // Choosing the trailer-assignments report by its radio caption decides which pages
                // follow in the wizard.
                All(form).OfType<RadioButton>().Single(r => r.Text == "Регистрации прицепов").Checked = true;

                // Next moves from the report list, page 0, to that report's first page, the
                // equipment selection.
                wizard.NavigateNext();
                Assert.Equal(1, wizard.SelectedPageIndex);
                var units = All(form).OfType<WizardPageEquipments>().Single();
                // Adding the id to EquipmentIDs selects the vehicle directly.
                units.EquipmentIDs.Add(equipment.Id);
                wizard.NavigateNext();
                // The second Next shows the period page, and the period is chosen by its radio
                // caption within that page only.
                All(All(form).OfType<WizardPagePeriod>().Single()).OfType<RadioButton>().Single(r => r.Text == period).Checked = true;
                // The finish button is found by its caption among the wizard's descendants and
                // clicked.
                All(wizard).OfType<Button>().Single(b => b.Text == "Выполнить").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                var parameters = Assert.IsType<TrailersAssignmentsReportParameters>(form.ReportParameters);
                Assert.Equal(new[] { equipment.Id }, parameters.UnitIds);
                Assert.Equal(expected, parameters.Interval.Flags);
                // A relative period carries no From, so only the specified choice hands over
                // dates.
                Assert.Equal(expected == PeriodFlags.Specified, parameters.Interval.From.HasValue);
            }
        }

        // Finish pressed on the list page, before Next: the chosen report's parameters come from its pages' defaults.
        [Fact]
        public void ReportWizard_FinishOnTheListPage()
        {
            var equipment = new Equipment { Id = 7, Name = "ГАЗ", Label = "Е789КХ" };
            using (var form = new FormReportWizard(new WizardServices(equipment)))
            {
                form.Show();
                All(form).OfType<RadioButton>().Single(r => r.Text == "Регистрации прицепов").Checked = true;
                // Finish is clicked without any Next, so the equipment page never received an id.
                All(form).OfType<Button>().Single(b => b.Text == "Выполнить").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // UnitIds is an empty collection, not null, since no vehicle was ever added.
                Assert.Empty(Assert.IsType<TrailersAssignmentsReportParameters>(form.ReportParameters).UnitIds);
            }
        }

        // Rides and summary: a ride or a shift with a total of 12 l but no in-motion figure counts all 12 l as idle fuel.
        [Fact]
        public void IdleFuel_IsTheWholeTotalWithoutAnInMotionFigure()
        {
            var ride = new Reports.Rides.Ride { Consumed = 12 };
            // Only Consumed is set beyond the constructor's values; no in-motion figure is given
            // to either.
            var shift = new DailyData(DateTime.Today, TimeSpan.Zero, TimeSpan.FromHours(8)) { Consumed = 12 };

            // Both idle figures must equal the whole 12 when the in-motion part is unset.
            Assert.Equal(((double?)12, (double?)12), (ride.ConsumedInIdle, shift.ConsumedInIdle));
        }

        // Started from a fuel sensor (Информация › the sensor's menu), the fuel report's wizard shows only the period page;
        // Finish reports that sensor with the options that page does not show left off.
        [Fact]
        public void FuelReportWizard_FromASensorFinishesForThatSensor()
        {
            // This constructor opens the fuel report for sensor 42 directly; Finish is then
            // clicked without any navigation.
            using (var form = new FormReportWizard(new WizardServices(new Equipment { Id = 7 }), typeof(FuelEventsReportInfo), new List<long> { 42 }, ItemType.Sensor))
            {
                form.Show();
                All(form).OfType<Button>().Single(b => b.Text == "Выполнить").PerformClick();

                var parameters = Assert.IsType<FuelEventsReportParameters>(form.ReportParameters);
                // Detailing and TankReport stay false because no shown page offers them.
                Assert.Equal(((long?)42, false, false), (parameters.SensorId, parameters.Detailing, parameters.TankReport));
            }
        }

        // Geofence visits: a vehicle crosses a square zone from minute 20 to 30; the report lists that entry and exit.
        [Fact]
        public void GeofenceVisits_ListTheEntryAndExitOfAZone()
        {
            var user = new TestUser();
            var day = DateTime.Today.AddDays(-2);
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'ЗИЛ', 'Н321ТУ') RETURNING equipment_id", user.AccountId));
            // The zone is a rectangle from lon 37.5995 to 37.6105 and lat 55.69 to 55.71, in SRID
            // 4326.
            var zoneId = long.Parse(TestDatabase.Admin(
                "INSERT INTO zones (account_id, zone_name, zone_geometry) VALUES (:'p1', 'База', " +
                "ST_GeomFromText('POLYGON((37.5995 55.69,37.6105 55.69,37.6105 55.71,37.5995 55.71,37.5995 55.69))', 4326)) RETURNING zone_id", user.AccountId));
            // The vehicle moves 0.001° east a minute along lat 55.7 from lon 37.58. It reaches
            // 37.600 at minute 20, the first fix inside, and 37.611 at minute 31, the first fix
            // past the eastern edge at 37.6105.
            TestDatabase.Admin("INSERT INTO positions (equipment_id, record_time, lon, lat, speed) SELECT :'p1'::bigint, :'p2'::timestamptz + m * interval '1 minute', " +
                               "37.58 + m * 0.001, 55.7, 40 FROM generate_series(0, 59) m", id, day.AddHours(10));

            // The zone is passed in too, so the zone repository can resolve its id to the name.
            var services = new HandlerServices(user, new Equipment { Id = id, Name = "ЗИЛ", Label = "Н321ТУ" }, new Geofence { Id = zoneId, Name = "База" });
            var data = (GeofencesReportData)new ReportDispatcher(services).Dispatch(new GeofencesReportParameters
            {
                EquipmentIds = new[] { id },
                ZoneIds = new[] { zoneId },
                Interval = new ReportInterval { From = day.AddHours(9), Till = day.AddHours(12) }
            });

            var visit = Assert.Single(Assert.Single(data.GroupedData).Visits);
            Assert.Equal("База", visit.ZoneName);
            Assert.Equal(day.AddHours(10).AddMinutes(20), visit.Arrival);
            // Departure is the first fix outside the zone, 10:31, not the last one inside at
            // 10:30.
            Assert.Equal(day.AddHours(10).AddMinutes(31), visit.Departure);
        }

        // Counters: an absolute fuel counter grows by 2 l a minute for 20 minutes; the report lists that growth of 40 l.
        [Fact]
        public void Counters_ListTheCountersGrowth()
        {
            var user = new TestUser();
            var day = DateTime.Today.AddDays(-2);
            var id = long.Parse(TestDatabase.Admin(
                "INSERT INTO equipment (account_id, equipment_name, equipment_label) VALUES (:'p1', 'Урал', 'М654АХ') RETURNING equipment_id", user.AccountId));
            // This is an absolute-counter fuel sensor on channel 1 with one pulse per litre, so
            // counter units read directly as litres.
            TestDatabase.Admin("INSERT INTO sensors (sensor_type, object_id, name, visible, data_source, channel, number_of_pulses_per_liter) " +
                               "VALUES ('FuelConsumption', :'p1', 'Расходомер', true, 'AbsoluteCounter', 1, 1)", id);
            // These are twenty-one readings from 10:00 to 10:20: 1000, 1002, and so on up to 1040.
            TestDatabase.Admin("INSERT INTO counter_values (equipment_id, channel, record_time, value) SELECT :'p1'::bigint, 1, :'p2'::timestamptz + m * interval '1 minute', " +
                               "1000 + m * 2 FROM generate_series(0, 20) m", id, day.AddHours(10));

            var services = new HandlerServices(user, new Equipment { Id = id, Name = "Урал", Label = "М654АХ" });
            var data = (CounterReportData)new ReportDispatcher(services).Dispatch(new CounterReportParameters
            {
                EquipmentIds = new[] { id },
                Interval = new ReportInterval { From = day.AddHours(9), Till = day.AddHours(12) }
            });

            var operation = Assert.Single(Assert.Single(Assert.Single(data.Equipments).Sensors).Operations);
            // 1040 − 1000 = 40 pulses, divided by 1 pulse per litre, gives 40.
            Assert.Equal(40, operation.Counter, 6);
            Assert.Equal(day.AddHours(10), operation.Activated);
            // The operation spans the first to the last growing reading, 10:00 to 10:20.
            Assert.Equal(day.AddHours(10).AddMinutes(20), operation.Deactivated);
        }

        /// <summary>
        /// Walks every descendant depth-first, each parent before its children, leaving out the
        /// root itself. The walk is lazy and redone on each call, so controls created after an
        /// earlier navigation are found.
        /// </summary>
        private static IEnumerable<Control> All(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Serves the report handlers for one vehicle and an optional zone, acting as its own
        /// connection string provider and geocoder.
        /// </summary>
        private sealed class HandlerServices : IReportHandlerAggregateService, IConnectionStringProvider, IGeocoder
        {
            private readonly TestUser _user;

            public HandlerServices(TestUser user, Equipment equipment, Geofence zone = null)
            {
                // _user is set before the factory receives this, so ConnectionString already works
                // when the factory gets it.
                _user = user;
                EquipmentRepository = new Equipments(equipment);
                GeofenceRepository = new Zones(zone);
                DbContextFactory = new SensorDbContextFactory(this);
            }

            public string ConnectionString => _user.ConnectionString;
            public IConnectionStringProvider ConnectionStringProvider => this;
            public IEquipmentRepository EquipmentRepository { get; }
            public IGeofenceRepository GeofenceRepository { get; }
            /// <summary>
            /// A new empty driver repository is made on each access, so no vehicle ever has an
            /// assigned driver.
            /// </summary>
            public IDriverRepository DriverRepository => new Drivers();
            public ITrailerRepository TrailerRepository => null;
            /// <summary>
            /// A new repository is built on each access over this provider, so fuel events are read
            /// from the test user's database.
            /// </summary>
            public IFuelEventsRepository FuelEventsRepository => new Data.Repository.FuelEventsRepository(new SqlConnectionFactory(this));
            public ISensorDbContextFactory DbContextFactory { get; }
            public IGeocoder Geocoder => this;
            public IUserSettingsRepository UserSettingsRepository => null;

            /// <summary>
            /// Geocoding returns the geometry's text form, or null for a null geometry, so no
            /// geocoding service is called.
            /// </summary>
            public string DefaultReverseGeocoding(Geometry position) => position?.ToString();
            public string ReverseGeocoding(Geometry position) => position?.ToString();
            /// <summary>
            /// The batch form maps each position the same way, keeping order and length.
            /// </summary>
            public string[] ReverseGeocoding(Geometry[] positions) => positions.Select(p => p?.ToString()).ToArray();
        }

        /// <summary>
        /// Serves the wizard pages from memory: one equipment, no equipment groups and three report
        /// infos.
        /// </summary>
        private sealed class WizardServices : IWizardPageAggregateService, IReportsRepository, IEquipmentGroupRepository
        {
            public WizardServices(Equipment equipment) { EquipmentRepository = new Equipments(equipment); }

            public IReportsRepository ReportsRepository => this;
            public IIconRepository IconRepository => null;
            public IEquipmentRepository EquipmentRepository { get; }
            public IEquipmentGroupRepository EquipmentGroupRepository => this;
            public IGeofenceRepository GeofenceRepository => null;
            public IGeofenceGroupRepository GeofenceGroupsRepository => null;
            public IDriverRepository DriverRepository => null;
            public IDriverGroupRepository DriverGroupRepository => null;
            public ISensorDbContextFactory DbContextFactory => null;
            public ITelegramTokenProvider TelegramTokenProvider => null;

            /// <summary>
            /// The list page offers these three infos, and the tests pick one by its caption.
            /// </summary>
            public List<ReportInfo> GetReports() => new List<ReportInfo> { new SpeedingReportInfo(), new TrailersAssignmentsReportInfo(), new FuelEventsReportInfo() };

            /// <summary>
            /// Handlers are ignored since this data never changes.
            /// </summary>
            public event EventHandler Changed { add { } remove { } }
            public void PerformChanged() { }
            /// <summary>
            /// Writes throw, so any attempt by the wizard to change groups fails the test.
            /// </summary>
            public void Add(EquipmentGroup entity) => throw new NotSupportedException();
            public void Edit(EquipmentGroup entity) => throw new NotSupportedException();
            public void Delete(EquipmentGroup entity) => throw new NotSupportedException();
            public IEnumerable<EquipmentGroup> GetAll() => new EquipmentGroup[0];
            public EquipmentGroup GetById(int id) => null;
        }

        /// <summary>
        /// A read-only repository over a single equipment.
        /// </summary>
        private sealed class Equipments : IEquipmentRepository
        {
            private readonly Equipment _equipment;
            public Equipments(Equipment equipment) { _equipment = equipment; }
            public event EventHandler Changed { add { } remove { } }
            public void PerformChanged() { }
            public void Add(Equipment entity) => throw new NotSupportedException();
            public void Edit(Equipment entity) => throw new NotSupportedException();
            public void Delete(Equipment entity) => throw new NotSupportedException();
            public IEnumerable<Equipment> GetAll() => new[] { _equipment };
            /// <summary>
            /// The comparison is nullable: a null id, or any other id, gives null.
            /// </summary>
            public Equipment GetById(long? id) => id == _equipment.Id ? _equipment : null;
            public void SetCounters(Equipment entity, double mileage, double engineHours) => throw new NotSupportedException();
        }
        private sealed class Zones : IGeofenceRepository
        {
            private readonly Geofence _zone;
            public Zones(Geofence zone) { _zone = zone; }
            public event EventHandler Changed { add { } remove { } }
            public void PerformChanged() { }
            public void Add(Geofence entity) => throw new NotSupportedException();
            public void Edit(Geofence entity) => throw new NotSupportedException();
            public void Delete(Geofence entity) => throw new NotSupportedException();
            /// <summary>
            /// With no zone the list is empty, rather than holding a null.
            /// </summary>
            public IEnumerable<Geofence> GetAll() => _zone == null ? new Geofence[0] : new[] { _zone };
            /// <summary>
            /// With no zone, ?. gives null, the comparison fails and null is returned instead of
            /// throwing.
            /// </summary>
            public Geofence GetById(long id) => id == _zone?.Id ? _zone : null;
        }

        /// <summary>
        /// Has no drivers and assigns none to any vehicle.
        /// </summary>
        private sealed class Drivers : IDriverRepository
        {
            public event EventHandler Changed { add { } remove { } }
            public void PerformChanged() { }
            public void Add(Driver driver) => throw new NotSupportedException();
            public void Edit(Driver driver) => throw new NotSupportedException();
            public void Delete(Driver driver) => throw new NotSupportedException();
            public IEnumerable<Driver> GetAll() => new Driver[0];
            public Driver GetById(long? id) => null;
            public Driver GetAssignedDriver(long equipmentId) => null;
            public void Link(long equipmentId, long? driverId) => throw new NotSupportedException();
        }
    }
}
