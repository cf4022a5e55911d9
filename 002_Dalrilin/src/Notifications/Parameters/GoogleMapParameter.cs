/*
 * Removes the [G_MAP] token from the message text. When the token is present and the notification
 * has a chat, it also sends a static Google Maps image of the unit's position to that chat as a
 * separate photo through a Telegram bot.
 */
using System;
using System.Net;

using NetTelebot;

namespace Dalrilin.Notifications.Parameters
{
    /// <summary>
    /// Обработчик параметра, который загружает картинку с сервиса Google Maps
    /// с местоположением объекта на момент исполнения уведомления
    /// </summary>
    public class GoogleMapParameter : MessageParameterBase
    {
        public override string Name => "[G_MAP]";
        public override string Description => "Изображение Google Maps с местоположением объекта на момент уведомления";

        public GoogleMapParameter(IMessageParameterAggregateService aggregateService) : base(aggregateService)
        {

        }

        public override string Process(Notification notification, Message message)
        {
            if (message.MessageText.Contains(Name) && notification.Chat != null)
            {
                // Download and send failures are swallowed, so the token is still removed and the
                // text still returned.
                try
                {
                    var client = new TelegramBotClient { Token = AggregateService.TelegramTokenProvider.TelegramToken };

                    // Latitude comes from Position.Y and longitude from Position.X, each written
                    // with five decimals and a '.' separator.
                    var url = string.Format(_numberFormatInfo, "https://maps.googleapis.com/maps/api/staticmap?center=&zoom=15&scale=1&size=400x300&maptype=roadmap&format=png&visual_refresh=true&markers=size:mid%7Ccolor:0xff0000%7Clabel:%7C{0:F5},{1:F5}",
                        message.Position.Y,
                        message.Position.X);

                    using (var wc = new WebClient())
                    {
                        var picture = wc.DownloadData(url);

                        client.SendPhoto(notification.Chat.Id, new NewFile { FileContent = picture, FileName = "map" });
                    }
                }
                catch (Exception)
                {

                }
            }

            // Returns the new text without writing it back to message.MessageText.
            return message.MessageText.Replace(Name, "");
        }
    }
}
