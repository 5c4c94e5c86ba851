// Device stand-in (simulated manikins) behind the Android Bluetooth stand-in. A simulated CPR manikin advertises
// (manufacturer id 458, in the layout Zalrevel.PCL's ManufacturerDataHelper reads), takes GATT connections, exposes
// the services and characteristics whose UUIDs SELDETO declares, answers reads, takes writes and sends
// notifications in the byte formats SELDETO decodes (see ManikinSession.cs for the session and its scores). What it
// sends is computed from what the person at the host makes it feel (SimulatedManikins.Compress/Ventilate) and
// from what the app writes to it (authentication key, name, guidelines, session control); nothing is canned.
// GATT callbacks reach the app's BluetoothGattCallback in order on the manikin's own thread, as Android's
// binder thread delivers them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Java.Util;

[assembly: InternalsVisibleTo("NO.Obnodor.Android.Dfu")]

namespace Android.Bluetooth
{
    /// <summary>
    /// The manikins in the host's Bluetooth range, as the person at the host adds and handles them (the host's
    /// "manikin" commands). A manikin is found by the name it was added with or the name it advertises.
    /// </summary>
    public static class SimulatedManikins
    {
        static readonly List<SimulatedManikin> manikins = new List<SimulatedManikin>();

        public static IReadOnlyList<SimulatedManikin> All { get { lock (manikins) return manikins.ToList(); } }

        /// <summary>
        /// Switches a manikin on in range: a new one, or the one with this name again. type: LittleAnne, LittleJunior,
        /// LittleBaby, AdultManikin, JuniorManikin or ResusciBaby; firmware: the version it runs (say 1.0.0.0),
        /// "bootloader" (waiting for a firmware update, advertising as DfuTarg), "invalid" (a Resusci whose main CPU
        /// has no valid firmware), or none for the firmware it ships with.
        /// </summary>
        public static SimulatedManikin Add(string name, string type = "LittleAnne", string firmware = null, int rssi = -40)
        {
            lock (manikins)
            {
                var manikin = Find(name);
                if (manikin == null)
                    manikins.Add(manikin = new SimulatedManikin(name, type, firmware, rssi));
                manikin.IsOn = true;
                return manikin;
            }
        }

        /// <summary>Gives the manikin compressions of this depth at this rate; completes when the last one is done.</summary>
        public static Task Compress(string name, int depthMm, int ratePerMinute, int count, int releaseMm = 0)
            => ratePerMinute > 0 ? Get(name).Compress(depthMm, ratePerMinute, count, releaseMm) : throw new ArgumentException("The rate is compressions per minute, above 0");

        /// <summary>Gives the manikin ventilations of this volume, one each 1.5 s; completes when the last one is done.</summary>
        public static Task Ventilate(string name, int volumeMl, int count) => Get(name).Ventilate(volumeMl, count);

        /// <summary>Switches the manikin off: its links drop and it stops advertising.</summary>
        public static void Off(string name) => Get(name).SwitchOff();

        public static SimulatedManikin Get(string name) => Find(name) ?? throw new ArgumentException("No manikin named " + name);

        static SimulatedManikin Find(string name) => All.FirstOrDefault(m => m.Label == name) ?? All.FirstOrDefault(m => m.Name == name);

        internal static SimulatedManikin FindByAddress(string address) => All.FirstOrDefault(m => m.Address == address);
    }

    public sealed class SimulatedManikin : BluetoothDevice
    {
        // Android's status codes for a link that ends: the peer fell silent, the peer ended it, this phone ended
        // it; and for a connection that never came up.
        internal const GattStatus Timeout = (GattStatus)0x08, PeerTerminated = (GattStatus)0x13, LocalHostTerminated = (GattStatus)0x16, GattError = (GattStatus)0x85;
        internal const int ZalrevelManufacturerId = 458;
        const int ConnectTimeoutMilliseconds = 3000;
        static readonly string[] TypeNames = { null, "LittleAnne", "LittleJunior", "LittleBaby", "AdultManikin", "JuniorManikin", "ResusciBaby" };
        // The firmware each type ships with: the BLE (Little: main) firmware, and for Resusci the main CPU and CAN modules.
        static readonly string[] ShippedFirmware = { null, "1.4.2.165", "1.4.2.159", "0.65.1.103", "1.9.3.110", "1.9.3.110", "1.9.3.110" };
        const string ShippedMainCpu = "1.12.0.151";
        static readonly byte[] AuthenticationKey = new byte[20];
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static int made;

