/*
 * Extension methods for a WinForms DataGridView. They save and restore each named column's order,
 * width and visibility, list the visible columns in screen order, and make cell context menus
 * appear under Mono. They also map the current selection to its bound items and export the visible
 * columns to an xlsx file with NPOI. Settings are keyed by column name, so ApplySettings restores
 * only the columns that still carry the names CaptureSettings recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using Dalrilin.Domain.Model;

namespace Dalrilin.Extensions
{
    public static class DataGridViewExtension
    {
        /// <summary>
        /// Exports of grids with this many rows or more skip column autosizing, because
        /// AutoSizeColumn measures every cell of a column.
        /// </summary>
        private const int MaxRowsForColumnAutoSize = 1000;

        /// <summary>
        /// Columns with a blank Name are left out, because the name is the only key ApplySettings
        /// can match them by.
        /// </summary>
        public static GridSettings CaptureSettings(this DataGridView grid)
        {
            var settings = new GridSettings();
            foreach (DataGridViewColumn column in grid.Columns)
            {
                var name = column.Name;
                if (!string.IsNullOrWhiteSpace(name))
                {
                    settings.Columns[name] = new GridColumnSettings
                    {
                        DisplayIndex = column.DisplayIndex,
                        Width = column.Width,
                        Visible = column.Visible,
                    };
                }
            }
            return settings;
        }

        /// <summary>
        /// Visibility and width are applied first, then display order in a second pass; columns
        /// absent from the saved set are left as they are.
        /// </summary>
        public static void ApplySettings(this DataGridView grid, GridSettings settings)
        {
            if (settings == null || settings.Columns.Count == 0)
                return;

            var saved = settings.Columns;

            foreach (DataGridViewColumn column in grid.Columns)
            {
                var name = column.Name;
                if (string.IsNullOrWhiteSpace(name) || !saved.TryGetValue(name, out var s))
                    continue;
                column.Visible = s.Visible;
                // A saved width of zero or less keeps the current width, and smaller positive
                // widths are raised to 20, e.g. a saved 5 becomes 20.
                if (s.Width > 0)
                    column.Width = Math.Max(20, s.Width);
            }

            // Assigning DisplayIndex shifts the other columns, so targets are applied from lowest
            // to highest, letting each later move settle past the earlier ones.
            var ordered = grid.Columns.OfType<DataGridViewColumn>()
                .Where(c => !string.IsNullOrWhiteSpace(c.Name) && saved.ContainsKey(c.Name))
                .OrderBy(c => saved[c.Name].DisplayIndex)
                .ToList();
            var maxIndex = grid.Columns.Count - 1;
            foreach (var column in ordered)
            {
                var s = saved[column.Name];
                // The saved index is clamped to the current column count, e.g. a saved 12 on an
                // 8-column grid becomes 7.
                var target = Math.Max(0, Math.Min(s.DisplayIndex, maxIndex));
                try
                {
                    column.DisplayIndex = target;
                }
                catch
                {
                    // ignore unassignable index
                }
            }
        }

        public static IList<DataGridViewColumn> GetVisibleColumns(this DataGridView grid)
        {
            return grid.Columns.OfType<DataGridViewColumn>()
                .Where(column => column.Visible)
                .OrderBy(column => column.DisplayIndex)
                .ToList();
        }

        /// <summary>
        /// Mono's DataGridView never raises CellContextMenuStripNeeded and shows no cell menus; there a
        /// right click on a cell or a column header raises it and shows the menu its handlers picked.
        /// </summary>
        public static void ShowCellContextMenusOnMono(this DataGridView grid)
        {
            // Type.GetType returns null for Mono.Runtime outside Mono, so on other runtimes no
            // handlers are attached.
            if (Type.GetType("Mono.Runtime") == null)
                return;

            // The protected raiser is reached by reflection so that the grid's own
            // CellContextMenuStripNeeded handlers run and fill in args.ContextMenuStrip.
            var raise = typeof(DataGridView).GetMethod("OnCellContextMenuStripNeeded", BindingFlags.Instance | BindingFlags.NonPublic);
            DataGridViewCellMouseEventHandler show = (sender, e) =>
            {
                if (e.Button != MouseButtons.Right)
                    return;
                var args = new DataGridViewCellContextMenuStripNeededEventArgs(e.ColumnIndex, e.RowIndex);
                raise.Invoke(grid, new object[] { args });
                // If no handler chose a menu, nothing is shown; otherwise the menu opens at the
                // cursor's screen position.
                args.ContextMenuStrip?.Show(Cursor.Position);
            };
            grid.CellMouseClick += show;
            // Mono raises only ColumnHeaderMouseClick for a click on a column header.
            grid.ColumnHeaderMouseClick += show;
        }

        /// <summary>
        /// Whole selected rows take precedence; otherwise the rows of the selected cells are used,
        /// and Distinct makes a row with several selected cells yield one item. OfType drops rows
        /// whose DataBoundItem is not a T, including a null one.
        /// </summary>
        public static IList<T> GetSelectedRowsData<T>(this DataGridView grid)
        {
            if (grid.SelectedRows.Count > 0)
                return grid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.DataBoundItem).OfType<T>().ToList();
            return grid.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct()
                .Select(row => row.DataBoundItem).OfType<T>().ToList();
        }

        public static void BuildExcelSheet(this DataGridView grid, string fileName, string sheetName)
        {
            var visibleColumns = grid.Columns.OfType<DataGridViewColumn>()
                .Where(column => column.Visible)
                .OrderBy(column => column.DisplayIndex)
                .ToList();
            // With no visible columns or no rows the method returns before any file is created or
            // overwritten.
            if (visibleColumns.Count == 0 || grid.RowCount == 0)
                return;

            var workbook = new XSSFWorkbook();
            var worksheet = workbook.CreateSheet(sheetName);

            var headerFont = workbook.CreateFont();
            headerFont.FontHeightInPoints = 10;
            headerFont.FontName = "Liberation Sans";
            headerFont.IsBold = true;

            var headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = HorizontalAlignment.Center;
            headerStyle.VerticalAlignment = VerticalAlignment.Center;
            headerStyle.SetFont(headerFont);

            var defaultStyle = workbook.CreateCellStyle();
            defaultStyle.Alignment = HorizontalAlignment.Left;
            defaultStyle.VerticalAlignment = VerticalAlignment.Center;

            var dataFormat = workbook.CreateDataFormat();
            var dateTimeStyle = workbook.CreateCellStyle();
            dateTimeStyle.Alignment = HorizontalAlignment.Left;
            dateTimeStyle.VerticalAlignment = VerticalAlignment.Center;
            dateTimeStyle.DataFormat = dataFormat.GetFormat("yyyy-MM-dd HH:mm");

            var rowIndex = 0;
            var row = worksheet.CreateRow(rowIndex++);
            var columnIndex = 0;
            foreach (var column in visibleColumns)
                CreateCell(row, columnIndex++, column.HeaderText, headerStyle);
            // The frozen first row keeps the headers in view, and the filter spans the header
            // cells, e.g. five visible columns give A1:E1.
            worksheet.CreateFreezePane(0, 1);
            worksheet.SetAutoFilter(new CellRangeAddress(0, 0, 0, columnIndex - 1));

            foreach (var gridRow in grid.Rows.OfType<DataGridViewRow>().Where(dataRow => !dataRow.IsNewRow))
            {
                row = worksheet.CreateRow(rowIndex++);
                columnIndex = 0;
                foreach (var column in visibleColumns)
                {
                    // Cells are read by column.Index, the column's model position, while the sheet
                    // column follows display order.
                    var value = gridRow.Cells[column.Index].Value;
                    // Only DateTime values get the date format; without it a date cell would show
                    // as a bare serial number.
                    ICellStyle cellStyle = value is DateTime ? dateTimeStyle : defaultStyle;
                    CreateCell(row, columnIndex++, value, cellStyle);
                }
            }

            if (grid.RowCount < MaxRowsForColumnAutoSize)
            {
                for (var i = 0; i < columnIndex; i++)
                {
                    worksheet.AutoSizeColumn(i);
                }
            }

            // FileMode.Create replaces an existing file, and the workbook is written only after
            // every row is filled.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// int, long, double, DateTime and bool become typed cells, and decimal is converted to
        /// double, losing digits beyond double precision; any other type, such as float or string,
        /// is written as its ToString text.
        /// </summary>
        private static ICell CreateCell(IRow row, int column, object value, ICellStyle cellStyle = null)
        {
            var cell = row.CreateCell(column);
            switch (value)
            {
                case int i:
                    cell.SetCellValue(i);
                    break;
                case long l:
                    cell.SetCellValue(l);
                    break;
                case decimal d:
                    cell.SetCellValue((double) d);
                    break;
                case double d:
                    cell.SetCellValue(d);
                    break;
                case DateTime d:
                    cell.SetCellValue(d);
                    break;
                case bool b:
                    cell.SetCellValue(b);
                    break;
                default:
                    cell.SetCellValue(value?.ToString());
                    break;
            }

            if (cellStyle != null)
                cell.CellStyle = cellStyle;
            return cell;
        }
    }
}
