/*
 * Picks particular fuel sensors out of a sensor list, using each sensor's type and whether its
 * lower-cased Name contains a specific marker word. It also maps an Equipment's current data to
 * one of five shared status icons. Each lookup returns the first match in list order, or null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Dalrilin.Domain.Model;
using Dalrilin.Sensors;
using Dalrilin.Properties;

namespace Dalrilin.Extensions
{
    public static class EquipmentExtension
    {
        /// <summary>
        /// Order of preference: first, a TotalVolumeOfFuelSensor whose name lacks "цистерна". Next,
        /// if a total sensor with that word exists, any IFuelVolumeSensor that neither carries the
        /// word nor appears in that sensor's Items. Otherwise, any IFuelVolumeSensor without the
        /// word.
        /// </summary>
        public static IFuelVolumeSensor GetFuelVolumeSensor(this List<SensorBase> sensors)
        {
            IFuelVolumeSensor fuelVolumeSensor =
                sensors.OfType<TotalVolumeOfFuelSensor>().FirstOrDefault(s => !s.Name.ToLower().Contains("цистерна"));

            if (fuelVolumeSensor == null)
            {
                var tankSensor = sensors.OfType<TotalVolumeOfFuelSensor>().FirstOrDefault(s => s.Name.ToLower().Contains("цистерна"));
                if (tankSensor != null)
                {
                    fuelVolumeSensor = sensors.OfType<IFuelVolumeSensor>().FirstOrDefault(s => !tankSensor.Items.Contains(s) && !s.Name.ToLower().Contains("цистерна"));
                }
                else
                {
                    fuelVolumeSensor = sensors.OfType<IFuelVolumeSensor>().FirstOrDefault(s => !s.Name.ToLower().Contains("цистерна"));

                }
            }

            return fuelVolumeSensor;
        }

        public static IFuelVolumeSensor GetTankSensor(this List<SensorBase> sensors)
        {
            // A TotalVolumeOfFuelSensor named with "цистерна" wins over any other
            // IFuelVolumeSensor with the same word.
            var tankSensor = sensors.OfType<TotalVolumeOfFuelSensor>().FirstOrDefault(s => s.Name.ToLower().Contains("цистерна"))
                    ?? (IFuelVolumeSensor)sensors.OfType<IFuelVolumeSensor>().FirstOrDefault(s => s.Name.ToLower().Contains("цистерна"));

            return tankSensor;
        }

        public static FuelConsumptionSensor GetMeFlowMeter(this List<SensorBase> sensors)
        {
            // Returns the first consumption sensor whose name lacks "топливораздача", or null if
            // there is none.
            var meFlowMeter = sensors.OfType<FuelConsumptionSensor>().FirstOrDefault(s => !s.Name.ToLower().Contains("топливораздача"));

            return meFlowMeter;
        }

        /// <summary>
        /// The icons are read from resources once, when the class is initialized, and every call
        /// shares the same Image instances.
        /// </summary>
        private static readonly Image IconNoData = Resources.tree_NoData;
        private static readonly Image IconOffline = Resources.tree_Inaccessible;
        private static readonly Image IconSignalLost = Resources.tree_NotAvailableGPSData;
        private static readonly Image IconStationary = Resources.tree_Parking;
        private static readonly Image IconMoving = Resources.tree_Moving;

        /// <summary>
        /// The checks run in a fixed order and the first match wins. Missing data or position means
        /// no data; then come offline, signal lost and stationary. Anything that passes all of them
        /// counts as moving.
        /// </summary>
        public static Image GetStateIcon(this Equipment equipment)
        {
            var data = equipment.Data;

            if (data?.Position == null)
            {
                return IconNoData;
            }

            if (data.IsOffline())
            {
                return IconOffline;
            }

            if (data.IsSignalLost())
            {
                return IconSignalLost;
            }

            if (data.IsStationary())
            {
                return IconStationary;
            }

            return IconMoving;
        }
    }
}