        internal static Guid Zalrevel(int id) => new Guid(id.ToString("x8") + "-d746-4092-84e7-dad34863fe4a");
        static Guid Standard(int id) => new Guid(id.ToString("x8") + "-0000-1000-8000-00805f9b34fb");
        static Guid Nordic(int id) => new Guid(id.ToString("x8") + "-1212-efde-1523-785feabcd123");
        internal static readonly Guid GenericAccess = Standard(0x1800), GenericAttribute = Standard(0x1801), GapDeviceName = Standard(0x2A00),
            DeviceInformation = Standard(0x180A), FirmwareRevision = Standard(0x2A26), SoftwareRevision = Standard(0x2A28), SerialNumber = Standard(0x2A25),
            BatteryService = Standard(0x180F), BatteryLevel = Standard(0x2A19), ClientConfiguration = Standard(0x2902),
            Authentication = Zalrevel(0x1B0), Authenticate = Zalrevel(0x1B1), AuthenticationStatus = Zalrevel(0x1B2),
            ZalrevelDevice = Zalrevel(0x1E0), DeviceName = Zalrevel(0x1E1), DeviceDisconnect = Zalrevel(0x1E2),
            Compression = Zalrevel(0x26), CompressionWave = Zalrevel(0x27), CompressionComplete = Zalrevel(0x28), CompressionInactivity = Zalrevel(0x30),
            Session = Zalrevel(0x126), SessionControl = Zalrevel(0x127), EpisodeDuration = Zalrevel(0x12A), CprProtocol = Zalrevel(0x12B),
            MovingAverageScoring = Zalrevel(0x130), Scoring = Zalrevel(0x131), CompressionGeneral = Zalrevel(0x151), HandPosition = Zalrevel(0x152),
            CompressionDepth = Zalrevel(0x153), CompressionRate = Zalrevel(0x154), VentilationGeneral = Zalrevel(0x200), VentilationVolume = Zalrevel(0x201),
            PreVentilations = Zalrevel(0x203), FeedbackService = Zalrevel(0x1A0), Feedback = Zalrevel(0x1A1), AudioVolume = Zalrevel(0x1A2),
            Ventilation = Zalrevel(0x500050), Ventilation5Ml = Zalrevel(0x500054), Ventilation1Ml = Zalrevel(0x50005A),
            Guidelines = Zalrevel(0x231), GuidelineDescription = Zalrevel(0x250), GuidelineStatus = Zalrevel(0x251), GuidelinesAvailable = Zalrevel(0x252),
            GuidelineEnumeration = Zalrevel(0x253), GuidelineActivation = Zalrevel(0x254),
            LifetimeData = Zalrevel(0x1060), CprStatistics = Zalrevel(0x1061), ModuleInformation = Zalrevel(0x10A5), ModuleDescription = Zalrevel(0x10A6),
            DfuSupplemental = Zalrevel(0x10A0), DfuControl = Zalrevel(0x10A1), DfuControlResponse = Zalrevel(0x10A2),
            Dfu = Nordic(0x1530), DfuPoint = Nordic(0x1531), DfuPacket = Nordic(0x1532);
        static readonly HashSet<Guid> GuidelineIds = new HashSet<Guid>(Enumerable.Range(0x232, 8).Concat(Enumerable.Range(0x240, 8)).Concat(Enumerable.Range(0x250, 7)).Select(Zalrevel));

        readonly object gate = new object();
        readonly BlockingCollection<Action> callbacks = new BlockingCollection<Action>();
        readonly List<ManikinGatt> clients = new List<ManikinGatt>();
        readonly HashSet<Guid> subscribed = new HashSet<Guid>();
        readonly Dictionary<Guid, byte[]> values = new Dictionary<Guid, byte[]>();
        // The guideline templates by number (two official ones, then those the app defines), with the one the
        // app enumerates and the one the manikin scores with.
        readonly Dictionary<int, Dictionary<Guid, byte[]>> templates = new Dictionary<int, Dictionary<Guid, byte[]>>();
        int enumerated = 1, active = 1, officialTemplates = 2;
        bool pushed, authenticated, bootloader, dfuBusy, inactive;
        string name, pendingName, firmware, mainCpu;
        // The Resusci CAN modules: node id, application id, firmware version.
        readonly List<(int node, string application, string version)> modules = new List<(int, string, string)>();
        byte state = 0xFF, protocol = 1, movingAverage;
        ManikinSession session, scored;
        readonly int[] feedbackStreak = new int[6], feedbackLevel = new int[6];
        long compressionsFelt, ventilationsFelt, lastActivity;
        readonly Timer inactivityTimer;

