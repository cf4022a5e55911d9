using System;
using Dalrilin.Domain.Model;
using Dalrilin.Sensors;
using IPoint = NetTopologySuite.Geometries.Point;

namespace Dalrilin.Notifications
{
    /// <summary>
    /// Сообщение, сформированное уведомлением
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Наименование уведомления
        /// </summary>
        public string Notification { get; set; }
        public DateTime EventTime { get; set; }
        public Equipment Equipment { get; set; }
        public IPoint Position { get; set; }
        public float? Speed { get; set; }
        public DigitalSensor Sensor { get; set; }
        public Geofence Geofence { get; set; }
        /// <summary>
        /// Текст сообщения с подставленными параметрами
        /// </summary>
        public string MessageText { get; set; }
    }
}
