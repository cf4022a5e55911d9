using Dalrilin.Notifications.Parameters;

namespace Dalrilin.Notifications
{
    /// <summary>
    /// Location of the notification storage file.
    /// </summary>
    public interface INotificationSettings
    {
        string FolderName { get; }
        string FileName { get; }
    }

    /// <summary>
    /// Notification list; changes stay in memory until Save is called.
    /// </summary>
    public interface INotificationService
    {
        Notification[] GetNotifications();
        MessageParameterBase[] GetMessageParameters();

        void AddNotification(Notification notification);
        void DelNotification(Notification notification);

        void Save();
    }
}