        internal SimulatedManikin(string label, string type, string firmware, int rssi)
            : base(string.Format("5A:4D:00:00:{0:X2}:{1:X2}", (made + 1) >> 8, (made + 1) & 0xFF), label)
        {
            made++;
            Label = name = label;
            Type = Array.FindIndex(TypeNames, t => string.Equals(t, type, StringComparison.OrdinalIgnoreCase));
            if (Type < 1) throw new ArgumentException("Unknown manikin type " + type + "; one of " + string.Join(", ", TypeNames.Skip(1)));
            firmware = firmware?.ToLowerInvariant();
            if (firmware != null && firmware != "bootloader" && firmware != "invalid" && !Version.TryParse(firmware, out _))
                throw new ArgumentException("Firmware is a version, bootloader or invalid: " + firmware);
            Rssi = rssi;
            Serial = "SIM" + made.ToString("D5");
            bootloader = firmware == "bootloader";
            this.firmware = bootloader ? "0.0.0.0" : firmware == null || firmware == "invalid" ? ShippedFirmware[Type] : firmware;
            mainCpu = firmware == "invalid" ? null : ShippedMainCpu;
            if (IsResusci)
                modules.AddRange(new[] { (2, "28", "1.2.0.27"), (10, "4", "1.2.1.24"), (11, "23", "1.2.0.21"), (12, "8", "1.0.0.14") });
            templates[1] = OfficialTemplate(1, 2, 2);
            templates[2] = OfficialTemplate(2, 1, 1);
            scored = new ManikinSession(new ManikinGuidelines(templates[active]), 255, 0, protocol, Now);
            scored.Stop(Now);
            new Thread(() =>
            {
                foreach (var callback in callbacks.GetConsumingEnumerable())
                {
                    try { callback(); }
                    catch (Exception e) { Console.Error.WriteLine("Unhandled exception in a GATT callback: " + e); }
                }
            }) { IsBackground = true, Name = "GATT " + label }.Start();
            inactivityTimer = new Timer(_ => CountInactivity(), null, 1000, 1000);
        }

        /// <summary>The name the manikin was added with.</summary>
        public string Label { get; }
        /// <summary>The device type byte it advertises (BleConstants.DeviceType).</summary>
        public int Type { get; }
        public int Rssi { get; }
        public bool IsOn { get; internal set; }
        /// <summary>The battery level in percent it reports.</summary>
        public int Battery { get; set; } = 90;
        internal string Serial { get; }
        public override string Name => bootloader ? "DfuTarg" : name;
        internal bool IsResusci => Type >= 4;
        internal bool InBootloader => bootloader;
        internal bool IsConnected { get { lock (gate) return clients.Count > 0; } }
        internal bool IsAdvertising { get { lock (gate) return IsOn && !dfuBusy && clients.Count == 0 && BluetoothAdapter.DefaultAdapter.IsEnabled; } }
        static long Now => clock.ElapsedMilliseconds;

        // The advertisement: flags, the complete local name, and the Zalrevel manufacturer data
        // [device type][operating mode: 0 running, 2 waiting for a firmware update][flags: 1 sensor, 2 operational][name].
        internal byte[] Advertisement()
        {
            var localName = Encoding.UTF8.GetBytes(Name);
            var manufacturerName = bootloader ? new byte[0] : localName;
            return new byte[] { 2, 0x01, 0x06, (byte)(localName.Length + 1), 0x09 }.Concat(localName)
                .Concat(new byte[] { (byte)(6 + manufacturerName.Length), 0xFF, ZalrevelManufacturerId & 0xFF, ZalrevelManufacturerId >> 8, (byte)Type, (byte)(bootloader ? 2 : 0), (byte)(bootloader ? 1 : 3) })
                .Concat(manufacturerName).ToArray();
        }

