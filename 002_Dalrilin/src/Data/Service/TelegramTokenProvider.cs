/*
 * Supplies the Telegram bot token as a constant string.
 */
namespace Dalrilin.Data.Service
{
    public class TelegramTokenProvider : Domain.Service.ITelegramTokenProvider
    {
        public string TelegramToken => "<TELEGRAM_BOT_TOKEN>";
    }
}
