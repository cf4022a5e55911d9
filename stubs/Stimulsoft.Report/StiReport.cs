// Stand-in for the Stimulsoft report engine (not served by any registry): no .mrt templates exist, so a report shows its registered data generically.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        /// <summary>Stored only.</summary>
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    public enum StiPropertiesProcessingType { All, Browsable }

    public enum StiColumnsSynchronizationMode { KeepAbsentColumns, RemoveAbsentColumns }

    /// <summary>A named data object registered with a report.</summary>
    public class StiData
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class StiDictionary
    {
        public List<StiData> DataSources { get; } = new List<StiData>();
        public List<StiData> DataStore { get; } = new List<StiData>();
        public List<StiData> BusinessObjects { get; } = new List<StiData>();
        /// <summary>Nesting depth of the tables rendered; null uses StiOptions.Dictionary.BusinessObjects.MaxLevel.</summary>
        public int? MaxLevel { get; set; }

        public void SynchronizeBusinessObjects(int maxLevel) => MaxLevel = maxLevel;

        /// <summary>Rebuilds DataSources from the registered data, later registrations replacing earlier ones of the same name.</summary>
        public void Synchronize()
        {
            var all = DataStore.Concat(BusinessObjects).ToList();
            DataSources.Clear();
            DataSources.AddRange(all.Where((d, i) => all.FindLastIndex(o => o.Name == d.Name) == i));
        }
    }
}

namespace Stimulsoft.Report
{
    public enum StiGlobalGuiStyle { Office2007Blue, Blue }

    public static class StiOptions
    {
        public static class Dictionary
        {
            public static bool UseNullableDateTime { get; set; } = true;
            public static bool UseNullableTimeSpan { get; set; } = true;

            public static class BusinessObjects
            {
                public static StiPropertiesProcessingType PropertiesProcessingType { get; set; }
                public static StiColumnsSynchronizationMode ColumnsSynchronizationMode { get; set; }
                public static int MaxLevel { get; set; } = 4;
                public static bool AllowUseFields { get; set; } = true;
            }
        }

        public static class Appearance
        {
            public static bool ShowFormsHelp { get; set; } = true;
        }

        public static class Localization
        {
            /// <summary>The viewer strings are fixed here; the file is not read.</summary>
            public static void Load(string fileName) { }
        }

        public static class Windows
        {
            public static StiGlobalGuiStyle GlobalGuiStyle { get; set; }
        }
    }

    /// <summary>One table: a list property of the data, with the scalar properties of its items as columns.</summary>
    public class StiTable
    {
        public string Caption { get; set; }
        public List<string> Columns { get; } = new List<string>();
        public List<string[]> Rows { get; } = new List<string[]>();
        /// <summary>Per row, the data item it shows.</summary>
        public List<object> Items { get; } = new List<object>();

        /// <summary>The item's Tag property (a click hands it on as StiText.TagValue), or null.</summary>
        public static object TagOf(object item) => item?.GetType().GetProperty("Tag")?.GetValue(item);
    }

    /// <summary>One rendered page: a registered data object's scalar properties as a header, then its list properties as tables.</summary>
    public class StiPage
    {
        public string Name { get; set; }
        public List<KeyValuePair<string, string>> Header { get; } = new List<KeyValuePair<string, string>>();
        public List<Image> Images { get; } = new List<Image>();
        public List<StiTable> Tables { get; } = new List<StiTable>();

        /// <summary>The page as plain text: name, "label: value" lines, then each table's caption, columns and rows, tab-separated.</summary>
        public string Text =>
            string.Join(Environment.NewLine, new[] { Name }
                .Concat(Header.Select(h => h.Key + ": " + h.Value))
                .Concat(Tables.SelectMany(t => new[] { "", t.Caption, string.Join("\t", t.Columns) }.Concat(t.Rows.Select(r => string.Join("\t", r))))));
    }

    public class StiReport
    {
        public StiDictionary Dictionary { get; } = new StiDictionary();

        /// <summary>The template path given to Load; templates are not read, so the file need not exist.</summary>
        public string ReportFile { get; private set; }

        /// <summary>The pages made by the last Render, in order.</summary>
        public List<StiPage> RenderedPages { get; } = new List<StiPage>();

