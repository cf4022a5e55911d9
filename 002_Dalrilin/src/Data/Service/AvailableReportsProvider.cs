/*
 * Finds the report classes in the assembly defining ReportInfo and returns an instance of each one
 * whose Guid the current session's ACL lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalrilin.Data.Network;
using Dalrilin.Domain.Repository;
using Dalrilin.Reports;

namespace Dalrilin.Data.Service
{
    public class AvailableReportsProvider : IReportsRepository
    {
        private readonly Connection _connection;

        public AvailableReportsProvider(Connection connection)
        {
            _connection = connection;
        }

        public List<ReportInfo> GetReports()
        {
            var reports = new List<ReportInfo>();

            foreach (var type in Assembly.GetAssembly(typeof(ReportInfo)).GetTypes().Where(t => !t.IsAbstract))
            {
                // Only concrete types exactly two levels below ReportInfo qualify.
                if (type.BaseType?.BaseType == null || type.BaseType.BaseType != typeof(ReportInfo))
                {
                    continue;
                }

                // Requires a public parameterless constructor; the instance is created before the
                // check because the Guid is read from it.
                var info = (ReportInfo)Activator.CreateInstance(type);
                var acl = _connection.Session;

                // A missing session, ACL or report list excludes the report.
                if ((acl?.ACL?.Reports?.Contains(info.Guid)) == true)
                {
                    reports.Add(info);
                }
            }

            return reports;
        }
    }
}
