using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.PCL.Bluetooth.BLE;
using Resource = SELDETO.Droid.Resource;

namespace SELDETO.Tests.Device
{
    /// <summary>
    /// Runs app code against the simulated manikins on the host's UI thread (the calling test's), as the app runs it.
    /// </summary>
    static class ManikinHost
    {
        /// <summary>Runs the UI thread until the job started on it is done, for at most a minute and a half.</summary>
        public static void Run(Func<Task> job)
        {
            Looper.PrepareMainLooper();
            HostScreen.AppAssembly = typeof(Resource).Assembly;
            if (Application.Context == null) new Application();
            var task = job();
            for (var waited = 0; !task.IsCompleted; waited += 20)
            {
                if (waited > 90000) throw new TimeoutException("The job did not finish");
                Looper.MainLooper.Run(20);
            }
            task.GetAwaiter().GetResult();
        }

        /// <summary>Scans with the app's adapter until the manikin is heard, then connects to it.</summary>
        public static async Task<IDevice> ConnectAsync(Adapter adapter, string name)
        {
            var heard = new TaskCompletionSource<IDevice>();
            EventHandler<DeviceDiscoveredEventArgs> discovered = (s, e) => { if (e.Device.DisplayName == name) heard.TrySetResult(e.Device); };
            adapter.DeviceDiscovered += discovered;
            await adapter.StartScanningForDevices(Guid.Empty);
            var device = await heard.Task;
            adapter.DeviceDiscovered -= discovered;
            adapter.StopScanningForDevices();
            return await adapter.ConnectToDeviceAsync(device);
        }
    }
}
