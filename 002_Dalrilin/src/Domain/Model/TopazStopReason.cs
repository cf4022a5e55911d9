using System.ComponentModel;

namespace Dalrilin.Domain.Model
{
    /// <summary>
    /// Stop reason codes reported by the dispenser; the Description text is shown to the user.
    /// There is no code 10, so a received 10 matches no member.
    /// </summary>
    public enum TopazStopReason : short
    {
        /// <summary>
        /// Доза отпущена полностью
        /// </summary>
        [Description("Доза отпущена полностью")]
        DoseCompleted = 1,

        /// <summary>
        /// Сработал датчик положения крана раздаточного
        /// </summary>
        [Description("Сработал датчик положения крана раздаточного")]
        NozzleReturned = 2,

        /// <summary>
        /// Сработал параметр "Время работы насосного агрегата при работе на закрытый кран"
        /// </summary>
        [Description("Сработал параметр \"Время работы насосного агрегата при работе на закрытый кран\"")]
        PumpWorkTimeoutOnClosedNozzle = 3,

        /// <summary>
        /// Сработал параметр "Время работы колонки с производительностью ниже минимальной"
        /// </summary>
        [Description("Сработал параметр \"Время работы колонки с производительностью ниже минимальной\"")]
        LowFlowTimeout = 4,

        /// <summary>
        /// Команда от системы управления
        /// </summary>
        [Description("Команда от системы управления")]
        CommandFromControlSystem = 5,

        /// <summary>
        /// Команда с блока местного управления
        /// </summary>
        [Description("Команда с блока местного управления")]
        CommandFromLocalControlUnit = 6,

        /// <summary>
        /// Пропадание напряжения питания
        /// </summary>
        [Description("Пропадание напряжения питания")]
        PowerFailure = 7,

        /// <summary>
        /// Возникла ошибка (код ошибки отображён на табло)
        /// </summary>
        [Description("Возникла ошибка (код ошибки отображён на табло)")]
        DeviceError = 8,

        /// <summary>
        /// Сторона заблокирована по команде протокола PDE
        /// </summary>
        [Description("Сторона заблокирована по команде протокола PDE")]
        SideBlockedByProtocol = 9,

        /// <summary>
        /// Нет питания ДРТ
        /// </summary>
        [Description("Нет питания ДРТ")]
        NoDrtPower = 11,

        /// <summary>
        /// Резкий скачок плотности топлива
        /// </summary>
        [Description("Резкий скачок плотности топлива")]
        FuelDensitySpike = 12,

        /// <summary>
        /// Сработал параметр "Тайм-аут разрешения налива"
        /// </summary>
        [Description("Сработал параметр \"Тайм-аут разрешения налива\"")]
        AuthorizationTimeout = 13,

        /// <summary>
        /// Нет сигнала о включении насоса
        /// </summary>
        [Description("Нет сигнала о включении насоса")]
        NoPumpStartSignal = 14,

        /// <summary>
        /// УЗА
        /// </summary>
        [Description("УЗА")]
        Uza = 15,

        /// <summary>
        /// ДПН
        /// </summary>
        [Description("ДПН")]
        Dpn = 16,

        /// <summary>
        /// ДП
        /// </summary>
        [Description("ДП")]
        Dp = 17,

        /// <summary>
        /// Сигнал насоса
        /// </summary>
        [Description("Сигнал насоса")]
        PumpSignal = 18,

        /// <summary>
        /// ИДПН
        /// </summary>
        [Description("ИДПН")]
        Idpn = 19,

        /// <summary>
        /// Команда системы компенсации задержки
        /// </summary>
        [Description("Команда системы компенсации задержки")]
        DelayCompensationCommand = 20,

        /// <summary>
        /// Внутренний сброс устройства
        /// </summary>
        [Description("Внутренний сброс устройства")]
        InternalReset = 21,

        /// <summary>
        /// Перелив дозы
        /// </summary>
        [Description("Перелив дозы")]
        DoseOverflow = 22,

        /// <summary>
        /// Неверное состояние устройства
        /// </summary>
        [Description("Неверное состояние устройства")]
        InvalidDeviceState = 23,

        /// <summary>
        /// Сработал параметр "Тайм-аут потери связи"
        /// </summary>
        [Description("Сработал параметр \"Тайм-аут потери связи\"")]
        CommunicationTimeout = 24,

        /// <summary>
        /// Достигнуто значение максимальной дозы
        /// </summary>
        [Description("Достигнуто значение максимальной дозы")]
        MaxDoseReached = 25,

        /// <summary>
        /// Ошибка сателлитной или высокопроизводительной группы рукавов
        /// </summary>
        [Description("Ошибка сателлитной или высокопроизводительной группы рукавов")]
        SatelliteGroupError = 26,

        /// <summary>
        /// Причина не сообщается
        /// </summary>
        [Description("Причина не сообщается")]
        ReasonNotReported = 27,

        /// <summary>
        /// Сработал параметр "Тайм-аут ожидания снятия следующего крана сателлитной группы"
        /// </summary>
        [Description("Сработал параметр \"Тайм-аут ожидания снятия следующего крана сателлитной группы\"")]
        SatelliteNozzleWaitTimeout = 28,

        /// <summary>
        /// Сработал датчик положения крана раздаточного сателлита
        /// </summary>
        [Description("Сработал датчик положения крана раздаточного сателлита")]
        SatelliteNozzleReturned = 29,

        /// <summary>
        /// Сработал параметр "Давление завершения заправки"
        /// </summary>
        [Description("Сработал параметр \"Давление завершения заправки\"")]
        EndPressureReached = 30,

