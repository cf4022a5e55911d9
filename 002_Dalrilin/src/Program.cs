/*
 * Starts the Windows Forms application. It hooks logging of unhandled exceptions, optionally
 * parses command-line options, and picks the first form before running the message loop on the
 * shared context. Without arguments the authentication form is shown. With valid options, the
 * host, port, login and password come from the command line and the load form is shown instead.
 * Settings are saved and logs flushed after the loop returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommandLine;
using NLog;
using Dalrilin.Options;
using Dalrilin.UI.Load;

namespace Dalrilin
{
    /// <summary>
    /// Starting class.
    /// </summary>
    static class Program
    {
        private static readonly Logger Log = LogManager.GetLogger("DALRILIN");

        /// <summary>
        /// Entry point of the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CommandLineOptions options = null;
          
            var args = Environment.GetCommandLineArgs();
            // Element 0 is the executable path, so only the remaining arguments are parsed. Any
            // parse error ends the process with exit code -2 after the parser writes its output to
            // the console.
            if (args.Length > 1)
            {
                using (var parser = new Parser(config => config.HelpWriter = Console.Out))
                {
                    parser.ParseArguments<CommandLineOptions>(args.Skip(1))
                        .WithParsed(opts => options = opts)
                        .WithNotParsed(errs =>
                        {
                            Environment.Exit(-2);
                        });
                }
            }

            // Creating the context here loads the settings and may show the load-failure message
            // box before any form appears.
            var appContext = DalrilinApplicationContext.Instance;
            if (options == null)
            {
                appContext.MainForm = new FormAuth(appContext);
            }
            else
            {
                appContext.MainForm = new FormLoad(appContext);
                appContext.ServerHost = options.HostName.Trim();
                // A port of 0 means none was given, so the port from the settings file is kept.
                if (options.Port != 0)
                {
                    appContext.ServerPort = options.Port;
                }

                appContext.Login    = options.UserName.Trim();
                appContext.Password = options.Password.Trim();
            }

            Application.Run(appContext);
            // Command-line host and login were assigned directly to the properties, so saving here
            // does not write them into the settings file.
            appContext.SaveSettings();

            LogManager.Flush();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Flushes immediately because the process may terminate once this handler returns.
            Log.Fatal("Не обработанное исключение: {0}", e.ExceptionObject);
            LogManager.Flush();
        }
    }
}