        // The services it has now, with each characteristic's properties, in the order discovery lists them.
        List<(Guid service, (Guid id, GattProperty properties)[] characteristics)> Layout()
        {
            const GattProperty R = GattProperty.Read, W = GattProperty.Write, N = GattProperty.Notify | GattProperty.Indicate;
            if (bootloader)
                return new List<(Guid, (Guid, GattProperty)[])>
                {
                    (GenericAccess, new[] { (GapDeviceName, R) }), (GenericAttribute, new (Guid, GattProperty)[0]),
                    (DeviceInformation, new[] { (FirmwareRevision, R), (SerialNumber, R) }),
                    (Dfu, new[] { (DfuPoint, W | N), (DfuPacket, GattProperty.WriteNoResponse) })
                };
            var layout = new List<(Guid, (Guid, GattProperty)[])>
            {
                (DeviceInformation, new[] { (FirmwareRevision, R), (SoftwareRevision, R), (SerialNumber, R) }),
                (BatteryService, new[] { (BatteryLevel, R | N) }),
                (Authentication, new[] { (Authenticate, W), (AuthenticationStatus, R | N) }),
                (ZalrevelDevice, new[] { (DeviceName, R | W), (DeviceDisconnect, W) }),
                (Compression, new[] { (CompressionWave, R | N), (CompressionComplete, R | N), (CompressionInactivity, R | N) }),
                (Session, new[] { (SessionControl, R | W | N), (EpisodeDuration, R), (CprProtocol, R | W), (MovingAverageScoring, R | W), (Scoring, R | N),
                    (CompressionGeneral, R), (HandPosition, R), (CompressionDepth, R), (CompressionRate, R), (VentilationGeneral, R), (VentilationVolume, R), (PreVentilations, R) }),
                (FeedbackService, IsResusci ? new[] { (Feedback, R | N), (AudioVolume, R | W) } : new[] { (Feedback, R | N) }),
                (Ventilation, new[] { (Ventilation1Ml, R | N), (Ventilation5Ml, R | N) }),
                (Guidelines, GuidelineIds.Select(id => (id, id == GuidelineStatus || id == GuidelinesAvailable ? R : R | W)).ToArray()),
                (LifetimeData, new[] { (CprStatistics, R) }),
                (Dfu, new[] { (DfuPoint, W | N) })
            };
            if (IsResusci)
            {
                layout.AddRange(Enumerable.Range(0, modules.Count + 1).Select(_ => (ModuleInformation, new[] { (ModuleDescription, R) })));
                layout.Add((DfuSupplemental, new[] { (DfuControl, R | W), (DfuControlResponse, R | N) }));
            }
            return layout;
        }

        // The app's copy of the services for one connection: each characteristic knows its instance among services
        // of the same UUID, and those that notify have a client configuration descriptor.
        internal List<BluetoothGattService> Services()
        {
            var seen = new Dictionary<Guid, int>();
            return Layout().Select(s =>
            {
                seen[s.service] = seen.TryGetValue(s.service, out var n) ? n + 1 : 0;
                var service = new BluetoothGattService(UUID.FromString(s.service.ToString()));
                foreach (var (id, properties) in s.characteristics)
                {
                    var characteristic = new ManikinCharacteristic(id, properties, seen[s.service]);
                    if ((properties & GattProperty.Notify) != 0)
                        characteristic.AddDescriptor(new BluetoothGattDescriptor(UUID.FromString(ClientConfiguration.ToString())));
                    service.Characteristics.Add(characteristic);
                }
                return service;
            }).ToList();
        }

        public override BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport)
        {
            var gatt = new ManikinGatt(this, callback);
            Task.Run(async () =>
            {
                // A direct connection waits for the manikin to advertise (or joins its link to this phone), then gives up.
                for (var deadline = Now + ConnectTimeoutMilliseconds; !IsAdvertising && !(IsConnected && IsOn) && Now < deadline;)
                    await Task.Delay(100);
                lock (gate)
                {
                    var connected = !gatt.Closed && IsOn && !dfuBusy && BluetoothAdapter.DefaultAdapter.IsEnabled;
                    if (connected) clients.Add(gatt);
                    gatt.Connected = connected;
                    Post(gatt, c => c.OnConnectionStateChange(gatt, connected ? GattStatus.Success : GattError, connected ? ProfileState.Connected : ProfileState.Disconnected));
                }
            });
            return gatt;
        }

        // Delivers a callback to the app on this manikin's thread, after those before it, unless the app closed the client.
        internal void Post(ManikinGatt gatt, Action<BluetoothGattCallback> callback) => callbacks.Add(() => { if (!gatt.Closed) callback(gatt.Callback); });
        internal void Post(Action action) => callbacks.Add(action);

