/*
 * Equipment id and integer time for event data, plus response status codes numbered like HTTP
 * statuses.
 */
namespace Dalrilin.Data.Network.DTO
{
    public interface IEventDataProto
    {
        long EquipmentId { get; set; }

        int Time { get; set; }
    }

    public enum StatusCode
    {
        Unknown = 0,

        Unauthorized = 401,

        UpgradeRequired = 426,

        BandwidthLimitExceeded = 509
    }
}
