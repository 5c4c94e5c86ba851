/*
 * Drives the infant choking page. StartChokingSession sets up the session on every connected Little
 * Baby and lists them; the switch for automatic start of audio feedback can be used once a baby is
 * listed. While it is off, the page asks the trainer to press a baby's cry button. A disconnected
 * baby leaves the list and is reported on; ending the session stops the service and raises
 * ExitChokingPage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public class ChokingInfantPageViewModel : BindableBase
    {
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnectedChokingPage;
        public event EventHandler ExitChokingPage;

        private readonly IChokingService _chokingService;
        private bool _automaticFeedbackEnabled;
        private bool _shouldEnableAutomaticFeedbackSwitch;

        /// <summary>
        /// The service's cry and disconnect events are subscribed once, here, when the view model
        /// is built.
        /// </summary>
        public ChokingInfantPageViewModel(IChokingService chokingService)
        {
            _chokingService = chokingService;
            _chokingService.DeviceDisconnected += ChokingServiceOnDeviceDisconnected;
            _chokingService.BabyCried += ChokingServiceOnBabyCried;
            EndSessionCommand = new Command(EndSession);
            // Only asks the service to make the baby cry. CryCount then rises through the
            // service's BabyCried event, not in this command.
            MakeBabyCryCommand = new Command<ChokingBaby>(async baby => await _chokingService.MakeBabyCry(baby.Device.ID));
        }

        public ObservableCollection<ChokingBaby> Babies { get; } = new ObservableCollection<ChokingBaby>();
        public Command EndSessionCommand { get; }
        public Command<ChokingBaby> MakeBabyCryCommand { get; }

        public bool AutomaticFeedbackEnabled
        {
            get => _automaticFeedbackEnabled;
            set
            {
                // SetProperty returns false for an unchanged value, so setting the same switch
                // state again neither re-arms nor aborts the babies.
                if (!SetProperty(ref _automaticFeedbackEnabled, value))
                    return;

                // CryButtonToastVisible is computed from this property, so its change has to be
                // raised by hand.
                OnPropertyChanged(nameof(CryButtonToastVisible));
                // The task from EnableAutoFeedbackAsync isn't awaited, so the setter returns
                // before every baby is armed.
                if (value)
                    _chokingService.EnableAutoFeedbackAsync();
                else
                    _chokingService.DisableAutoFeedback();
            }
        }

        public bool ShouldEnableAutomaticFeedbackSwitch
        {
            get => _shouldEnableAutomaticFeedbackSwitch;
            private set => SetProperty(ref _shouldEnableAutomaticFeedbackSwitch, value);
        }

        public bool CryButtonToastVisible => !AutomaticFeedbackEnabled;

        /// <summary>
        /// This is async void, so callers can't await it. Each baby is added after its own battery
        /// read completes, so the list fills one at a time. The switch is enabled only if at least
        /// one baby was found.
        /// </summary>
        public async void StartChokingSession()
        {
            await _chokingService.InitChokingSession();

            foreach (var baby in _chokingService.GetConnectedBabies())
            {
                Babies.Add(new ChokingBaby(baby, await _chokingService.IsBatteryLow(baby.ID)));
            }

            ShouldEnableAutomaticFeedbackSwitch = Babies.Any();
        }

        private void ChokingServiceOnBabyCried(object sender, IDevice device)
        {
            // The change is posted to the main thread, where the bound Babies and CryCount are
            // updated. A device that isn't listed is ignored.
            Device.BeginInvokeOnMainThread(() =>
            {
                var baby = Babies.FirstOrDefault(x => x.Device.ID == device.ID);
                if (baby != null)
                    baby.CryCount++;
            });
        }

        private void ChokingServiceOnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var baby = Babies.FirstOrDefault(x => x.Device.ID == e.Device.ID);
                if (baby != null)
                    Babies.Remove(baby);

                // Recomputed after the removal, so losing the last baby disables the switch. The
                // page event is raised even when the device wasn't listed.
                ShouldEnableAutomaticFeedbackSwitch = Babies.Any();
                DeviceDisconnectedChokingPage?.Invoke(this, e);
            });
        }

        /// <summary>
        /// The service session is torn down before ExitChokingPage is raised.
        /// </summary>
        private void EndSession()
        {
            _chokingService.EndChokingSession();
            ExitChokingPage?.Invoke(this, EventArgs.Empty);
        }
    }
}
