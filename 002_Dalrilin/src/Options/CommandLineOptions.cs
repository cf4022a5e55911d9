/*
 * Command-line options read through the CommandLine library: host, user name and password must be
 * given, while the port may be left out.
 */
using CommandLine;

namespace Dalrilin.Options
{
    public class CommandLineOptions
    {
        [Option('h', "host", Required = true, HelpText = "connect to specified host")]
        public string HostName { get; set; }

        /// <summary>
        /// The port is not required, so this stays 0 when the switch is omitted.
        /// </summary>
        [Option('p', "port", HelpText = "connect to specified port")]
        public int Port { get; set; }

        [Option('U', "username", Required = true, HelpText = "connect with specified username")]
        public string UserName { get; set; }

        [Option('W', "password", Required = true, HelpText = "login with specified password")]
        public string Password { get; set; }
    }
}