        internal void Disconnect(ManikinGatt gatt, GattStatus status)
        {
            lock (gate)
            {
                if (!clients.Remove(gatt)) return;
                gatt.Connected = false;
                Post(gatt, c => c.OnConnectionStateChange(gatt, status, ProfileState.Disconnected));
                if (clients.Count > 0) return;
                // The link is down: notifications and authentication end, and a new name is advertised from now on.
                subscribed.Clear();
                authenticated = false;
                if (pendingName != null) name = pendingName;
                pendingName = null;
            }
        }

        internal void DropLinks(GattStatus status)
        {
            lock (gate)
                foreach (var gatt in clients.ToList())
                    Disconnect(gatt, status);
        }

        internal void SwitchOff()
        {
            lock (gate)
            {
                IsOn = false;
                DropLinks(Timeout);
                session = null;
                state = 0xFF;
            }
        }

        internal void Subscribe(Guid id, byte[] configuration)
        {
            lock (gate)
                if (configuration != null && configuration.Length > 0 && (configuration[0] & 3) != 0) subscribed.Add(id);
                else subscribed.Remove(id);
        }

        // A new value of a characteristic; it reaches each client that asked for its notifications.
        void Notify(Guid id, byte[] value)
        {
            lock (gate)
            {
                values[id] = value;
                if (subscribed.Contains(id))
                    foreach (var gatt in clients)
                        gatt.Notify(id, value);
            }
        }

        internal byte[] Read(Guid id, int instance)
        {
            lock (gate)
            {
                if (id == FirmwareRevision) return Encoding.ASCII.GetBytes(firmware);
                if (id == SoftwareRevision) return Encoding.ASCII.GetBytes(IsResusci ? mainCpu ?? "INITIAL VALUE" : firmware);
                if (id == SerialNumber) return Encoding.ASCII.GetBytes(Serial);
                if (id == GapDeviceName) return Encoding.UTF8.GetBytes(Name);
                if (id == BatteryLevel) return new[] { (byte)Battery };
                if (id == AuthenticationStatus) return new byte[] { (byte)(authenticated ? 1 : 0) };
                if (id == DeviceName) return Encoding.UTF8.GetBytes(pendingName ?? name);
                if (id == SessionControl) return new[] { state };
                if (id == CprProtocol) return new[] { protocol };
                if (id == MovingAverageScoring) return new[] { movingAverage };
                // The statistics are those of the running session so far, else of the last one.
                var scored = state == 3 ? session : this.scored;
                if (state == 3) session.Stop(Now);
                if (id == Scoring) return scored.Scoring();
                if (id == CompressionGeneral) return scored.CompressionGeneral();
                if (id == HandPosition) return scored.HandPosition();
                if (id == CompressionDepth) return scored.CompressionDepth();
                if (id == CompressionRate) return scored.CompressionRate();
                if (id == VentilationGeneral) return scored.VentilationGeneral();
                if (id == VentilationVolume) return scored.VentilationVolume();
                if (id == PreVentilations) return scored.PreVentilations();
                if (id == EpisodeDuration) return scored.EpisodeDuration();
                if (id == CprStatistics) return new LittleEndian().U32(compressionsFelt).U32(ventilationsFelt);
                if (id == GuidelineStatus) return new[] { (byte)active, (byte)((active <= officialTemplates && templates[active][GuidelineDescription][1] == 0 ? 0x0B : 0) | 0x14 | (pushed ? 0x60 : 0)) };
                if (id == GuidelinesAvailable) return new[] { (byte)officialTemplates };
                if (id == GuidelineEnumeration) return new[] { (byte)enumerated };
                if (id == GuidelineActivation) return new[] { (byte)active };
                if (templates[enumerated].TryGetValue(id, out var guideline)) return guideline;
                if (id == ModuleDescription)
                {
                    var (node, application, version) = instance == 0 ? (128, "1", mainCpu ?? "") : modules[instance - 1];
                    return Encoding.UTF8.GetBytes(string.Format("{0},1,{1},1,0,0,1.0.0.0,{2},1.0.0", node, application, version));
                }
                return values.TryGetValue(id, out var value) ? value : new byte[0];
            }
        }

