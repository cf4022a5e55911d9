using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Castle.DynamicProxy;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;
using Dalrilin.Reports;
using Dalrilin.Reports.UI.Pages;
using Dalrilin.UI.Controls;
using Xunit;

namespace Dalrilin.Tests
{
    /// <summary>
    /// Trees as the program fills them: the trailers window (its filter and TreeViewAdvExtension.RemoveEmptyGroups)
    /// and the geofence wizard page (check boxes through NodeExtension).
    /// </summary>
    public class TreeTests
    {
        private static T Fake<T>(Func<string, object> answer) where T : class =>
            new ProxyGenerator().CreateInterfaceProxyWithoutTarget<T>(new Answer(answer));

        private sealed class Answer : IInterceptor
        {
            private readonly Func<string, object> _answer;
            public Answer(Func<string, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation.Method.Name) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        private static IWizardPageAggregateService Zones(params Geofence[] zones)
        {
            var groups = new[]
            {
                new GeofenceGroup { Id = 1, Name = "Базы" }, new GeofenceGroup { Id = 2, ParentId = 1, Name = "Склады" },
                new GeofenceGroup { Id = 3, Name = "Поля" }, new GeofenceGroup { Id = 4, Name = "Запас" }
            };
            return Fake<IWizardPageAggregateService>(m =>
                m == "get_GeofenceGroupsRepository" ? Fake<IGeofenceGroupRepository>(r => r == "GetAll" ? groups : null) :
                m == "get_GeofenceRepository" ? (object)Fake<IGeofenceRepository>(r => r == "GetAll" ? zones : null) : null);
        }

        private static readonly Geofence[] Sample =
        {
            new Geofence { Id = 10, ParentId = 2, Name = "Склад 1", Type = GeofenceType.Polygon },
            new Geofence { Id = 11, ParentId = 1, Name = "Гараж", Type = GeofenceType.Circle },
            new Geofence { Id = 12, ParentId = 3, Name = "Склад 2", Type = GeofenceType.Polygon },
            new Geofence { Id = 13, ParentId = 3, Name = "Поле", Type = GeofenceType.Line },
            new Geofence { Id = 14, Name = "Трасса", Type = GeofenceType.Line }
        };

        /// <summary>The wizard pages' zone tree filling with the filter the geofence page passes it.</summary>
        private sealed class ZonePage : WizardPageControlBase
        {
            public ZonePage(IWizardPageAggregateService services) : base(services) { }
            public TreeModel Fill(string query) => GetZonesTreeModel(g => query.Comparable().Filter(new[] { g.Name.Comparable() }));
        }

        private static T Find<T>(Control parent, string name) where T : class => parent.Controls.Find(name, true).OfType<T>().First();

        private static string[] Shown(TreeViewAdv tree) =>
            tree.AllNodes.Select(n => new string(' ', 2 * n.Level) + ((Node)n.Tag).Text).ToArray();

        // The filter keeps the matching zones and the groups leading to them; groups left empty go, with their counts.
        [Theory]
        [InlineData("склад", new[] { "Базы (1)", "  Склады (1)", "    Склад 1", "Поля (1)", "  Склад 2" })]
        [InlineData("ГАРАЖ", new[] { "Базы (1)", "  Гараж" })]
        [InlineData("", new[] { "Базы (2)", "  Склады (1)", "    Склад 1", "  Гараж", "Поля (2)", "  Поле", "  Склад 2", "Трасса" })]
        public void FilterKeepsMatchingZonesAndTheirGroups(string query, string[] expected)
        {
            using (var page = new ZonePage(Zones(Sample)))
            using (var tree = new TreeViewAdv())
            {
                tree.Model = page.Fill(query);
                Assert.Equal(expected, Shown(tree));
            }
        }

        // A zone moved to another group (as the trailer and driver windows' drop does) follows in AllNodes, and
        // RemoveEmptyGroups then removes the groups it left empty, deepest first.
        [Fact]
        public void MovedNodeFollowsInAllNodesAndEmptiedGroupsAreRemoved()
        {
            using (var page = new ZonePage(Zones(Sample)))
            using (var tree = new TreeViewAdv())
            {
                tree.Model = page.Fill("склад");
                Node Tag(string text) => tree.AllNodes.Select(n => (Node)n.Tag).Single(n => n.Text == text);

                Tag("Склад 1").Parent = Tag("Поля (1)");
                tree.RemoveEmptyGroups();

                Assert.Equal(new[] { "Поля (1)", "  Склад 2", "  Склад 1" }, Shown(tree));
                Assert.Same(Tag("Поля (1)"), tree.AllNodes.Single(n => ((Node)n.Tag).Text == "Склад 1").Parent.Tag);
            }
        }

        // Clicking a group's box checks its zones and marks the root mixed; unchecking one zone makes the group
        // mixed; the page's starting points follow the boxes.
        [Fact]
        public void CheckBoxesPassTheirStateDownAndUp()
        {
            using (var page = new WizardPageRides(Zones(Sample)))
            {
                page.CreateControl();
                var tree = Find<TreeViewAdv>(page, "treeViewStarting");
                Node Tag(string text) => tree.AllNodes.Select(n => (Node)n.Tag).Single(n => n.Text == text);
                var rowHeight = Math.Max(18, tree.Font.Height + 4);
                // The box sits after one indent per level; rows start below the 1-px border.
                void ClickBox(int row, int level) => typeof(TreeViewAdv).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1 + 16 * (level + 1) + 6, 1 + row * rowHeight + rowHeight / 2, 0) });

                ClickBox(0, 0);

                Assert.Equal(new[] { CheckState.Checked, CheckState.Checked, CheckState.Checked, CheckState.Checked, CheckState.Unchecked },
                    new[] { "Базы (2)", "Склады (1)", "Склад 1", "Гараж", "Поля (2)" }.Select(t => Tag(t).CheckState).ToArray());
                Assert.Equal(CheckState.Indeterminate, Tag("Базы (2)").Parent.CheckState);
                Assert.Equal(new long[] { 10, 11 }, page.StartingPoints.OrderBy(id => id));

                tree.AllNodes.First().Expand();
                ClickBox(2, 1);

                Assert.Equal((CheckState.Unchecked, CheckState.Indeterminate), (Tag("Гараж").CheckState, Tag("Базы (2)").CheckState));
                Assert.Equal(new long[] { 10 }, page.StartingPoints);
            }
        }
    }
}
