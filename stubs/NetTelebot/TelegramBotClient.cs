// Stand-in for NetTelebot (not served by any registry): instead of calling Telegram, each send is appended to a log file (no network).
using System;
using System.IO;
using System.Text;

namespace NetTelebot
{
    /// <summary>A file to send (here only its name and size are logged).</summary>
    public class NewFile
    {
        public byte[] FileContent { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>Appends "time, chat id, what" lines to the file named by DALRILIN_TELEGRAM_LOG (default: telegram.log in the temp folder).</summary>
    public class TelegramBotClient
    {
        private static readonly object Sync = new object();

        public string Token { get; set; }

        public static string LogPath =>
            Environment.GetEnvironmentVariable("DALRILIN_TELEGRAM_LOG") is string path && path.Trim().Length > 0
                ? path
                : Path.Combine(Path.GetTempPath(), "telegram.log");

        public void SendMessage(object chatId, string text) => Log(chatId, "message", text);

        public void SendPhoto(object chatId, NewFile photo) =>
            Log(chatId, "photo", $"{photo?.FileName} ({photo?.FileContent?.Length ?? 0} bytes)");

        private static void Log(object chatId, string kind, string what)
        {
            lock (Sync)
                File.AppendAllText(LogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\t{chatId}\t{kind}\t{what}{Environment.NewLine}", Encoding.UTF8);
        }
    }
}