        internal void Write(Guid id, byte[] value)
        {
            lock (gate)
            {
                if (id == Authenticate)
                {
                    authenticated = value.SequenceEqual(AuthenticationKey);
                    Notify(AuthenticationStatus, Read(AuthenticationStatus, 0));
                }
                else if (id == DeviceName) pendingName = Encoding.UTF8.GetString(value).TrimEnd('\0');
                else if (id == DeviceDisconnect && value.Length > 0 && value[0] == 1) Post(() => DropLinks(PeerTerminated));
                else if (id == SessionControl) Command(value);
                else if (id == CprProtocol) protocol = value[0];
                else if (id == MovingAverageScoring) movingAverage = value[0];
                else if (GuidelineIds.Contains(id)) WriteGuideline(id, value);
                else if (id == DfuControl)
                {
                    values[id] = value;
                    Notify(DfuControlResponse, new byte[] { 1 });
                }
                else values[id] = value;
            }
        }

        void WriteGuideline(Guid id, byte[] value)
        {
            pushed = false;
            if (id == GuidelineEnumeration && templates.ContainsKey(value[0])) enumerated = value[0];
            else if (id == GuidelineActivation && templates.ContainsKey(value[0]))
            {
                active = value[0];
                pushed = true;
            }
            else if (id == GuidelineDescription)
            {
                // A description under a new number defines a template from the enumerated one.
                if (!templates.ContainsKey(value[0])) templates[value[0]] = new Dictionary<Guid, byte[]>(templates[enumerated]);
                templates[value[0]][id] = value;
            }
            else if (id != GuidelineEnumeration && id != GuidelineActivation) templates[enumerated][id] = value;
        }

        // Session control: start [3, compressions, ventilations per cycle], autostart [4, ...] (starts at the first
        // compression), stop [0] (the session is scored), abort [1] and config [0xFF] (it is dropped).
        void Command(byte[] value)
        {
            var before = state;
            switch (value[0])
            {
                case 3:
                case 4:
                    session = new ManikinSession(new ManikinGuidelines(templates[active]), value.Length > 1 ? value[1] : 255, value.Length > 2 ? value[2] : 0, protocol, Now);
                    state = 4;
                    if (value[0] == 3) Start();
                    break;
                case 0:
                    End();
                    break;
                case 1:
                case 0xFF:
                    session = null;
                    state = 0xFF;
                    break;
                default:
                    state = value[0];
                    break;
            }
            if (state != before) Notify(SessionControl, new[] { state });
        }

        void Start()
        {
            session.Start(Now);
            lastActivity = Now;
            state = 3;
        }

        void End()
        {
            if (session != null)
            {
                session.Stop(Now);
                scored = session;
            }
            session = null;
            state = 0xFF;
        }

        internal async Task Compress(int depth, int rate, int count, int release)
        {
            var period = 60000.0 / rate;
            var start = Now;
            for (var i = 0; i < count && IsOn; i++)
            {
                var begin = start + (long)(i * period);
                var stop = begin + (long)(period * 0.8);
                // The wave goes down to the depth and back up to the release, then the compression is complete.
                var wave = new[] { depth / 2, depth, depth / 2, release };
                for (var sample = 0; sample < wave.Length; sample++)
                {
                    await Until(begin + (long)(period * 0.2 * (sample + 1)));
                    if (sample == 0) Felt(() => { if (state == 4 && depth >= session.Guidelines.Detection) { Start(); Notify(SessionControl, new[] { state }); } });
                    Notify(CompressionWave, new LittleEndian().U32(Now).U8(wave[sample]));
                }
                Felt(() => Compressed(begin, stop, begin + (long)period, depth, release, rate));
            }
            await Until(start + (long)(count * period));
        }

        void Felt(Action action)
        {
            lock (gate)
                if (IsOn) action();
        }

