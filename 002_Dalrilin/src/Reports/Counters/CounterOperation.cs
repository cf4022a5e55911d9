
/*
 * A sensor operation that also holds the amount a counter accumulated between its activation and
 * deactivation.
 */
namespace Dalrilin.Reports.Counters
{
    public class CounterOperation : SensorOperation
    {
        public double Counter { get; set; }

        public override string ToString()
        {
            return $"{Activated} - {Deactivated}; {Counter}";
        }
    }
}
