using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dalrilin.Tests
{
    /// <summary>
    /// The database stand-in (stubs/database, started by stubs/start.sh): each test makes its own account and user.
    /// </summary>
    public sealed class TestUser
    {
        private static int _counter;

        public TestUser()
        {
            Login = "t" + Process.GetCurrentProcess().Id + "_" + Interlocked.Increment(ref _counter) + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            AccountId = int.Parse(TestDatabase.Admin("SELECT create_account(:'p1')", Login));
            TestDatabase.Admin("SELECT create_user(:'p1', :'p2', :'p3')", AccountId, Login, Password);
        }

        public int AccountId { get; }

        public string Login { get; }

        public string Password => "secret";

        /// <summary>The connection string as the program writes it.</summary>
        public string ConnectionString =>
            $"Host=127.0.0.1;User={AccountId}_{Login};Password={Password};Connection Timeout=30;Database=dalrilin;Unicode=True;Pooling=true";
    }

    public static class TestDatabase
    {
        /// <summary>
        /// Runs SQL as the database owner and returns what psql prints (unaligned, tuples only). The values reach the SQL as the psql
        /// variables p1, p2, … (:'p1' a literal, :"p1" a name), read from the environment, never pasted into the text; a list goes as an array.
        /// </summary>
        public static string Admin(string sql, params object[] values)
        {
            var psi = new ProcessStartInfo("su", "postgres -c \"psql -d dalrilin -qAt -v ON_ERROR_STOP=1\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = "/tmp"
            };
            var script = new StringBuilder();
            for (var i = 0; i < values.Length; i++)
            {
                psi.EnvironmentVariables["DALRILIN_P" + (i + 1)] = Text(values[i]);
                script.AppendLine($"\\getenv p{i + 1} DALRILIN_P{i + 1}");
            }
            using (var process = Process.Start(psi))
            {
                process.StandardInput.Write(script.Append(sql).ToString());
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException(error);
                return output.Trim();
            }
        }

        private static string Text(object value)
        {
            switch (value)
            {
                case null: return "";
                case string text: return text;
                case DateTime time: return time.ToString("o");
                case DateTimeOffset time: return time.ToString("o");
                case IEnumerable list: return "{" + string.Join(",", list.Cast<object>().Select(v => "\"" + Text(v).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")) + "}";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
