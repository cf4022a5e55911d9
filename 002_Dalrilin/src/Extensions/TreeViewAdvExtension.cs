/*
 * Extensions for an Aga TreeViewAdv grid: saving and restoring column layout, pruning empty group
 * nodes, collecting a record's visible string fields, and exporting leaf rows to an .xlsx workbook
 * through NPOI. CaptureSettings and ApplySettings must be given the same column-key map, since
 * saved entries are matched only by those keys. BuildExcelSheet relies on CreateCell to give each
 * cell a type and on GetPathDescription to name a row's group chain.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Dalrilin.Domain.Model;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NPOI.SS.Util;
using NPOI.HSSF.Util;
using System.IO;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using System.Reflection;
using Castle.Core.Internal;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;

namespace Dalrilin.Extensions
{
    public static class TreeViewAdvExtension
    {
        /// <summary>
        /// Сохраняет текущие настройки ширины, видимости и порядка колонок
        /// </summary>
        /// <param name="treeView">Ссылка на таблицу</param>
        /// <param name="columnKeys">Словарь ключей колонок</param>
        public static GridSettings CaptureSettings(this TreeViewAdv treeView, Dictionary<TreeColumn, string> columnKeys)
        {
            GridSettings gridSettings = new GridSettings();
            for (int i = 0; i < treeView.Columns.Count; i++)
            {
                TreeColumn column = treeView.Columns[i];
                // Columns missing from columnKeys are not saved. DisplayIndex is the position
                // among all columns, keyed or not. Two columns sharing a key leave only the later
                // one, because the indexer overwrites.
                if (columnKeys.TryGetValue(column, out string columnKey))
                {
                    gridSettings.Columns[columnKey] = new GridColumnSettings
                    {
                        DisplayIndex = i,
                        Width = column.Width,
                        Visible = column.IsVisible
                    };
                }
            }
            return gridSettings;
        }

        /// <summary>
        /// Восстанавливает настройки ширины, видимости и порядка колонок
        /// </summary>
        /// <param name="treeView">Ссылка на таблицу</param>
        /// <param name="settings">Сохраненные настройки</param>
        /// <param name="columnKeys">Словарь ключей колонок</param>
        public static void ApplySettings(this TreeViewAdv treeView, GridSettings settings, Dictionary<TreeColumn, string> columnKeys)
        {
            // With nothing saved, the grid keeps its current layout.
            if (settings == null || settings.Columns.Count == 0) return;

            var savedColumns = settings.Columns;

            // EndUpdate sits in finally so that repainting resumes even if a step throws.
            treeView.BeginUpdate();
            try
            {
                // 1. Применяем ширину и видимость напрямую — индексы не трогаем
                foreach (TreeColumn col in treeView.Columns)
                {
                    // Saved entries whose key matches no column are ignored. Columns with no saved
                    // entry keep their width and visibility.
                    if (columnKeys.TryGetValue(col, out string key) &&
                        savedColumns.TryGetValue(key, out var colSettings))
                    {
                        col.IsVisible = colSettings.Visible;
                        // A saved width of zero or less leaves the width unchanged. A positive
                        // width is raised to at least 20: 5 becomes 20, and 150 stays 150.
                        if (colSettings.Width > 0) col.Width = Math.Max(20, colSettings.Width);
                    }
                }

                // 2. Извлекаем колонки в локальную переменную — безопасно для перестановки
                var allColumns = treeView.Columns.ToList();

                // 3. Разбираем на управляемые и неуправляемые
                var managed = allColumns
                    .Where(c => columnKeys.ContainsKey(c))
                    .OrderBy(c => savedColumns.TryGetValue(columnKeys[c], out var s) ? s.DisplayIndex : int.MaxValue)
                    .ToList();

                // Keyed columns above are sorted by saved DisplayIndex. Those with no saved entry
                // get int.MaxValue and keep their relative order at the end, because OrderBy is
                // stable. Unkeyed columns collected here follow all keyed ones.
                var unmanaged = allColumns
                    .Where(c => !columnKeys.ContainsKey(c))
                    .ToList();

                // 4. Перестраиваем коллекцию целиком — индексы корректны по построению
                treeView.Columns.Clear();
                // Columns [A, X, B] with saved A=2, B=0 and X unkeyed are rebuilt as B, A, X.
                foreach (var col in managed.Concat(unmanaged))
                    treeView.Columns.Add(col);
            }
            finally
            {
                treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Groups are listed before any removal, so AllNodes is not enumerated while the tree
        /// changes. Deepest first means removing a child can empty its parent before the parent is
        /// checked: with A &gt; B and B empty, B goes first, then A is empty and goes too.
        /// </summary>
        public static void RemoveEmptyGroups(this TreeViewAdv treeView)
        {
            // Собираем только группы (не leaf), сначала самые глубокие
            var groupNodes = treeView.AllNodes
                .Where(treeNode => treeNode.Tag is Node { IsLeaf: false })
                .OrderByDescending(treeNode => treeNode.Level)
                .Select(treeNode => (Node)treeNode.Tag)
                .ToList();

            treeView.BeginUpdate();
            try
            {
                // A group with no Parent stays even when it is empty.
                foreach (var groupNode in groupNodes)
                    if (groupNode.Nodes.Count == 0)
                        groupNode.Parent?.Nodes.Remove(groupNode);
            }
            finally
            {
                treeView.EndUpdate();
            }
        }

        /// <summary>
        /// Returns the item's string property values for the visible columns, in column order. Each
        /// column is matched to the first NodeTextBox bound to it, and columns without one are
        /// dropped.
        /// </summary>
        public static List<string> GetFieldValues(this TreeViewAdv treeView,
            object item, Dictionary<string, string> fieldAliases = null)
        {
            // Получаем список видимых полей для поиска по колонкам
            var dataPropertyNames = treeView.Columns
                .Where(column => column.IsVisible)
                .Select(column => treeView.NodeControls.OfType<NodeTextBox>().FirstOrDefault(control => control.ParentColumn == column))
                .Where(control => control != null)
                .Select(control => control.DataPropertyName)
                .ToArray();

            var recordValues = new List<string>();

            var type = item.GetType();
            foreach (var dataPropertyName in dataPropertyNames)
            {
                var propertyName = dataPropertyName;
                //Обратное преобразование алиасов DataPropertyName
                if (fieldAliases != null && fieldAliases.TryGetValue(propertyName, out string fieldAlias))
                    propertyName = fieldAlias;


                var property = type.GetProperty(propertyName);
                var propertyType = property?.PropertyType;

                // A name with no public property, or a property that is not a string, adds
                // nothing. Visible Name (string) and Speed (double) give one entry.
                if (propertyType == typeof(string))
                {
                    // A null property value short-circuits the chain and adds a null entry rather
                    // than being skipped.
                    var convertedValue = property.GetValue(item, null)?.ToString().Comparable();
                    recordValues.Add(convertedValue);
                }
            }

            return recordValues;
        }

        /// <summary>
        /// Экспортирует данные из TreeView в Excel файл
        /// </summary>
        /// <param name="treeView">TreeViewAdv компонент</param>
        /// <param name="fileName">Имя файла для сохранения</param>
        /// <param name="sheetName">Имя листа в Excel</param>
        public static void BuildExcelSheet(this TreeViewAdv treeView, string fileName, string sheetName)
        {
            // Получаем видимые колонки
            var visibleControls = treeView.Columns
                .Where(column => column.IsVisible)
                .Select(column => treeView.NodeControls.OfType<NodeTextBox>().FirstOrDefault(control => control.ParentColumn == column))
                .Where(control => control != null)
                .ToArray();

            // Получаем узлы данных (листовые узлы)
            var dataNodes = treeView.AllNodes
                .Where(n => n.Tag is Node ch && ch.IsLeaf)
                .ToArray();

            // Without visible text columns or leaf rows, the method returns before any file is
            // created.
            if (visibleControls.IsNullOrEmpty() || dataNodes.IsNullOrEmpty())
                return;

            // Создаем Excel книгу
            var workbook = new XSSFWorkbook();
            // XSSFWorkbook writes the .xlsx format, whatever extension fileName has.
            var sheet = workbook.CreateSheet(sheetName); //создаем лист

            // Создаем стили для ячеек
            var headerFont = workbook.CreateFont();
            headerFont.FontHeightInPoints = 10;
            headerFont.FontName = "Liberation Sans";
            headerFont.Boldweight = (short)FontBoldWeight.Bold;
            headerFont.IsBold = true;

            var headerStyle = workbook.CreateCellStyle();
            headerStyle.Alignment = HorizontalAlignment.Center;
            headerStyle.VerticalAlignment = VerticalAlignment.Center;
            headerStyle.SetFont(headerFont);

            // Стиль для текстовых данных
            var textStyle = workbook.CreateCellStyle();
            textStyle.Alignment = HorizontalAlignment.General;
            textStyle.VerticalAlignment = VerticalAlignment.Center;

            // Стиль для дат
            var dateStyle = workbook.CreateCellStyle();
            var dateFormat = workbook.CreateDataFormat();
            dateStyle.Alignment = HorizontalAlignment.General;
            dateStyle.VerticalAlignment = VerticalAlignment.Center;
            // CreateCell stores a DateTime as a number, so this format is what makes it display as
            // a date, shown to the minute.
            dateStyle.DataFormat = dateFormat.GetFormat("yyyy-MM-dd HH:mm");

            // Each CreateRow post-increments rowIndex, so the header is row 0 and data starts at
            // row 1.
            int rowIndex = 0;

            // Создаем заголовок
            var headerRow = sheet.CreateRow(rowIndex++);
            // Column 0 holds the group path in every row, so control columns start at index 1.
            int cellIndex = 0;

            // Заголовок для группы
            CreateCell(headerRow, cellIndex++, "Группа", headerStyle);

            // Заголовки колонок
            foreach (var control in visibleControls.Select(control => control.ParentColumn.Header))
                CreateCell(headerRow, cellIndex++, control, headerStyle);

            // Замораживаем строку заголовков для удобства просмотра
            sheet.CreateFreezePane(0, 1);
            // cellIndex is now one past the last header cell: with three visible columns the
            // filter spans columns 0 to 3. The freeze pane keeps row 0 in view while scrolling.
            sheet.SetAutoFilter(new CellRangeAddress(0, 0, 0, cellIndex - 1));

            // Заполняем данными
            foreach (var treeNode in dataNodes)
            {
                var dataRow = sheet.CreateRow(rowIndex++);
                // Each row ends with cellIndex equal to the header width, which the auto-size loop
                // below uses.
                cellIndex = 0;

                // Группа (иерархия)
                var groupPath = GetPathDescription(treeNode);
                CreateCell(dataRow, cellIndex++, groupPath, textStyle);

                // Данные колонок
                foreach (var control in visibleControls)
                {
                    // Получаем значение через компонент
                    var value = control.GetValue(treeNode);

                    // Создаем ячейку с соответствующим типом данных
                    var style = value is DateTime ? dateStyle : textStyle;
                    // The value is read through the column's control. Only a DateTime gets the
                    // date style.
                    CreateCell(dataRow, cellIndex++, value, style);
                }
            }

            // Автонастройка ширины колонок
            for (int i = 0; i < cellIndex; i++)
                sheet.AutoSizeColumn(i);

            // FileMode.Create replaces any existing file, and nothing is written until every row
            // has been built.
            using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                workbook.Write(fileStream);
        }

        /// <summary>
        /// Chooses the cell type from the value's runtime type: int, long, decimal and double give
        /// numbers, DateTime a date serial, bool a boolean, and any other type its ToString text.
        /// Decimal passes through double, so digits beyond double precision are lost. The style is
        /// applied only when one is given.
        /// </summary>
        private static ICell CreateCell(IRow row, int column, object value, ICellStyle cellStyle = null)
        {
            var cell = row.CreateCell(column);

            switch (value)
            {
                case int intValue:
                    cell.SetCellValue(intValue);
                    break;
                case long longValue:
                    cell.SetCellValue(longValue);
                    break;
                case decimal decimalValue:
                    cell.SetCellValue((double)decimalValue);
                    break;
                case double doubleValue:
                    cell.SetCellValue(doubleValue);
                    break;
                case DateTime dateTimeValue:
                    cell.SetCellValue(dateTimeValue);
                    break;
                case bool boolValue:
                    cell.SetCellValue(boolValue);
                    break;
                default:
                    cell.SetCellValue(value?.ToString());
                    break;
            }

            if (cellStyle != null)
                cell.CellStyle = cellStyle;

            return cell;
        }

        /// <summary>
        /// Climbs from the leaf until it reaches a parent that is null or has a null Tag. That
        /// parent and everything above it are left out of the path.
        /// </summary>
        private static string GetPathDescription(TreeNodeAdv leafNode)
        {
            var pathParts = new List<string>();

            TreeNodeAdv currentNode = leafNode;

            // Поднимаемся вверх до тех пор, пока есть родители
            while (true)
            {
                var parent = currentNode.Parent;

                // Выходим, если нет родителя или у него нет данных
                if (parent == null || parent.Tag == null)
                    break;

                // Получаем имя узла
                var parentTag = parent.Tag;

                // Для PropertyNode используем свойство Name
                string name;
                // Any tag type with a public Name property is named through reflection. Otherwise
                // a Node tag gives its Text, and other tags give an empty string.
                var nameProperty = parentTag.GetType().GetProperty("Name");
                if (nameProperty != null)
                    name = nameProperty.GetValue(parentTag, null)?.ToString() ?? "";
                else
                    // Для обычного Node используем Text
                    name = (parentTag as Node)?.Text ?? "";

                pathParts.Add(name);
                currentNode = parent;
            }

            // Разворачиваем список и объединяем в путь
            pathParts.Reverse();

            // The parts are joined root first with " -> ", and while the running text is still
            // empty the next part replaces it. So Region, Fleet gives "Region -> Fleet", "", Fleet
            // gives "Fleet", and no ancestors give an empty string.
            var description = pathParts.Aggregate("", (total, next) => string.IsNullOrEmpty(total) ? next : $"{total} -> {next}");

            return description;
        }
    }
}
