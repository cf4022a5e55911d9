/*
 * Places the notification file in the user's local application data folder, under subfolders named
 * for the application's company and product; the file name is fixed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Dalrilin.Notifications
{
    /// <summary>
    /// Уведомления хранятся рядом с файлом настроек программы.
    /// </summary>
    public class NotificationSettings : INotificationSettings
    {
        public string FolderName => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Application.CompanyName, Application.ProductName);

        public string FileName => "notifications.json";
    }
}
