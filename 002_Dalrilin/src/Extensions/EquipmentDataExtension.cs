using System;
using Dalrilin.Domain.Model;

namespace Dalrilin.Extensions
{
    /// <summary>
    /// Status checks for equipment by comparing its stored timestamps with the local clock.
    /// </summary>
    public static class EquipmentDataExtension
    {
        public static bool IsOffline(this EquipmentData equipmentData)
        {
            // Both sides use local time from DateTime.Now; a null AccessTime makes the comparison
            // false, so such a unit is not offline.
            var ignitionOff = DateTime.Now - equipmentData.AccessTime;
            var ignitionOffTimeout = TimeSpan.FromMinutes(5);

            return ignitionOff > ignitionOffTimeout;
        }

        /// <summary>
        /// True when the record time is later than the last position time; if either is null the
        /// lifted comparison is false.
        /// </summary>
        public static bool IsSignalLost(this EquipmentData equipmentData)
        {
            // Является ли время данных позиционирования отстающим от времени получения данных?
            // Это означает, что устройство постоянно получает данные с устройства, возможно с батарейки, когда не было основного питания
            // Или это означает проблему с датчиком позиционирования ГЛОНАСС\ГПС
            return  equipmentData.RecordTime > equipmentData.LastPositionTime;

        }

        public static bool IsInactive(this EquipmentData equipmentData)
        {
            return IsOffline(equipmentData) || IsSignalLost(equipmentData);
        }

        public static bool IsStationary(this EquipmentData equipmentData)
        {
            // Speed below 1.8 counts as stopped; a null Speed or null times make that part false.
            return equipmentData.LastPositionTime > equipmentData.PositionTime || equipmentData.Speed < 1.8;
        }

        /// <summary>
        /// Вычисляет длительность офлайн-состояния
        /// </summary>
        public static TimeSpan? GetOfflineDuration(this EquipmentData equipmentData)
        {
            var now = DateTime.Now;

            if (!equipmentData.AccessTime.HasValue)
                return null;

            return now - equipmentData.AccessTime.Value;
        }

        /// <summary>
        /// Вычисляет длительность потери сигнала
        /// </summary>
        public static TimeSpan? GetSignalLostDuration(this EquipmentData equipmentData)
        {
            var now = DateTime.Now;

            if (!equipmentData.LastPositionTime.HasValue)
                return null;

            return now - equipmentData.LastPositionTime.Value;
        }

        /// <summary>
        /// Вычисляет длительность остановки
        /// </summary>
        public static TimeSpan? GetStopDuration(this EquipmentData equipmentData)
        {
            var now = DateTime.Now;

            if (!equipmentData.PositionTime.HasValue)
                return null;

            return now - equipmentData.PositionTime.Value;
        }
    }
}
