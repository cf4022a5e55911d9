namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Numeric values are persisted; Unknown must stay 0 and Anomalous must stay 2, so never insert
    /// or reorder members.
    /// </summary>
    public enum FuelTransactionStatus
    {
        /// <summary>
        /// Не известно
        /// </summary>
        Unknown, //do not change

        /// <summary>
        /// Завершена
        /// </summary>
        Completed,

        /// <summary>
        /// Аномалия
        /// </summary>
        Anomalous, //do not change

    }

}
