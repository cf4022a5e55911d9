/*
 * Dialog for one refuelling record: its time, volume, cost, minute tolerance, description,
 * equipment and driver. The constructor used fixes the launch mode: add for a given equipment,
 * edit one existing event, or edit several at once. The Load handler fills and locks controls for
 * that mode. The public properties parse the boxes on each read. Every edit to volume, cost or
 * tolerance, and every assign or clear of equipment or driver, reruns IsAllValid, which recomputes
 * the price and decides whether OK is enabled; OK starts disabled.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Dalrilin.Domain.Model;
using Dalrilin.Domain.Repository;
using Dalrilin.Extensions;

namespace Dalrilin.UI.Administration {
    public partial class FormRegisterRefueling : Form {

        /// <summary>
        /// Set by the constructor; chooses what Load fills and locks and which checks IsAllValid
        /// skips.
        /// </summary>
        private readonly LaunchMode _launchMode;
        private readonly IUiAggregateService _uiAggregateService;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly IDriverRepository _driverRepository;
        /// <summary>
        /// Set only by the add constructor and null otherwise.
        /// </summary>
        private readonly Equipment _equipment;
        /// <summary>
        /// Set only by the edit constructor; only the Edit branch of Load reads it.
        /// </summary>
        private readonly RefuelEvent _refuelEvent;

        /// <summary>
        /// Регистрация новой заправки
        /// </summary>
        public FormRegisterRefueling(IUiAggregateService uiAggregateService, Equipment equipment) {
            _launchMode = LaunchMode.Add;
            _uiAggregateService = uiAggregateService;
            _equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _driverRepository = uiAggregateService.DriverUnitOfWork.DriverRepository;
            _equipment = equipment;
            InitializeComponent();
        }

        /// <summary>
        /// Редактирование существующей заправки
        /// </summary>
        public FormRegisterRefueling(IUiAggregateService uiAggregateService, RefuelEvent refuelEvent) {
            _launchMode = LaunchMode.Edit;
            _uiAggregateService = uiAggregateService;
            _equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _driverRepository = uiAggregateService.DriverUnitOfWork.DriverRepository;
            _refuelEvent = refuelEvent;
            InitializeComponent();
        }

        /// <summary>
        /// Редактирование нескольких заправок
        /// </summary>
        public FormRegisterRefueling(IUiAggregateService uiAggregateService) {
            _launchMode = LaunchMode.BatchEdit;
            _uiAggregateService = uiAggregateService;
            _equipmentRepository = uiAggregateService.EquipmentUnitOfWork.EquipmentRepository;
            _driverRepository = uiAggregateService.DriverUnitOfWork.DriverRepository;
            InitializeComponent();
        }

        /// <summary>
        /// In edit mode this is the stored event's time, because the picker is filled and locked in
        /// Load.
        /// </summary>
        public DateTime Time { get { return dateTimePickerTime.Value; } }

        /// <summary>
        /// Parsed from the box on every read; null whenever TryParseDouble reports failure.
        /// </summary>
        public double? Volume {
            get {
                double volume;
                return tbVolume.Text.TryParseDouble(out volume) ?
                    volume : (double?)null;
            }
        }

        public double? Amount {
            get {
                double amount;
                return tbAmount.Text.TryParseDouble(out amount) ?
                    amount : (double?)null;
            }
        }

        /// <summary>
        /// Reads back the two-decimal text that IsAllValid writes, not the exact quotient of Amount
        /// and Volume.
        /// </summary>
        public double? Price {
            get {
                double price;
                return tbPrice.Text.TryParseDouble(out price) ?
                    price : (double?)null;
            }
        }

        /// <summary>
        /// uint.TryParse fails on negative, fractional, non-numeric or too-large text, giving null,
        /// and IsAllValid then keeps OK disabled.
        /// </summary>
        public uint? TimeTolerance {
            get {
                string timeToleranceText = tbDeviation.Text;
                uint temp;
                if (uint.TryParse(timeToleranceText, out temp)) {
                    return temp;
                }
                return null;
            }
        }

        public string Description { get { return tbDescription.Text; } }

        /// <summary>
        /// Changed only by Load and by the equipment assign and clear buttons.
        /// </summary>
        public long? EquipmentId { get; private set; }

        public long? DriverId { get; private set; }

        private void FormRegisterRefueling_Load(object sender, EventArgs e) {
            switch (_launchMode) {
                case LaunchMode.Add:
                    Text = "Регистрация заправки";
                    // In add mode the equipment comes from the constructor and the box is
                    // disabled, so neither button can change it.
                    EquipmentId = _equipment?.Id;
                    tbEquipment.Text = _equipment?.ToString();
                    tbEquipment.Enabled = false;
                    break;

                case LaunchMode.Edit:
                    Text = "Редактирование заправки";
                    // Time, volume and amount are taken from the event and locked. Equipment,
                    // driver, tolerance and description stay editable. Equipment and driver text
                    // come from repository lookups by id.
                    dateTimePickerTime.Value = _refuelEvent.Time;
                    dateTimePickerTime.Enabled = false;
                    EquipmentId = _refuelEvent.Equipment?.Id;
                    tbEquipment.Text = _equipmentRepository.GetById(EquipmentId)?.ToString();
                    DriverId = _refuelEvent.Driver?.Id;
                    tbDriver.Text = _driverRepository.GetById(DriverId)?.ToString();
                    // Assigning this text raises TextChanged, which runs IsAllValid, so OK can
                    // become enabled before any user input.
                    tbVolume.Text = _refuelEvent.Details.Volume.ToString("F2");
                    tbVolume.Enabled = false;
                    tbAmount.Text = _refuelEvent.Details.Amount?.ToString("F2");
                    tbAmount.Enabled = false;
                    tbDeviation.Text = _refuelEvent.Details.TimeTolerance.ToString();
                    tbDescription.Text = _refuelEvent.Details.Description;
                    break;

                case LaunchMode.BatchEdit:
                    // Nothing is pre-filled and only equipment, driver and tolerance stay
                    // editable, so OK waits until one of those changes.
                    Text = "Редактирование заправок";
                    dateTimePickerTime.Enabled = false;
                    tbVolume.Enabled = false;
                    tbAmount.Enabled = false;
                    tbDescription.Enabled = false;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs for every mode and shows the current culture's currency symbol beside both the
            // cost and the price.
            labelPriceCurrency.Text = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
            labelTotalCurrency.Text = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        }

        /// <summary>
        /// Shared by the volume, cost and tolerance boxes.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e) {
            btOk.Enabled = IsAllValid();
        }

        private void tbEquipment_ButtonCustomClick(object sender, EventArgs e) {
            using (var form = new FormAssignEquipment(_uiAggregateService)) {
                if (form.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                // A cancelled dialog or an empty choice keeps the current equipment.
                if (!form.EquipmentId.HasValue) {
                    return;
                }
                EquipmentId = form.EquipmentId;
                // If the lookup finds nothing, the box is left empty while EquipmentId still holds
                // the chosen id.
                tbEquipment.Text = _equipmentRepository.GetById(EquipmentId)?.ToString();
                btOk.Enabled = IsAllValid();
            }
        }

        private void tbEquipment_ButtonCustom2Click(object sender, EventArgs e) {
            EquipmentId = null;
            tbEquipment.Text = "";
            btOk.Enabled = IsAllValid();
        }

        private void tbDriver_ButtonCustomClick(object sender, EventArgs e) {
            using (var form = new FormAssignDriver(_uiAggregateService)) {
                if (form.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                if (!form.DriverId.HasValue) {
                    return;
                }
                DriverId = (int?)form.DriverId;
                // Shows FullName here, whereas Load shows the driver's ToString().
                tbDriver.Text = _driverRepository.GetById(DriverId.Value)?.FullName;
                btOk.Enabled = IsAllValid();
            }
        }

        private void tbDriver_ButtonCustom2Click(object sender, EventArgs e) {
            DriverId = null;
            tbDriver.Text = "";
            btOk.Enabled = IsAllValid();
        }

        /// <summary>
        /// In add mode the volume must be above zero and the cost must be blank or above zero. Edit
        /// and batch modes skip both checks. The tolerance must parse in every mode.
        /// </summary>
        private bool IsAllValid() {
            string amountText = tbAmount.Text;
            // A lifted comparison with null is false, so in add mode a volume that does not parse
            // fails the check.
            bool isVolumeValid = _launchMode == LaunchMode.Edit || _launchMode == LaunchMode.BatchEdit || Volume > 0;
            bool isAmountValid = _launchMode == LaunchMode.Edit || _launchMode == LaunchMode.BatchEdit || string.IsNullOrWhiteSpace(amountText) || Amount > 0;

            // The price is recomputed in every mode. For example, cost 2000 and volume 40 give
            // "50.00". A zero or unparsable value on either side clears the price.
            if (Volume > 0 && Amount > 0) {
                tbPrice.Text = string.Format("{0:F2}", Amount / Volume);
            }
            else {
                tbPrice.Text = string.Empty;
            }

            bool isTimeToleranceValid = TimeTolerance != null;

            return isVolumeValid && isAmountValid && isTimeToleranceValid;
        }

        private enum LaunchMode {
            Add,
            Edit,
            BatchEdit
        }
    }
}
