/*
 * Geofence entry or exit notification target with ZoneTargetOptions. Its message template switches
 * wording on InsideZones, and the wizard page round-trips the zone ids and the inside flag. It
 * also keeps in memory a list of arrivals, where each arrival is identified by unit and geofence
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using Dalrilin.Domain.Model;
using Dalrilin.Notifications.Options;
using Dalrilin.Reports;
using Dalrilin.UI.Controls;

namespace Dalrilin.Notifications.Targets
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ZoneTarget : Target<ZoneTargetOptions>
    {
        public override string Name
        {
            get
            {
                return "Геозона";
            }
        }
        public override string MessageTemplate
        {
            get
            {
                // The first phrase is used when InsideZones is true and the second otherwise;
                // [UNIT] and [ZONE] are filled later by the parameter handlers.
                return $"[UNIT] {(Options.InsideZones ? "вошел в" : "вышел из")} [ZONE]";
            }
        }

        /// <summary>
        /// Runtime state only: it carries no JsonProperty, so it is not saved with the options.
        /// </summary>
        internal List<Arrival> UnitsInZones { get; set; } = new List<Arrival>();

        public override WizardPageControlBase GetOptionsPageControl(IWizardPageAggregateService aggregateService)
        {
            // At least one geofence must be chosen on this page, unlike the speed target, which
            // may have none.
            var optionsPage = new WizardPageGeofences(aggregateService)
            {
                AllowEmptyList = false,
                RelationsEnable = true,
                InsideGeofence = Options.InsideZones
            };

            if (Options.ZoneIds != null && Options.ZoneIds.Any())
            {
                Options.ZoneIds.ToList().ForEach(id => optionsPage.GeofenceIDs.Add(id));
            }

            return optionsPage;
        }

        public override void SetOptions(WizardPageControlBase pageControl)
        {
            var optionsPage = pageControl as WizardPageGeofences;
            if (optionsPage == null)
            {
                throw new InvalidOperationException();
            }

            // Replaces the stored ids with the page's list and takes the inside flag from the page
            // as well.
            Options.ZoneIds = optionsPage.GeofenceIDs.ToArray();
            Options.InsideZones = optionsPage.InsideGeofence;
        }

        #region NestedTypes
        /// <summary>
        /// Arrival identity ignores Time, so List.Contains or Remove finds an arrival for the same
        /// unit and geofence whenever it was recorded; Geofence must be set on both sides.
        /// </summary>
        internal class Arrival : IEquatable<Arrival>
        {
            public long EquipmentId { get; set; }
            public Geofence Geofence { get; set; }
            public DateTime Time { get; set; }

            public bool Equals(Arrival other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                // Return true if the fields match:
                return EquipmentId == other.EquipmentId && Geofence.Id == other.Geofence.Id;
            }

            public override int GetHashCode()
            {
                // For small ids the hash is the XOR of the two, for example equipment 5 and zone 3
                // give 5 ^ 3 = 6.
                return EquipmentId.GetHashCode() ^ Geofence.Id.GetHashCode();
            }
        }
        #endregion NestedTypes
    }
}
