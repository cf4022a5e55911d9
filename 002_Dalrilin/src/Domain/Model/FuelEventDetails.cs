/*
 * Event details read from JSON, where provider and status arrive as raw text and are mapped to
 * enums on demand. Unlike FuelCardSnapshot.Create, an unknown provider here gives null instead of
 * an exception.
 */
using Newtonsoft.Json;
using System;

namespace Dalrilin.Domain.Model
{
    public sealed class FuelEventDetails
    {
        public string UID { get; set; }

        [JsonProperty("provider")]
        public string ProviderRaw { get; set; }

        /// <summary>
        /// Ignored by JSON; blank or unrecognised text, matched without regard to case, yields
        /// null.
        /// </summary>
        [JsonIgnore]
        public Model.FuelProvider? Provider {
            get {
                if (String.IsNullOrWhiteSpace(ProviderRaw)) return null;
                if (!Enum.TryParse(ProviderRaw, true, out Model.FuelProvider value)) return null;
                return value;
            }
        }

        public string TransactionId { get; set; }
        public double? Price { get; set; }
        public double? Amount { get; set; }
        public string PosId { get; set; }
        public string PosName { get; set; }
        public string PosBrand { get; set; }
        public string Address { get; set; }
        public short? NozzleNumber { get; set; }
        public short? ProductId { get; set; }
        public double? Totalizer { get; set; }
        public short? StopReason { get; set; }

        [JsonProperty("status")]
        public string StatusRaw { get; set; }

        /// <summary>
        /// Follows the same rule as Provider, applied to StatusRaw.
        /// </summary>
        [JsonIgnore]
        public Model.FuelTransactionStatus? Status {
            get {
                if (String.IsNullOrWhiteSpace(StatusRaw)) return null;
                if (!Enum.TryParse(StatusRaw, true, out Model.FuelTransactionStatus value)) return null;
                return value;
            }
        }

        public string Product { get; set; }
        public string CardNumber { get; set; }
        public double Volume { get; set; }
        public string IdentCard { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Minutes subtracted from and added to FuelEvent.Time to form FuelEvent.Range; 120 stays
        /// when JSON omits the field.
        /// </summary>
        public int TimeTolerance { get; set; } = 120;
    }
}
