/*
 * Supplies the Telegram token as a read-only string.
 */
namespace Dalrilin.Domain.Service
{
    public interface ITelegramTokenProvider
    {
        string TelegramToken { get; }
    }
}
