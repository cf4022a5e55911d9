/*
 * Builds the dispense transactions report. Execute resolves the requested interval to concrete
 * times, and GetDispensers loads the fuel events for that period, filters them and groups them
 * into one Dispenser per source. Execute then flattens every dispenser's rows into a single
 * Transactions list. The equipment and driver repositories are queried once per event to turn ids
 * into display names.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Dalrilin.Domain;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.UI;
using Dalrilin.UI.Controls;
using Dalrilin.UI.Formatters;
using Dalrilin.Reports.UI.Pages;

namespace Dalrilin.Reports.DispenseTransactions
{
    public class DispenseTransactionsReportHandler : GenericReportHandler<DispenseTransactionsReportParameters>
    {
        public DispenseTransactionsReportHandler(IReportHandlerAggregateService aggregateService) : base(aggregateService)
        {
            
        }

        protected override IReportData Execute(DispenseTransactionsReportParameters parameters)
        {
            try
            {
                var fromTime = parameters.Interval.GetFromTime();
                var tillTime = parameters.Interval.GetTillTime();

                var result = new DispenseTransactionsReportData("dispense_transactions")
                {
                    From = fromTime,
                    Till = tillTime,
                    Dispensers = GetDispensers(AggregateService, fromTime, tillTime, parameters.UnitIds, parameters.HideLeaks)
                };

                // Flattening after grouping keeps the rows ordered dispenser by dispenser, in the
                // order GetDispensers produced them.
                result.Transactions = result.Dispensers.SelectMany(d => d.Transactions).ToList();

                return result;
            }
            catch (Exception ex)
            {
                // The bare throw rethrows after logging, so callers still see the original
                // exception and its stack trace.
                Logger.Error(ex);
                throw;
            }
        }

        static List<Dispenser> GetDispensers(IReportHandlerAggregateService reportService, DateTime fromTime, DateTime tillTime, long[] dispenserIds, bool hideLeaks)
        {
            var orderRepository = reportService.FuelEventsRepository;
            var equipmentRepository = reportService.EquipmentRepository;
            var driverRepository = reportService.DriverRepository;

            var result = new List<Dispenser>();

            // Events with zero volume are dropped before any other filter runs.
            var transactions = orderRepository.GetByPeriod(fromTime, tillTime).Where(t => t.Details.Volume != 0).ToList();

            // A null id list means no dispenser filter. When a list is given, events with no
            // DispenserId are excluded as well.
            if (dispenserIds != null)
            {
                transactions = transactions.Where(fuelEvent => fuelEvent.DispenserId != null && dispenserIds.Contains((int)fuelEvent.DispenserId)).ToList();
            }

            if (hideLeaks)
            {
                transactions = transactions.Where(fuelEvent => fuelEvent.Details.Status != FuelTransactionStatus.Anomalous).ToList();
            }

            // Events without a DispenserId fall back to the POS brand and then to the provider's
            // display text, so unassigned events from the same brand or provider share one group.
            foreach (var transactionGroup in transactions.GroupBy(t => t.DispenserId?.ToString() ?? t.Details.PosBrand ?? FuelProviderFormatter.ToDisplayText(t.Details.Provider)))
            {
                var dispenser=new Dispenser();

                foreach (var transaction in transactionGroup)
                {
                    // Every event in a group yields the same id, so overwriting the dispenser
                    // fields on each pass is harmless. For unassigned groups, the id is the
                    // negated hash of the fallback key.
                    var dispenserId = (int)(transaction.DispenserId ?? -(transaction.Details.PosBrand ?? FuelProviderFormatter.ToDisplayText(transaction.Details.Provider)).GetHashCode());
                    // The name prefers the equipment label for the dispenser id and otherwise
                    // falls back the same way as the grouping key.
                    var dispenserName = equipmentRepository.GetById(transaction.DispenserId)?.Label ??  transaction.Details.PosBrand ?? FuelProviderFormatter.ToDisplayText(transaction.Details.Provider);

                    dispenser.DispenserId = dispenserId;
                    dispenser.Name = dispenserName;

                    var rt = new Transaction
                    {
                        Time = transaction.Time,
                        DispenserId = dispenserId,
                        DispenserName = dispenserName,
                        FuelCardNumber = transaction.Details.CardNumber,
                        EquipmentId = transaction.EquipmentId,
                        Equipment = equipmentRepository.GetById(transaction.EquipmentId)?.ToString(),
                        RecipientId = transaction.DriverId,
                        Recipient =  driverRepository.GetById(transaction.DriverId)?.FullName,
                        Quantity =  (decimal)transaction.Details.Volume,
                        FuelType =  transaction.Details.Product,
                        Address = transaction.Details.Address
                    };

                    dispenser.Transactions.Add(rt);
                }
                
                result.Add(dispenser);
            }

            return result;
        }
    }
}
