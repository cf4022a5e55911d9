using System;
using System.Diagnostics;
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
            AccountId = int.Parse(TestDatabase.Admin($"SELECT create_account('{Login}')"));
            TestDatabase.Admin($"SELECT create_user({AccountId}, '{Login}', '{Password}')");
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
        /// <summary>Runs SQL as the database owner and returns what psql prints (unaligned, tuples only).</summary>
        public static string Admin(string sql)
        {
            var psi = new ProcessStartInfo("su", "postgres -c \"psql -d dalrilin -qAt -v ON_ERROR_STOP=1\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = "/tmp"
            };
            using (var process = Process.Start(psi))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException(error);
                return output.Trim();
            }
        }
    }
}
