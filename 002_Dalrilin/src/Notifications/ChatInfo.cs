/*
 * Identifies a Telegram chat by id and title. Only those two keys are read from and written to
 * JSON, and two chats are equal when both values match.
 */
using System;
using Newtonsoft.Json;

namespace Dalrilin.Notifications
{
    /// <summary>
    /// Чат Telegram, в который отправляются сообщения; равенство по значению.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ChatInfo : IEquatable<ChatInfo>
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        public bool Equals(ChatInfo other)
        {
            if (other == null)
                return false;

            return Id == other.Id && Title == other.Title;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ChatInfo);
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares; a null Title adds 0.
            return Id.GetHashCode() ^ (Title?.GetHashCode() ?? 0);
        }
    }
}