        public void Load(string path) => ReportFile = path;

        public void RegData(string name, object data) => Dictionary.DataStore.Add(new StiData { Name = name, Value = data });

        public void RegBusinessObject(string name, object data) => Dictionary.BusinessObjects.Add(new StiData { Name = name, Value = data });

        /// <summary>Makes one page per registered data object.</summary>
        public void Render(bool showProgress)
        {
            Dictionary.Synchronize();
            RenderedPages.Clear();
            var maxLevel = Dictionary.MaxLevel ?? StiOptions.Dictionary.BusinessObjects.MaxLevel;
            foreach (var data in Dictionary.DataSources.Where(d => d.Value != null))
            {
                var page = new StiPage { Name = data.Name };
                if (IsList(data.Value))
                    AddTable(page, data.Name, (IEnumerable)data.Value, 1, maxLevel);
                else
                    foreach (var p in Properties(data.Value.GetType()))
                    {
                        var value = Read(p, data.Value);
                        if (value is Image image) page.Images.Add(image);
                        else if (IsList(value)) AddTable(page, p.Label, (IEnumerable)value, 1, maxLevel);
                        else page.Header.Add(new KeyValuePair<string, string>(p.Label, Format(value)));
                    }
                RenderedPages.Add(page);
            }
        }

        /// <summary>There is no designer: shows the rendered data in a window.</summary>
        public void Design()
        {
            Render(false);
            using (var form = new Form { Text = ReportFile, Size = new Size(800, 600) })
            {
                form.Controls.Add(new global::Stimulsoft.Report.Render.StiPreviewControl { Dock = DockStyle.Fill, Report = this });
                form.ShowDialog();
            }
        }

        /// <summary>A table of the items' scalar properties; list properties of the items follow as tables of their own, down to maxLevel.</summary>
        private static void AddTable(StiPage page, string caption, IEnumerable items, int level, int maxLevel)
        {
            var list = items.Cast<object>().Where(i => i != null).ToList();
            if (list.Count == 0 && level > 1) return;
            var table = new StiTable { Caption = caption };
            page.Tables.Add(table);
            if (list.Count > 0 && (list[0] is string || list[0].GetType().IsValueType))
            {
                table.Columns.Add(caption);
                list.ForEach(i => { table.Rows.Add(new[] { Format(i) }); table.Items.Add(i); });
                return;
            }
            var props = list.Count == 0 ? new List<Prop>() : Properties(list[0].GetType()).Where(p => p.Label != "Tag").ToList();
            var scalars = props.Where(p => !IsListType(p.Info.PropertyType)).ToList();
            table.Columns.AddRange(scalars.Select(p => p.Label));
            foreach (var item in list)
            {
                table.Rows.Add(scalars.Select(p => Format(Read(p, item))).ToArray());
                table.Items.Add(item);
            }
            if (level >= maxLevel) return;
            foreach (var p in props.Where(p => IsListType(p.Info.PropertyType)))
                for (var i = 0; i < list.Count; i++)
                    if (Read(p, list[i]) is IEnumerable sub)
                        AddTable(page, caption + " / " + string.Join(" ", table.Rows[i].Take(2)) + " / " + p.Label, sub, level + 1, maxLevel);
        }

        private class Prop
        {
            public PropertyInfo Info;
            public string Label;
        }

        private static List<Prop> Properties(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => StiOptions.Dictionary.BusinessObjects.PropertiesProcessingType != StiPropertiesProcessingType.Browsable
                            || p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false)
                .Select(p => new Prop { Info = p, Label = p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name })
                .ToList();

        /// <summary>A property that throws (e.g. Max over no items) reads as null.</summary>
        private static object Read(Prop p, object target)
        {
            try { return p.Info.GetValue(target); }
            catch (Exception) { return null; }
        }

        private static bool IsListType(Type t) => t != typeof(string) && typeof(IEnumerable).IsAssignableFrom(t);

        private static bool IsList(object value) => value != null && IsListType(value.GetType());

        private static string Format(object value)
        {
            switch (value)
            {
                case null: return "";
                case double d: return d.ToString("0.##");
                case float f: return f.ToString("0.##");
                case TimeSpan t: return new TimeSpan(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond).ToString();
                default: return value.ToString();
            }
        }
    }
}