        /// <summary>
        /// Сработал запрещающий датчик №1
        /// </summary>
        [Description("Сработал запрещающий датчик №1")]
        BlockingSensor1 = 31,

        /// <summary>
        /// Сработал запрещающий датчик №2
        /// </summary>
        [Description("Сработал запрещающий датчик №2")]
        BlockingSensor2 = 32,

        /// <summary>
        /// Сработал запрещающий датчик №3
        /// </summary>
        [Description("Сработал запрещающий датчик №3")]
        BlockingSensor3 = 33,

        /// <summary>
        /// Сработал запрещающий датчик №4
        /// </summary>
        [Description("Сработал запрещающий датчик №4")]
        BlockingSensor4 = 34,

        /// <summary>
        /// Сработал запрещающий датчик №5
        /// </summary>
        [Description("Сработал запрещающий датчик №5")]
        BlockingSensor5 = 35,

        /// <summary>
        /// Сработал запрещающий датчик №6
        /// </summary>
        [Description("Сработал запрещающий датчик №6")]
        BlockingSensor6 = 36,

        /// <summary>
        /// Сработал запрещающий датчик №7
        /// </summary>
        [Description("Сработал запрещающий датчик №7")]
        BlockingSensor7 = 37,

        /// <summary>
        /// Сработал запрещающий датчик №8
        /// </summary>
        [Description("Сработал запрещающий датчик №8")]
        BlockingSensor8 = 38,

        /// <summary>
        /// Сработал запрещающий датчик №9
        /// </summary>
        [Description("Сработал запрещающий датчик №9")]
        BlockingSensor9 = 39,

        /// <summary>
        /// Сработал запрещающий датчик №10
        /// </summary>
        [Description("Сработал запрещающий датчик №10")]
        BlockingSensor10 = 40,

        /// <summary>
        /// Сработал запрещающий датчик №11
        /// </summary>
        [Description("Сработал запрещающий датчик №11")]
        BlockingSensor11 = 41,

        /// <summary>
        /// Сработал запрещающий датчик №12
        /// </summary>
        [Description("Сработал запрещающий датчик №12")]
        BlockingSensor12 = 42,

        /// <summary>
        /// Сработал запрещающий датчик №13
        /// </summary>
        [Description("Сработал запрещающий датчик №13")]
        BlockingSensor13 = 43,

        /// <summary>
        /// Сработал запрещающий датчик №14
        /// </summary>
        [Description("Сработал запрещающий датчик №14")]
        BlockingSensor14 = 44,

        /// <summary>
        /// Сработал запрещающий датчик №15
        /// </summary>
        [Description("Сработал запрещающий датчик №15")]
        BlockingSensor15 = 45,

        /// <summary>
        /// Сработал запрещающий датчик №16
        /// </summary>
        [Description("Сработал запрещающий датчик №16")]
        BlockingSensor16 = 46,

        /// <summary>
        /// Сработал запрещающий датчик №17
        /// </summary>
        [Description("Сработал запрещающий датчик №17")]
        BlockingSensor17 = 47,

        /// <summary>
        /// Сработал запрещающий датчик №18
        /// </summary>
        [Description("Сработал запрещающий датчик №18")]
        BlockingSensor18 = 48,

        /// <summary>
        /// Сработал запрещающий датчик №19
        /// </summary>
        [Description("Сработал запрещающий датчик №19")]
        BlockingSensor19 = 49,

        /// <summary>
        /// Сработал запрещающий датчик №20
        /// </summary>
        [Description("Сработал запрещающий датчик №20")]
        BlockingSensor20 = 50,

        /// <summary>
        /// Сработал параметр "Аварийное давление"
        /// </summary>
        [Description("Сработал параметр \"Аварийное давление\"")]
        EmergencyPressure = 51,

        /// <summary>
        /// Нажата кнопка "Сброс"
        /// </summary>
        [Description("Нажата кнопка \"Сброс\"")]
        ResetButtonPressed = 52,

        /// <summary>
        /// Команда открытия клапана сбросного
        /// </summary>
        [Description("Команда открытия клапана сбросного")]
        DumpValveOpened = 53,

        /// <summary>
        /// Сработал параметр "Алгоритм предсказания массы"
        /// </summary>
        [Description("Сработал параметр \"Алгоритм предсказания массы\"")]
        MassPredictionAlgorithm = 54,

        /// <summary>
        /// Потеря связи с радиометкой
        /// </summary>
        [Description("Потеря связи с радиометкой")]
        RfidConnectionLost = 55,

        /// <summary>
        /// Начат прием топлива
        /// </summary>
        [Description("Начат прием топлива")]
        FuelReceivingStarted = 56,

        /// <summary>
        /// Превышено число попыток задания дозы
        /// </summary>
        [Description("Превышено число попыток задания дозы")]
        DoseSetAttemptsExceeded = 57,

        /// <summary>
        /// Нет импульсов ДРТ на одном из каналов РВП
        /// </summary>
        [Description("Нет импульсов ДРТ на одном из каналов РВП")]
        NoDrtPulses = 58,

        /// <summary>
        /// Достигнуто ограничение при приеме топлива
        /// </summary>
        [Description("Достигнуто ограничение при приеме топлива")]
        ReceivingLimitReached = 59,

        /// <summary>
        /// Сработал таймаут заполнения (СПГ)
        /// </summary>
        [Description("Сработал таймаут заполнения (СПГ)")]
        FillingTimeout = 60,

        /// <summary>
        /// Завершен отпуск топлива через мобильный компрессорный блок
        /// </summary>
        [Description("Завершен отпуск топлива через мобильный компрессорный блок")]
        MobileCompressorCompleted = 61,
    }
}
