/*
 * Tests the fuel features from storage to display. Cards, card groups, policies and fuel events
 * are written through the program's repositories and commands for a fresh TestUser, then read back
 * through queries. They are turned into grid rows with lookup indexes that resolve group, policy,
 * vehicle and driver ids to names. The remaining tests check the pure parts: the usage-rule edit,
 * the hour, day and lock formatters, and event-text fallbacks. Two forms are also driven without a
 * person: the policy editor, and the card groups list with its header menu and Excel export.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoMapper;
using Dalrilin.Data.Database;
using Dalrilin.Data.Network;
using Dalrilin.Data.Repository;
using Dalrilin.Data.Service;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Domain.Service;
using Dalrilin.EventBus;
using Dalrilin.Extensions;
using Dalrilin.MappingProfiles;
using Dalrilin.UI;
using Dalrilin.UI.Administration;
using Dalrilin.UI.Formatters;
using Dalrilin.UI.Mappers;
using Dalrilin.UI.Mappers.FuelCards;
using Dalrilin.UI.Mappers.FuelEvents;
using Dalrilin.UI.Models;
using Dalrilin.UI.Models.FuelCards;
using Dalrilin.UI.Models.FuelEvents;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Dalrilin.Tests
{
    public class FuelTests
    {
        /// <summary>
        /// Exposes the test user's connection string only through IConnectionStringProvider.
        /// </summary>
        private sealed class ConnectionString : IConnectionStringProvider
        {
            public ConnectionString(TestUser user) => this.Value = user.ConnectionString;
            private string Value { get; }
            string IConnectionStringProvider.ConnectionString => Value;
        }

        /// <summary>
        /// A connection factory per test user, so each test works on its own account's rows, which
        /// is why the Single calls below find one card.
        /// </summary>
        private static ISqlConnectionFactory Connect(TestUser user) => new SqlConnectionFactory(new ConnectionString(user));

        /// <summary>
        /// Reads the groups and policies at call time, so it is called again after each change; the
        /// last two inputs are left null.
        /// </summary>
        private static FuelCardLookupsIndex CardLookups(ISqlConnectionFactory db) =>
            FuelCardLookupsIndex.Create(new FuelCardGroupsRepository(db).GetAll().ToArray(), new FuelPoliciesRepository(db).GetAll().ToArray(), null, null);

        /// <summary>The vehicles and drivers as the forms read them: through the session's units of work.</summary>
        private static FuelEventLookupsIndex LoadEquipmentAndDrivers(TestUser user)
        {
            // EquipmentUnitOfWork needs a live server connection. One is opened for the load and
            // closed in finally even if loading throws. The arrays are copied out before that, so
            // the index is used after the disconnect.
            var events = new EventAggregator();
            var connection = new Connection(events);
            connection.Connect(new IPEndPoint(IPAddress.Loopback, 7011), user.Login, user.Password);
            try
            {
                var mapper = new MapperConfiguration(c => c.AddProfile<NetworkProfile>()).CreateMapper();
                var equipment = new EquipmentUnitOfWork(new ConnectionString(user), new EquipmentDataRepository(events, mapper), connection);
                equipment.LoadEquipments();
                var drivers = new DriverUnitOfWork(new ConnectionString(user), new DriverDataRepository(events, mapper));
                drivers.LoadDrivers();
                return FuelEventLookupsIndex.Create(null, null, equipment.EquipmentRepository.GetAll().ToArray(), drivers.DriverRepository.GetAll().ToArray());
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void CardsList_RemainingFollowsPolicyEventsAndOverride()
        {
            var db = Connect(new TestUser());
            // Week limit 100 and month 300 litres. The two refuellings below add 30 + 12.5 = 42.5,
            // so the row expects 57.5 left for the week, 257.5 for the month and 42.5 spent.
            var policy = new FuelPoliciesRepository(db).Create(new FuelPolicyEditValues { Name = "Лимит", WeekLiters = 100, MonthLiters = 300, AllowDays = AllowedDays.All, AllowHours = AllowedHours.All }.ToNewFuelPolicy());
            var commands = new FuelCardCommands(db);
            var card = commands.Create(new FuelCardEditValues { Number = "C-100", PolicyId = policy.Id }.ToNewFuelCard());
            var events = new FuelEventsRepository(db);
            events.Create(new FuelEvent { Time = DateTime.Now.AddSeconds(-20), Details = new FuelEventDetails { CardNumber = "C-100", Volume = 30 } });
            events.Create(new FuelEvent { Time = DateTime.Now.AddSeconds(-10), Details = new FuelEventDetails { CardNumber = "C-100", Volume = 12.5 } });

            var row = new FuelCardQueries(db).GetAll().Single().ToRow(CardLookups(db));
            Assert.Equal(("Лимит", 57.5, 257.5, 42.5), (row.Policy, row.WeekRemaining, row.MonthRemaining, row.WeekSpent));

            // An override of 2000 until tomorrow shows as an OverrideDelta of 20.0, raising the
            // week's remaining from 57.5 to 77.5.
            commands.SetOverride(card.Id, 2000, DateTime.Now.AddDays(1));
            row = new FuelCardQueries(db).GetAll().Single().ToRow(CardLookups(db));
            Assert.Equal((77.5, 20.0), (row.WeekRemaining, row.OverrideDelta));

            // A null amount and date clear the override.
            commands.SetOverride(card.Id, null, null);
            Assert.Null(new FuelCardQueries(db).GetAll().Single().OverrideDeltaX100);
        }

        [Fact]
        public void BlockingGroup_BlocksItsCardsOnly()
        {
            var db = Connect(new TestUser());
            var groups = new FuelCardGroupsRepository(db);
            var group = groups.Create(new GroupEditValues { Name = "Колонна" }.ToNewObjectGroup<FuelCardGroup>());
            var commands = new FuelCardCommands(db);
            commands.Create(new FuelCardEditValues { Number = "G-1", GroupId = group.Id }.ToNewFuelCard());
            commands.Create(new FuelCardEditValues { Number = "G-2", GroupId = group.Id }.ToNewFuelCard());
            commands.Create(new FuelCardEditValues { Number = "FREE" }.ToNewFuelCard());

            // A blockedAt one second in the past puts the block in force now; a null end leaves it
            // open.
            commands.SetBlockByGroup(group.Id, blockedAt: DateTime.Now.AddSeconds(-1), blockedUntil: null);

            var lookups = CardLookups(db);
            var rows = new FuelCardQueries(db).GetAll().Select(c => c.ToRow(lookups)).ToDictionary(r => r.Number);
            Assert.True(rows["G-1"].IsLocked && rows["G-2"].IsLocked && !rows["FREE"].IsLocked);
            Assert.Equal(("Колонна", "Заблокирована", "Активна"), (rows["G-1"].Group, rows["G-2"].Lock, rows["FREE"].Lock));
            // The group counts its own two cards as blocked and none as active; FREE, outside the
            // group, stays active.
            Assert.Equal((0, 2), (groups.GetAll().Single().CardsActive, groups.GetAll().Single().CardsBlocked));
        }

        /// <summary>
        /// The card groups list as the program loads it: a right click on a column header (Mono raises only
        /// ColumnHeaderMouseClick there) opens the column menu, a column hidden in it stays out of the export, and the export holds the spend.
        /// </summary>
        [Fact]
        public void CardGroupsList_HeaderMenuHidesAColumn_AndTheExportHoldsTheSpend()
        {
            var db = Connect(new TestUser());
            var group = new FuelCardGroupsRepository(db).Create(new GroupEditValues { Name = "Колонна" }.ToNewObjectGroup<FuelCardGroup>());
            new FuelCardCommands(db).Create(new FuelCardEditValues { Number = "S-1", GroupId = group.Id }.ToNewFuelCard());
            new FuelEventsRepository(db).Create(new FuelEvent { Time = DateTime.Now.AddSeconds(-10), Details = new FuelEventDetails { CardNumber = "S-1", Volume = 42.5 } });
            // The service holds only the members listed here: an account ACL, the groups
            // repository, and user settings whose Get returns an empty UserProperties.
            var ui = MapToolsTests.Fake<IUiAggregateService>(
                ("ACL", MapToolsTests.Fake<IACL>(("AccountACL", MapToolsTests.Fake<IAccountACL>()))),
                ("FuelCardGroupsRepository", new FuelCardGroupsRepository(db)),
                ("EquipmentMarkerAggregateService", MapToolsTests.Fake<IEquipmentMarkerAggregateService>(("UserSettings", MapToolsTests.Fake<IUserSettingsRepository>(("Get", new UserProperties()))))));
            // A unique temp file for the export, deleted after the sheet is checked.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            using (var form = new FuelCardGroupsForm(ui))
            {
                T Field<T>(string name) => AdministrationTests.Field<T>(form, name);
                var grid = Field<DataGridView>("dataGridView");
                // StartTests.Pump becomes the synchronization context, so work posted back to the
                // UI runs when pump.Run is called. The loop runs window messages and posted work
                // every 20 ms until the grid has rows or 30 seconds pass.
                var pump = new StartTests.Pump();
                SynchronizationContext.SetSynchronizationContext(pump);
                form.Show();
                for (var until = DateTime.Now.AddSeconds(30); grid.RowCount == 0 && DateTime.Now < until; Thread.Sleep(20))
                {
                    Application.DoEvents();
                    pump.Run();
                }

                // The protected handler is invoked by reflection with a right click on row -1, the
                // header, of the spent_month column. The next lines expect this to open
                // headerMenu.
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[]
                    { new DataGridViewCellMouseEventArgs(grid.Columns["spent_month"].Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
                var menu = Field<ContextMenuStrip>("headerMenu");
                Assert.True(menu.Visible);
                // Clicking the month item hides that column; the menu is closed before the export.
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Месяц, л").PerformClick();
                menu.Close();
                // The export is written while the form is still open, from the grid as it now
                // shows.
                grid.BuildExcelSheet(file, form.Text);
            }

            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // The header row lacks "Месяц, л", and column 3 is the week spend, holding the
                // 42.5 litres refuelled.
                Assert.Equal(new[] { "Группа", "Активные", "Блокированные", "Неделя, л", "Последняя заправка" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                Assert.Equal(42.5, sheet.GetRow(1).GetCell(3).NumericCellValue);
            }
            File.Delete(file);
        }

        [Fact]
        public void ManualRefuelling_AppearsInJournalWithNames()
        {
            var user = new TestUser();
            var db = Connect(user);
            // Driver and vehicle go straight into the tables; the vehicle's unique id is built
            // from the login.
            var driverId = int.Parse(TestDatabase.Admin("INSERT INTO drivers (account_id, driver_surname, driver_firstname) VALUES (:'p1', 'Петров', 'Иван') RETURNING driver_id", user.AccountId));
            var equipmentId = int.Parse(TestDatabase.Admin("INSERT INTO equipment (account_id, equipment_name, equipment_label, equipment_unique_id) VALUES (:'p1', 'КамАЗ', 'А123', :'p2') RETURNING equipment_id", user.AccountId, "uid-" + user.Login));
            var time = DateTime.Now.AddHours(-1);
            var values = new FuelEventEditValues { Kind = FuelEventKind.Manual, EquipmentId = equipmentId, DriverId = driverId, Time = time, Volume = 55, Product = FuelProductKind.Ai95, TimeTolerance = 60 };

            var repository = new FuelEventsRepository(db);
            // Create returns the stored event, whose Id the row must carry.
            var id = repository.Create(values.ToNewFuelEvent()).Id;

            // Names come from the server-loaded units of work, the same way the journal gets them.
            var lookups = LoadEquipmentAndDrivers(user);
            // A window of one minute either side of the event time picks out only this event.
            var row = repository.GetByPeriod(time.AddMinutes(-1), time.AddMinutes(1)).Select(e => e.ToRow(lookups)).Single();
            // Vehicle text is name then label, and driver text is surname then first name. Ai95
            // and Manual show as "АИ-95" and "Ручная".
            Assert.Equal((id, "КамАЗ А123", "Петров Иван", "АИ-95", "Ручная", 55.0),
                (row.Id, row.Equipment, row.Driver, row.Product, row.KindText, row.Volume));
            // A manual refuelling with a known vehicle and driver has neither missing-card flag
            // set.
            Assert.False(row.IsFuelCardMissing || row.IsIdentCardMissing);
            // TimeTolerance survives the round trip from edit values through the database back to
            // edit values.
            Assert.Equal(60, row.ToEditValues().TimeTolerance);
        }

        [Fact]
        public void PolicyEdit_AcceptsTheLimitsItShowsWithDigitGroups()
        {
            // Limits large enough to get digit-group separators when shown. The test expects OK
            // enabled, meaning the form accepts the text it displays for these values.
            var values = new FuelPolicy { Name = "Стандарт", WeekLiters = 1500, MonthLiters = 2000000, AllowDays = AllowedDays.All, AllowHours = AllowedHours.All }.ToValues();
            using (var form = new FuelPolicyEditForm(values))
                Assert.True(form.Controls.Find("okButton", true).Single().Enabled);
        }

        [Fact]
        public void UsageRules_ChangeOnlyFlaggedFieldsAndRecomputeRemaining()
        {
            // Built in memory with no database: group 1 "А" and policy 7 "Неделя 50". The row
            // below expects 50 left for the week and no month figure.
            var lookups = FuelCardLookupsIndex.Create(
                new[] { FuelCardGroup.Create(1, "А", null, 0, 0, 0, 0, null) },
                new[] { FuelPolicy.Create(7, "Неделя 50", null, 50, null, 127, 0xFFFFFF, 0) }, null, null);
            var row = new FuelCard { Id = 1, Number = "X", GroupId = 1 }.ToRow(lookups);
            // With no policy the row has no remaining figure.
            Assert.Null(row.WeekRemaining);

            // ApplyPolicy flags only the policy, so GroupId = null leaves the group "А" in place
            // while the policy changes to 7.
            new FuelCardUsageRulesValues { ApplyPolicy = true, PolicyId = 7, GroupId = null }.ApplyTo(row, lookups);

            // No spend is recorded, so the week's remaining is the full 50.
            Assert.Equal(("А", "Неделя 50", 50.0, (double?)null), (row.Group, row.Policy, row.WeekRemaining, row.MonthRemaining));
        }

        /// <summary>
        /// Set hours are merged into runs, each ending an hour after its last hour. For example,
        /// 22, 23 and 00 join across midnight into 22:00–01:00, and 05 stands alone.
        /// </summary>
        [Theory]
        [InlineData(AllowedHours.None, "Нет")]
        [InlineData(AllowedHours.All, "Весь день")]
        [InlineData(AllowedHours.H08 | AllowedHours.H09 | AllowedHours.H12, "08:00–10:00, 12:00–13:00")]
        [InlineData(AllowedHours.H22 | AllowedHours.H23 | AllowedHours.H00 | AllowedHours.H05, "22:00–01:00, 05:00–06:00")]
        public void AllowedHours_ShownAsIntervals(AllowedHours hours, string expected)
        {
            Assert.Equal(expected, AllowedHoursFormatter.ToDisplayText(hours));
        }

        /// <summary>
        /// The Weekdays set has its own name; other sets list short day names from Monday to
        /// Sunday.
        /// </summary>
        [Theory]
        [InlineData(AllowedDays.Weekdays, "Будни")]
        [InlineData(AllowedDays.Monday | AllowedDays.Wednesday | AllowedDays.Sunday, "Пн, Ср, Вс")]
        public void AllowedDays_ShownByName(AllowedDays days, string expected)
        {
            Assert.Equal(expected, AllowedDaysFormatter.ToDisplayText(days));
        }

        /// <summary>
        /// A period that has already ended reads as active. One starting tomorrow reads as a coming
        /// block, and one in force with an end reads as blocked until.
        /// </summary>
        [Fact]
        public void LockText_FollowsTheLockPeriod()
        {
            var now = DateTime.Now;
            Assert.Equal("Активна", FuelLockFormatter.ToDisplayText(now.AddDays(-2), now.AddDays(-1)));
            Assert.StartsWith("Блокировка с", FuelLockFormatter.ToDisplayText(now.AddDays(1), null));
            Assert.StartsWith("Заблокирована до", FuelLockFormatter.ToDisplayText(now.AddDays(-1), now.AddDays(1)));
        }

        [Fact]
        public void EventTexts_FallBackForUnknownCodesAndMissingCards()
        {
            // Empty lookups and codes with no known text. The stop reason shows as its number and
            // the vehicle as "#" plus its id. The card number, found nowhere, marks the card as
            // missing.
            var lookups = FuelEventLookupsIndex.Create(null, null, null, null);
            var row = new FuelEvent
            {
                Kind = FuelEventKind.EasyFuel, EquipmentId = 9,
                Details = new FuelEventDetails { StopReason = 10, ProductId = 5, Product = "ДТ Евро", CardNumber = "777", PosBrand = "АЗС-1" }
            }.ToRow(lookups);

            Assert.Equal(("10", "ДТ Евро", "#9", "АЗС-1", true), (row.StopReasonText, row.Product, row.Equipment, row.Station, row.IsFuelCardMissing));
        }
    }
}
