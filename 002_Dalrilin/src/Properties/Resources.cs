/*
 * Exposes the program's embedded images and cursors as static members, each loading the manifest
 * resource named after its file. Bitmaps are built directly on the resource stream, while cursors
 * are read fully into byte arrays through Read. Both paths share Stream, which adds the resource
 * namespace prefix to the file name. The members are expression-bodied, so every access loads the
 * resource again and returns a new object that the caller owns.
 */
using System.Drawing;
using System.IO;

namespace Dalrilin.Properties
{
    /// <summary>
    /// The program's images and cursors: each member reads the embedded file of its name from the Resources folder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Cursors are handed out as complete byte copies. Read has already closed the resource
        /// stream, so callers can wrap the bytes in their own stream.
        /// </summary>
        internal static byte[] CursorCreatePolyline => Read("CursorCreatePolyline.cur");

        internal static byte[] CursorHSplit => Read("CursorHSplit.cur");

        internal static byte[] CursorInsertPoint => Read("CursorInsertPoint.cur");

        internal static byte[] CursorMovePoint => Read("CursorMovePoint.cur");

        internal static byte[] CursorMovePointDrag => Read("CursorMovePointDrag.cur");

        /// <summary>
        /// The bitmap keeps the stream it was built from and does not receive it through a using
        /// block. GDI+ may read image data from that stream later, so the stream must stay open for
        /// the bitmap's lifetime.
        /// </summary>
        internal static Bitmap _switch => new Bitmap(Stream("_switch.png"));

        /// <summary>
        /// Every property get decodes the PNG again. A caller that reads the same member twice gets
        /// two separate Bitmap objects, and each must be disposed on its own.
        /// </summary>
        internal static Bitmap addCircle => new Bitmap(Stream("addCircle.png"));

        internal static Bitmap addPolygon => new Bitmap(Stream("addPolygon.png"));

        internal static Bitmap addPolyline => new Bitmap(Stream("addPolyline.png"));

        internal static Bitmap add_row_16 => new Bitmap(Stream("add_row_16.png"));

        internal static Bitmap battery => new Bitmap(Stream("battery.png"));

        internal static Bitmap battery_caution => new Bitmap(Stream("battery_caution.png"));

        internal static Bitmap circle => new Bitmap(Stream("circle.png"));

        internal static Bitmap dashboard => new Bitmap(Stream("dashboard.png"));

        internal static Bitmap delete_row_16 => new Bitmap(Stream("delete_row_16.png"));

        internal static Bitmap driver => new Bitmap(Stream("driver.png"));

        internal static Bitmap driver_add => new Bitmap(Stream("driver_add.png"));

        internal static Bitmap engineRun => new Bitmap(Stream("engineRun.png"));

        internal static Bitmap engineStop => new Bitmap(Stream("engineStop.png"));

        internal static Bitmap export_16 => new Bitmap(Stream("export_16.png"));

        internal static Bitmap export_excel => new Bitmap(Stream("export_excel.png"));

        internal static Bitmap filter_delete => new Bitmap(Stream("filter_delete.png"));

        internal static Bitmap first_record => new Bitmap(Stream("first_record.png"));

        internal static Bitmap folder => new Bitmap(Stream("folder.png"));

        internal static Bitmap follow => new Bitmap(Stream("follow.png"));

        internal static Bitmap fuel_card_groups => new Bitmap(Stream("fuel_card_groups.png"));

        internal static Bitmap fuel_card_groups_add => new Bitmap(Stream("fuel_card_groups_add.png"));

        internal static Bitmap fuel_policy => new Bitmap(Stream("fuel_policy.png"));

        internal static Bitmap fuel_policy_add => new Bitmap(Stream("fuel_policy_add.png"));

        internal static Bitmap gear => new Bitmap(Stream("gear.png"));

        internal static Bitmap graph1_16x16 => new Bitmap(Stream("graph1_16x16.png"));

        internal static Bitmap group_add_16x16 => new Bitmap(Stream("group_add_16x16.png"));

        internal static Bitmap headphone_microphone => new Bitmap(Stream("headphone_microphone.png"));

        internal static Bitmap home => new Bitmap(Stream("home.png"));

        internal static Bitmap identification_document => new Bitmap(Stream("identification_document.png"));

        internal static Bitmap identification_document_add => new Bitmap(Stream("identification_document_add.png"));

        internal static Bitmap import_16 => new Bitmap(Stream("import_16.png"));

        internal static Bitmap information16x16 => new Bitmap(Stream("information16x16.png"));

        internal static Bitmap last_record => new Bitmap(Stream("last_record.png"));

        internal static Bitmap layer => new Bitmap(Stream("layer.png"));

        internal static Bitmap layer_export => new Bitmap(Stream("layer_export.png"));

        internal static Bitmap layer_import => new Bitmap(Stream("layer_import.png"));

        internal static Bitmap layers => new Bitmap(Stream("layers.png"));

        internal static Bitmap lightning_minus => new Bitmap(Stream("lightning_minus.png"));

        internal static Bitmap lightning_plus => new Bitmap(Stream("lightning_plus.png"));

        internal static Bitmap lock_16 => new Bitmap(Stream("lock_16.png"));

        internal static Bitmap lorry => new Bitmap(Stream("lorry.png"));

        internal static Bitmap lorry_add => new Bitmap(Stream("lorry_add.png"));

        internal static Bitmap mActionMeasure => new Bitmap(Stream("mActionMeasure.png"));

        internal static Bitmap mActionMeasureArea => new Bitmap(Stream("mActionMeasureArea.png"));