        void Compressed(long begin, long stop, long end, int depth, int release, int rate)
        {
            var guidelines = new ManikinGuidelines(templates[active]);
            if (depth < guidelines.Detection) return;
            compressionsFelt++;
            if (inactive) Notify(CompressionInactivity, new byte[] { 0xFF, 0xFF });
            inactive = false;
            lastActivity = Now;
            Notify(CompressionComplete, new LittleEndian().U32(stop).U16((int)((stop - begin) / 2)).U8(depth).U16((int)(stop - begin)).U8(rate).U8(release > guidelines.Release ? 1 : 0).U8(0));
            foreach (var (type, wrong) in new[] { (3, release > guidelines.Release), (4, depth < guidelines.DepthLow), (5, depth > guidelines.DepthHigh) })
            {
                feedbackStreak[type] = wrong ? feedbackStreak[type] + 1 : 0;
                var level = feedbackStreak[type] == 0 ? 0 : feedbackStreak[type] < 3 ? 1 : 2;
                if (level != feedbackLevel[type]) Notify(Feedback, new[] { (byte)type, (byte)level });
                feedbackLevel[type] = level;
            }
            if (state != 3) return;
            session.AddCompression(begin, end, depth, release);
            if (movingAverage != 0) Notify(Scoring, session.MovingAverageScoring());
            // Choking: the foreign object comes out after five chest thrusts, which ends the session.
            if (session.IsChoking && session.Compressions == 5)
            {
                End();
                Notify(SessionControl, new[] { state });
            }
        }

        internal async Task Ventilate(int volume, int count)
        {
            var start = Now;
            for (var i = 0; i < count && IsOn; i++)
            {
                await Until(start + i * 1500 + 1000);
                Felt(() =>
                {
                    if (volume < new ManikinGuidelines(templates[active]).VentilationDetection) return;
                    ventilationsFelt++;
                    Notify(Ventilation1Ml, new LittleEndian().U32(Now).U16(1000).U16(volume));
                    Notify(Ventilation5Ml, new LittleEndian().U32(Now).U16(1000).U8(volume / 5));
                    session?.AddVentilation(Now, volume, 1000);
                });
            }
            await Until(start + count * 1500);
        }

        // While a session runs without compressions, the seconds since the last one are sent each second.
        void CountInactivity()
        {
            lock (gate)
                if (state == 3 && IsOn && (Now - lastActivity) / 1000 is var seconds && seconds >= 1)
                {
                    inactive = true;
                    Notify(CompressionInactivity, new LittleEndian().U16((int)seconds));
                }
        }

        static Task Until(long time) => Task.Delay((int)Math.Max(0, time - Now));

        // The firmware update (the DFU library stand-in drives these): the library's own link keeps the manikin from
        // advertising; entering DFU mode resets it into its bootloader; the image it receives names its version, and
        // it restarts to run it.
        internal void BeginDfu() { lock (gate) dfuBusy = true; }
        internal void EndDfu() { lock (gate) dfuBusy = false; }

        internal void EnterBootloader()
        {
            lock (gate)
            {
                DropLinks(PeerTerminated);
                bootloader = true;
            }
        }

        internal void Install(string image)
        {
            var tokens = image.Replace(".zip", "").Split('_');
            var module = tokens[3].ToLowerInvariant();
            var version = string.Join(".", tokens.Skip(tokens[1] == "can" ? 5 : 4).Take(4));
            lock (gate)
            {
                DropLinks(PeerTerminated);
                bootloader = false;
                if (tokens[1] == "can")
                {
                    var index = modules.FindIndex(m => m.application == module);
                    if (index >= 0) modules[index] = (modules[index].node, module, version);
                }
                else if (IsResusci && module == "main") mainCpu = version;
                else firmware = version;
            }
        }

