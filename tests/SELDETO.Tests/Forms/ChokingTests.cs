/*
 * Drives the choking-infant page of a Forms app against in-memory manikins. Manikin carries one
 * Characteristic for each Guid constant found under the protocol's characteristic types, plus
 * battery level. Characteristic records each write and whether notifications are on, and Adapter
 * holds connected devices and raises disconnect and change events. Each test starts the Forms host
 * and fills ConnectedDevices before building ChokingApp. It then runs the host so the page loads,
 * works the page's controls and checks the bytes written to the session control characteristic.
 * Reads and writes complete synchronously through Task.FromResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SELDETO.PCL.Common;
using SELDETO.PCL.Forms.Common.Choking;
using Xamarin.Forms;
using Xunit;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.Tests.Forms
{
    [Collection("Android host")]
    public class ChokingTests
    {
        /// <summary>A connected manikin with every characteristic of the protocol; it records what the app writes.</summary>
        class Manikin : DeviceBase
        {
            public Manikin(string name, BleConstants.DeviceType type, IAdapter adapter)
            {
                Name = name;
                Adapter = adapter;
                ManufacturerData = new ManufacturerData { DeviceName = name, DeviceType = type };
                // Ids are collected by reflection from the public static Guid fields of the types
                // nested in SeldetoConstants.Characteristic and of their own nested types, two
                // levels deep; deeper types are not searched. Battery level is appended separately
                // because it comes from BleConstants.
                var ids = typeof(SeldetoConstants.Characteristic).GetNestedTypes().Concat(typeof(SeldetoConstants.Characteristic).GetNestedTypes().SelectMany(t => t.GetNestedTypes()))
                    .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).Where(f => f.FieldType == typeof(Guid)).Select(f => (Guid)f.GetValue(null))
                    .Append(BleConstants.Characteristic.BatteryService.BatteryLevel);
                // Distinct removes an id declared twice, so Get's Single finds exactly one match;
                // each characteristic is tagged with this manikin's ID.
                Characteristics = ids.Distinct().Select(id => (ICharacteristic)new Characteristic(id, ID)).ToList();
            }

            /// <summary>
            /// A new Guid for each instance keeps two manikins apart in ConnectedDevices and also
            /// serves as the Address.
            /// </summary>
            public override Guid ID { get; } = Guid.NewGuid();
            public override string Name { get; }
            public override string Address => ID.ToString();
            public override int Rssi => -40;
            public override object NativeDevice => null;
            public override DeviceState State => DeviceState.Connected;
            public override IAdapter Adapter { get; }
            public override IList<IService> Services { get; } = new List<IService>();
            public override ManufacturerData ManufacturerData { get; set; }
            public override Task<IDevice> GetDeviceOnNewAdapterAsync() => Task.FromResult<IDevice>(this);
            /// <summary>
            /// Single throws if the id is not among the collected characteristics.
            /// </summary>
            public Characteristic Get(Guid id) => (Characteristic)Characteristics.Single(c => c.ID == id);
        }

        class Characteristic : CharacteristicBase
        {
            public Characteristic(Guid id, Guid deviceId) { ID = id; DeviceId = deviceId; }

            public List<byte[]> Written { get; } = new List<byte[]>();
            public bool Notifying { get; private set; }
            public override Guid ID { get; }
            public override string Uuid => ID.ToString();
            public override Guid DeviceId { get; }
            public override byte[] Value => value;
            /// <summary>
            /// This public field lets tests and Adapter.Notify replace the value; every
            /// characteristic starts as the single byte 100 unless a test changes it.
            /// </summary>
            public byte[] value = { 100 };
            public override CharacteristicPropertyType Properties => CharacteristicPropertyType.Read | CharacteristicPropertyType.Write | CharacteristicPropertyType.Notify;
            public override IList<IDescriptor> Descriptors => new List<IDescriptor>();
            public override object NativeCharacteristic => null;
            /// <summary>
            /// Writes are appended in call order, so tests read the latest one with Last() or
            /// TakeLast.
            /// </summary>
            public override void Write(byte[] data) => Written.Add(data);
            public override void Write(int message, BleConstants.GattFormat gattFormat, int offset) => WriteAsync(message, gattFormat, offset);
            public override Task<WriteEventArgs> WriteAsync(byte[] data)
            {
                Written.Add(data);
                return Task.FromResult(new WriteEventArgs { Characteristic = this, Status = BleConstants.GattCallbackStatus.Success });
            }
            public override void StartRead() { }
            /// <summary>
            /// Reads return the current value with a success status right away. StartUpdatesAsync
            /// does the same and does not set Notifying, which only StartUpdates and
            /// StartNotificationUpdates turn on.
            /// </summary>
            public override Task<CharacteristicReadEventArgs> StartReadAsync() => Task.FromResult(new CharacteristicReadEventArgs { Characteristic = this, Status = BleConstants.GattCallbackStatus.Success });
            public override void StartUpdates(BleConstants.CharacteristicNotification? characteristicNotification, IAdapter adapter) => Notifying = true;
            public override Task<CharacteristicReadEventArgs> StartUpdatesAsync(BleConstants.CharacteristicNotification? characteristicNotification = null) => StartReadAsync();
            public override void StartNotificationUpdates() => Notifying = true;
            public override void StopNotificationUpdates() => Notifying = false;
            public override Task StopUpdates() => Task.CompletedTask;
        }

        class Adapter : BaseAdapter
        {
            /// <summary>
            /// Of these events, only DeviceDisconnected and CharacteristicChanged are ever raised
            /// here.
            /// </summary>
            public override event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
            public override event EventHandler<DeviceConnectionEventArgs> DeviceConnected;
            public override event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
            public override event EventHandler<DeviceConnectionEventArgs> DeviceConnectTimeout;
            public override event EventHandler<DeviceConnectionEventArgs> DeviceConnectionChanged;
            public override event EventHandler<CharacteristicReadEventArgs> CharacteristicChanged;
            public override event EventHandler<CharacteristicReadEventArgs> CharacteristicReadCompleted;
            public override event EventHandler<WriteEventArgs> CharacteristicWriteCompleted;
            public override event EventHandler<WriteEventArgs> DescriptorWriteCompleted;
            public override event EventHandler<int> ReadRemoteRssiCompleted;
            public override event EventHandler<AdapterState> StateChanged;
            public override event EventHandler ScanTimeoutElapsed;
            public override AdapterState State => AdapterState.TurnedOn;
            protected override bool IsScanning => false;
            public override Task StartScanningForDevices(Guid serviceUuid) => Task.CompletedTask;
            public override void StopScanningForDevices() { }
            public override void ConnectToDevice(IDevice device) { }
            public override Task<IDevice> ConnectToDeviceAsync(IDevice device) => Task.FromResult(device);
            /// <summary>
            /// The device is removed from ConnectedDevices before DeviceDisconnected is raised, so
            /// handlers already see it gone.
            /// </summary>
            public override void DisconnectDevice(IDevice device)
            {
                ConnectedDevices.TryRemove(device.ID, out _);
                DeviceDisconnected?.Invoke(this, new DeviceConnectionEventArgs { Device = device });
            }
            public override void Dispose() { }
            /// <summary>
            /// The value is set before CharacteristicChanged is raised, so a handler that reads
            /// Value sees the new bytes; the event comes from the adapter, not from the device.
            /// </summary>
            public void Notify(Characteristic characteristic, byte[] value)
            {
                characteristic.value = value;
                CharacteristicChanged?.Invoke(this, new CharacteristicReadEventArgs { Characteristic = characteristic });
            }
        }

        static readonly Guid SessionControl = SeldetoConstants.Characteristic.SessionService.SessionControl;

        [Fact]
        public void TrainerArmsTheBabiesHearsThemCryMakesOneCryAndEndsTheSession()
        {
            // Starts the Forms host before any page exists; FormsHost.Run(50) is called after each
            // step the page handles later, before its state is read.
            FormsHost.Start();
            var adapter = new Adapter();
            var baby = new Manikin("Baby 1", BleConstants.DeviceType.LittleBaby, adapter);
            var adult = new Manikin("Adult 2", BleConstants.DeviceType.AdultManikin, adapter);
            // Only the baby's battery is lowered, to 5, and the page is expected to flag it as
            // low; the adult keeps the default byte.
            baby.Get(BleConstants.Characteristic.BatteryService.BatteryLevel).value = new byte[] { 5 };
            // Both devices are connected before ChokingApp is built, so the page finds them when
            // it loads.
            adapter.ConnectedDevices[baby.ID] = baby;
            adapter.ConnectedDevices[adult.ID] = adult;
            var app = new ChokingApp(adapter);
            var exited = false;
            app.ExitChokingPage += (s, e) => exited = true;
            FormsHost.Run(50);
            var page = (ChokingInfantPage)app.MainPage;
            var viewModel = (ChokingInfantPageViewModel)page.BindingContext;
            var feedbackSwitch = FormsHost.Descendants(page).OfType<Switch>().Single();
            var toast = FormsHost.Descendants(page).OfType<Label>().Single(l => l.Text == SELDETOTranslation.AppResources.Localization.PressCryButton);
            var sessionControl = baby.Get(SessionControl);

            // Only the baby is listed; the adult is connected as well but is left out of Babies
            // and is never written to.
            Assert.Equal("Baby 1", viewModel.Babies.Single().Name);
            Assert.True(viewModel.Babies.Single().IsBatteryLow);
            Assert.True(sessionControl.Notifying);
            Assert.True(feedbackSwitch.IsEnabled);
            Assert.Equal(1, toast.Opacity);

            // Toggling the switch writes and hides the toast at once, with no run of the host in
            // between.
            feedbackSwitch.IsToggled = true;
            Assert.Equal(new byte[] { 4, 0, 0 }, sessionControl.Written.Last());
            Assert.Equal(0, toast.Opacity);
            Assert.Empty(adult.Get(SessionControl).Written);

            // A change notification on the baby's session control makes the page count a cry and
            // write two commands back: a one-byte command and then the three-byte command from the
            // switch, in that order.
            adapter.Notify(sessionControl, new byte[] { 255 });
            FormsHost.Run(50);
            Assert.Equal(1, viewModel.Babies.Single().CryCount);
            Assert.Equal(new[] { new byte[] { 1 }, new byte[] { 4, 0, 0 } }, sessionControl.Written.TakeLast(2));

            // Pressing Cry counts a cry the same way a notified one is counted, so CryCount goes
            // from 1 to 2.
            FormsHost.Descendants(page).OfType<Button>().Single(b => b.Text == "Cry").SendClicked();
            FormsHost.Run(50);
            Assert.Equal(new byte[] { 3, 0, 0 }, sessionControl.Written.Last());
            Assert.Equal(2, viewModel.Babies.Single().CryCount);

            // Ending the session raises ExitChokingPage before SendClicked returns, leaves the
            // one-byte command as the last write and turns notifications off.
            FormsHost.Descendants(page).OfType<Button>().Single(b => b.Text == "End session").SendClicked();
            Assert.True(exited);
            Assert.Equal(new byte[] { 1 }, sessionControl.Written.Last());
            Assert.False(sessionControl.Notifying);
        }

        [Fact]
        public void DisconnectedBabyLeavesThePageAndTheSwitchLocksWhenNoneIsLeft()
        {
            FormsHost.Start();
            var adapter = new Adapter();
            var baby = new Manikin("Baby 1", BleConstants.DeviceType.LittleBaby, adapter);
            adapter.ConnectedDevices[baby.ID] = baby;
            var app = new ChokingApp(adapter);
            Guid? disconnected = null;
            app.DeviceDisconnectedChokingPage += (s, e) => disconnected = e.Device.ID;
            FormsHost.Run(50);
            var viewModel = (ChokingInfantPageViewModel)app.MainPage.BindingContext;

            // DisconnectDevice removes the baby from ConnectedDevices and raises
            // DeviceDisconnected; after the host runs, the app has reported the baby's ID and
            // dropped it from the page.
            adapter.DisconnectDevice(baby);
            FormsHost.Run(50);

            Assert.Equal(baby.ID, disconnected);
            Assert.Empty(viewModel.Babies);
            // With no baby left, the feedback switch is disabled.
            Assert.False(FormsHost.Descendants(app.MainPage).OfType<Switch>().Single().IsEnabled);
        }
    }
}
