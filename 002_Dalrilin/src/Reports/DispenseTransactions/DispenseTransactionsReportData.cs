/*
 * Holds the result of a dispense-transactions report: the period, the flat transaction list and
 * the same data grouped by dispenser. A dispenser's Quantity is summed again from its own
 * transactions on every read, so it is never stored and cannot go stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrilin.Reports.DispenseTransactions
{
    public class Dispenser
    {
        public long? DispenserId { get; set; }
        public string Name { get; set; }
        public List<Transaction> Transactions { get; } = new List<Transaction>();

        public decimal Quantity => Transactions.Sum(t => t.Quantity);
    }

    public class DispenseTransactionsReportData : IReportData
    {
        public string FileName { get; }
        public DateTime From { get; set; }
        public DateTime Till { get; set; }

        public List<Dispenser> Dispensers { get; set; }
        public List<Transaction> Transactions { get; set; }

        public DispenseTransactionsReportData(string fileName)
        {
            FileName = fileName;
        }
    }
}