        // An official template: description [number, user defined, year, organization, region, age, day, month, year],
        // then the guidelines as SELDETO reads them.
        static Dictionary<Guid, byte[]> OfficialTemplate(int number, byte organization, byte region) => new Dictionary<Guid, byte[]>
        {
            [Zalrevel(0x250)] = new byte[] { (byte)number, 0, 0xDF, 0x07, organization, region, 0, 1, 1, 0xDF, 0x07 },
            [Zalrevel(0x232)] = new byte[] { 10, 0 },
            [Zalrevel(0x233)] = new byte[] { 50, 60, 0, 0 },
            [Zalrevel(0x234)] = new byte[] { 5, 0, 0 },
            [Zalrevel(0x235)] = new byte[] { 100, 120 },
            [Zalrevel(0x236)] = new byte[] { 70, 80, 80, 3, 10, 20, 30 },
            [Zalrevel(0x237)] = new byte[] { 30, 30, 30, 0 },
            [Zalrevel(0x238)] = new byte[] { 1 },
            [Zalrevel(0x239)] = new byte[] { 5, 0, 5, 0 },
            [Zalrevel(0x240)] = new byte[] { 50, 0 },
            [Zalrevel(0x241)] = new byte[] { 0xF4, 0x01, 0x58, 0x02 },
            [Zalrevel(0x242)] = new byte[] { 6, 12 },
            [Zalrevel(0x243)] = new byte[] { 0xF4, 0x01, 0xDC, 0x05 },
            [Zalrevel(0x244)] = new byte[] { 2, 2, 30, 0 },
            [Zalrevel(0x245)] = new byte[] { 5, 0, 5, 0 },
            [Zalrevel(0x246)] = new byte[] { 10 },
            [Zalrevel(0x247)] = new byte[] { 0, 5, 5 },
            [Zalrevel(0x255)] = new byte[] { 0x01, 0, 0, 0, 0x33, 0, 0, 0 },
            [Zalrevel(0x256)] = new byte[] { 0, 0, 0, 0 }
        };
    }

    // A characteristic as the app's client sees it, knowing which of several same-UUID services it is in.
    sealed class ManikinCharacteristic : BluetoothGattCharacteristic
    {
        internal ManikinCharacteristic(Guid id, GattProperty properties, int instance) : base(UUID.FromString(id.ToString()), properties) { Id = id; Instance = instance; }
        internal Guid Id { get; }
        internal int Instance { get; }
    }

    // The app's GATT client to a simulated manikin: each request is taken if Android would take it and answered
    // later through the app's callback.
    sealed class ManikinGatt : BluetoothGatt
    {
        readonly SimulatedManikin manikin;
        readonly List<BluetoothGattService> services;
        readonly HashSet<BluetoothGattCharacteristic> notifying = new HashSet<BluetoothGattCharacteristic>();
        bool discovered;

        internal ManikinGatt(SimulatedManikin manikin, BluetoothGattCallback callback) : base(manikin, callback)
        {
            this.manikin = manikin;
            services = manikin.Services();
        }

        internal new BluetoothGattCallback Callback => base.Callback;
        internal bool Connected, Closed;

        public override IList<BluetoothGattService> Services => discovered ? services : new List<BluetoothGattService>();

        public override void Disconnect() => manikin.Disconnect(this, GattStatus.Success);

        public override void Close()
        {
            Closed = true;
            manikin.Disconnect(this, GattStatus.Success);
        }

        public override bool DiscoverServices()
        {
            if (!Connected) return false;
            manikin.Post(this, c => { discovered = true; c.OnServicesDiscovered(this, GattStatus.Success); });
            return true;
        }

        public override bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!Connected || !(characteristic is ManikinCharacteristic m) || (m.Properties & GattProperty.Read) == 0) return false;
            manikin.Post(this, c =>
            {
                m.SetValue(manikin.Read(m.Id, m.Instance));
                c.OnCharacteristicRead(this, m, GattStatus.Success);
            });
            return true;
        }

        public override bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!Connected || !(characteristic is ManikinCharacteristic m) || (m.Properties & (GattProperty.Write | GattProperty.WriteNoResponse)) == 0) return false;
            var value = m.GetValue()?.ToArray() ?? new byte[0];
            manikin.Post(this, c =>
            {
                var status = GattStatus.Success;
                try { manikin.Write(m.Id, value); }
                catch (IndexOutOfRangeException) { status = GattStatus.InvalidAttributeLength; }
                c.OnCharacteristicWrite(this, m, status);
            });
            return true;
        }

        public override bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (notifying)
                if (enable) notifying.Add(characteristic);
                else notifying.Remove(characteristic);
            return true;
        }

        public override bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (!Connected || !(descriptor.Characteristic is ManikinCharacteristic m)) return false;
            var value = descriptor.GetValue()?.ToArray();
            manikin.Post(this, c =>
            {
                manikin.Subscribe(m.Id, value);
                c.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
            return true;
        }

        public override bool ReadRemoteRssi()
        {
            if (!Connected) return false;
            manikin.Post(this, c => c.OnReadRemoteRssi(this, manikin.Rssi, GattStatus.Success));
            return true;
        }

        // A notification reaches the app only for a characteristic it asked Android to notify.
        internal void Notify(Guid id, byte[] value)
        {
            var characteristic = services.SelectMany(s => s.Characteristics).OfType<ManikinCharacteristic>().FirstOrDefault(c => c.Id == id);
            bool wanted;
            lock (notifying) wanted = characteristic != null && notifying.Contains(characteristic);
            if (wanted)
                manikin.Post(this, c =>
                {
                    characteristic.SetValue(value);
                    c.OnCharacteristicChanged(this, characteristic);
                });
        }
    }
}
