using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Autofac;
using NLog;
using Dalrilin.Data.Network;
using Dalrilin.Data.Network.DTO;
using Dalrilin.Domain.Repository;
using Dalrilin.Exceptions;
using Dalrilin.UI.MainView;

namespace Dalrilin.UI.Load
{
    /// <summary>
    /// Signs in with the host, port, login and password the application context holds, and makes the main window the
    /// context's main form.
    /// </summary>
    internal static class SignIn
    {
        private static readonly Logger Log = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Returns null on success, else the text to show the user.
        /// </summary>
        public static string Connect(DalrilinApplicationContext context)
        {
            try
            {
                var address = Dns.GetHostAddresses(context.ServerHost).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                context.Container.Resolve<Connection>().Connect(new IPEndPoint(address, context.ServerPort), context.Login, context.Password);
                // The directories the main window's panels read are loaded once, after the session exists.
                context.Container.Resolve<IEquipmentUnitOfWork>().LoadEquipments();
                context.Container.Resolve<IDriverUnitOfWork>().LoadDrivers();
                context.Container.Resolve<ITrailerUnitOfWork>().LoadTrailers();
                context.Container.Resolve<IGeofenceUnitOfWork>().LoadZones();
                return null;
            }
            catch (ServerException ex)
            {
                Log.Warn(ex, "Сервер отказал в подключении: {0}", ex.Code);
                switch (ex.Code)
                {
                    case StatusCode.Unauthorized:
                        return "Неверное имя пользователя или пароль.";
                    case StatusCode.UpgradeRequired:
                        return "Версия программы устарела. Обновите программу.";
                    case StatusCode.BandwidthLimitExceeded:
                        return "Превышено допустимое число подключений.";
                    default:
                        return $"Сервер отказал в подключении (код {(int)ex.Code}).";
                }
            }
            catch (AuthenticationException ex)
            {
                Log.Warn(ex, "Ошибка аутентификации.");
                return ex.Message;
            }
            catch (DisconnectedException ex)
            {
                Log.Warn(ex, "Соединение с сервером разорвано.");
                return "Соединение с сервером разорвано.";
            }
            catch (Exception ex) when (ex is SocketException || ex is InvalidOperationException || ex is ArgumentException)
            {
                Log.Warn(ex, "Не удалось подключиться к серверу.");
                return $"Не удалось подключиться к серверу {context.ServerHost}:{context.ServerPort}.";
            }
        }

        /// <summary>
        /// Shows the main window and closes the sign-in form without ending the application. Returns null on success,
        /// else the text to show the user.
        /// </summary>
        public static string OpenMainForm(DalrilinApplicationContext context, Form signInForm)
        {
            try
            {
                var mainForm = context.Container.Resolve<MainForm>();
                context.MainForm = mainForm;
                mainForm.Show();
                signInForm.Close();
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Не удалось открыть главное окно.");
                return $"Не удалось открыть главное окно: {ex.GetBaseException().Message}";
            }
        }
    }
}
