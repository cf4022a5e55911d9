namespace Dalrilin.Sensors
{
    public interface IAnalogSensor
    {
        int? Address { get; set; }
        string Metrics { get; set; }
        int Precision { get; set; }
        Calibration Calibration { get; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        /// <summary>
        /// Digital sensor this analog value depends on; PassAfterSwitchingOn and SkipToSwitchOff
        /// are counted from its switching.
        /// </summary>
        IDigitalSensor DependsOf { get; set; }

        /// <summary>
        ///     Число секунд, которое требуется пропустить с момента
        ///     включения ДЗ.
        ///     Пока можно трактовать так, что это время прогрева датчика.
        /// </summary>
        int? PassAfterSwitchingOn { get; set; }

        /// <summary>
        ///     Число секунд, требуемых для пропуска от отключения ДЗ.
        /// </summary>
        int? SkipToSwitchOff { get; set; }

        /// <summary>
        ///     Минимальный интервал интерполяции
        /// </summary>
        int? SamplingInterval { get; set; }
    }
}
