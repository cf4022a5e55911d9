/*
 * Equipment record with identity, vehicle details, a free-form JSON property bag and an attached
 * EquipmentData. PropertiesText exposes the bag as compact JSON text for reading and writing. Two
 * computed strings yield fixed marker words when the unit is locked or has no UID, and stay empty
 * otherwise.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dalrilin.Extensions;
using System;

namespace Dalrilin.Domain.Model
{
    public class Equipment : Entity
    {
        /// <summary>
        /// Gives the marker only when Locked holds a time; a null UID or an empty one both trigger
        /// the second marker.
        /// </summary>
        public string LockedSearchString => Locked.HasValue ? "заблокирован" : "";
        public string NotInstalledSearchString => string.IsNullOrEmpty(UID) ? "демонтирован" : "";
        public long Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string UID { get; set; }
        public string Phone { get; set; }
        public string Description { get; set; }
        public string VIN { get; set; }
        public string Registration { get; set; }
        public string Brand { get; set; }
        public string Model { get; set; }
        public DateTime? ManufactureYear { get; set; }
        public string Color { get; set; }
        public decimal FuelEconomy { get; set; }
        public long? DriverId { get; set; }
        public DateTime? Locked { get; set; }
        [Browsable(false)]
        public Dictionary<string, JToken> Properties { get; set; } = new Dictionary<string, JToken>();
        public string PropertiesText
        {
            get
            {
                var data = (string) null;
                // If Properties is null the getter returns null; otherwise it returns one-line
                // JSON with null values left out, so an empty bag gives "{}".
                if (Properties != null) data = JsonConvert.SerializeObject(Properties, new JsonSerializerSettings() {ContractResolver = CamelCaseContractResolver, Formatting = Formatting.None, NullValueHandling = NullValueHandling.Ignore});
                return data;
            }
            set {
                // A null value leaves Properties as is, and malformed JSON is swallowed with the
                // same result, but the JSON text null sets Properties to null.
                try {
                    if (value != null)
                        Properties = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(value);
                }
                catch { }
            }
        }
        public EquipmentData Data { get; set; }

        public override string ToString()
        {
            return (Name + " " + Label).Clean();
        }
    }
}