        internal static Bitmap mActionPan => new Bitmap(Stream("mActionPan.png"));

        internal static Bitmap mail_disabled => new Bitmap(Stream("mail_disabled.png"));

        internal static Bitmap mail_red => new Bitmap(Stream("mail_red.png"));

        internal static Bitmap map => new Bitmap(Stream("map.png"));

        /// <summary>
        /// The map_ and tree_ images come in matching sets, with one file name per suffix. Each
        /// member name is spelled exactly as its file, because the name is the only link to the
        /// embedded resource.
        /// </summary>
        internal static Bitmap map_Inaccessible => new Bitmap(Stream("map_Inaccessible.png"));

        internal static Bitmap map_Moving => new Bitmap(Stream("map_Moving.png"));

        internal static Bitmap map_NotAvailableGPSData => new Bitmap(Stream("map_NotAvailableGPSData.png"));

        internal static Bitmap map_Parking => new Bitmap(Stream("map_Parking.png"));

        internal static Bitmap map_edit => new Bitmap(Stream("map_edit.png"));

        internal static Bitmap map_new => new Bitmap(Stream("map_new.png"));

        internal static Bitmap merge => new Bitmap(Stream("merge.png"));

        internal static Bitmap moveVertex => new Bitmap(Stream("moveVertex.png"));

        internal static Bitmap navigation_icon => new Bitmap(Stream("navigation_icon.png"));

        internal static Bitmap network_idle => new Bitmap(Stream("network_idle.png"));

        internal static Bitmap network_offline => new Bitmap(Stream("network_offline.png"));

        internal static Bitmap network_receive => new Bitmap(Stream("network_receive.png"));

        internal static Bitmap network_transmit => new Bitmap(Stream("network_transmit.png"));

        internal static Bitmap next_point => new Bitmap(Stream("next_point.png"));

        internal static Bitmap opened_folder => new Bitmap(Stream("opened_folder.png"));

        internal static Bitmap pause => new Bitmap(Stream("pause.png"));

        internal static Bitmap play => new Bitmap(Stream("play.png"));

        internal static Bitmap plug => new Bitmap(Stream("plug.png"));

        internal static Bitmap polygon => new Bitmap(Stream("polygon.png"));

        internal static Bitmap polyline => new Bitmap(Stream("polyline.png"));

        internal static Bitmap prev_point => new Bitmap(Stream("prev_point.png"));

        internal static Bitmap report1 => new Bitmap(Stream("report1.png"));

        internal static Bitmap routing_go_straight_right => new Bitmap(Stream("routing_go_straight_right.png"));

        internal static Bitmap satteliteFault => new Bitmap(Stream("satteliteFault.png"));

        internal static Bitmap satteliteGood => new Bitmap(Stream("satteliteGood.png"));

        internal static Bitmap settings => new Bitmap(Stream("settings.png"));

        internal static Bitmap shape => new Bitmap(Stream("shape.png"));

        internal static Bitmap synchronize16 => new Bitmap(Stream("synchronize16.png"));

        internal static Bitmap toggle => new Bitmap(Stream("toggle.png"));

        internal static Bitmap toggle_expand => new Bitmap(Stream("toggle_expand.png"));

        internal static Bitmap trailer => new Bitmap(Stream("trailer.png"));

        internal static Bitmap trailer_add => new Bitmap(Stream("trailer_add.png"));

        internal static Bitmap tree_Inaccessible => new Bitmap(Stream("tree_Inaccessible.png"));

        internal static Bitmap tree_Moving => new Bitmap(Stream("tree_Moving.png"));

        internal static Bitmap tree_NoData => new Bitmap(Stream("tree_NoData.png"));

        internal static Bitmap tree_NormalState => new Bitmap(Stream("tree_NormalState.png"));

        internal static Bitmap tree_NotAvailableGPSData => new Bitmap(Stream("tree_NotAvailableGPSData.png"));

        internal static Bitmap tree_Parking => new Bitmap(Stream("tree_Parking.png"));

        internal static Bitmap ui_check_box => new Bitmap(Stream("ui_check_box.png"));

        internal static Bitmap ui_check_box_mix => new Bitmap(Stream("ui_check_box_mix.png"));

        internal static Bitmap ui_check_box_uncheck => new Bitmap(Stream("ui_check_box_uncheck.png"));

        internal static Bitmap unlock_16 => new Bitmap(Stream("unlock_16.png"));

        internal static Bitmap unordered_list_16x16 => new Bitmap(Stream("unordered_list_16x16.png"));

        internal static Bitmap zoom_16x16 => new Bitmap(Stream("zoom_16x16.png"));

        internal static Bitmap zoom_in_16x16 => new Bitmap(Stream("zoom_in_16x16.png"));

        internal static Bitmap zoom_out_16x16 => new Bitmap(Stream("zoom_out_16x16.png"));

        /// <summary>
        /// For "play.png" this looks up "Dalrilin.Resources.play.png". GetManifestResourceStream
        /// returns null when no resource has that name, so a misspelled file name fails on first
        /// access, not at start-up.
        /// </summary>
        private static Stream Stream(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("Dalrilin.Resources." + name);
        }

        private static byte[] Read(string name)
        {
            // The using blocks dispose the resource stream and the buffer once the bytes are
            // copied out. Unlike the bitmaps, nothing keeps the stream afterwards.
            using (var stream = Stream(name))
            using (var memory = new MemoryStream())
            {
                // A freshly opened manifest stream starts at position 0, so CopyTo takes the whole
                // file.
                stream.CopyTo(memory);
                // ToArray returns a new array sized to the copied length.
                return memory.ToArray();
            }
        }
    }
}
