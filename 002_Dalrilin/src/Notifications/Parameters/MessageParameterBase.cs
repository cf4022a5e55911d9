/*
 * Base for placeholder handlers: each subclass names one token, and its Process returns the
 * message text with that token substituted.
 */
using System.Globalization;

namespace Dalrilin.Notifications.Parameters
{
    public abstract class MessageParameterBase
    {
        public abstract string Name { get; }
        public abstract string Description { get; }
        protected IMessageParameterAggregateService AggregateService { get; }

        /// <summary>
        /// A fixed '.' separator makes coordinates format the same under any culture, for example
        /// 55.75000 rather than 55,75000.
        /// </summary>
        protected NumberFormatInfo _numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };

        protected MessageParameterBase(IMessageParameterAggregateService aggregateService)
        {
            AggregateService = aggregateService;
        }

        public abstract string Process(Notification notification, Message message);
    }
}
