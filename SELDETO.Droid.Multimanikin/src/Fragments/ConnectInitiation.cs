using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Hardware;
using Android.Util;
using Java.Interop;
using SELDETO.Droid.Common;
using AndroidX.CardView.Widget;
using Android.Widget;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class ConnectInitiation
    {
        /// <summary>
        /// Initialize with information on the ongoing connection attempt
        /// </summary>
        /// <param name="deviceId">the deviceId attempting connection</param>
        /// <param name="dev">The device to connect with</param>
        /// <param name="overlayState">The state after connecting</param>
        public ConnectInitiation(Guid deviceId, DeviceCollection dev, Theme.OverlayState overlayState)
        {
            DeviceId = deviceId;
            Created = DateTime.UtcNow;
            this.DeviceCollection = dev;
            this.OverlayState = overlayState;
        }
        /// <summary>
        /// The deviceCollection belonging to the connect attempt.
        /// </summary>
        public DeviceCollection DeviceCollection { get; internal set; }

        /// <summary>
        /// The target deviceId.
        /// </summary>
        public Guid DeviceId { get; internal set; }
        /// <summary>
        /// The time the attempt was initiated. Used to determine the accuracy of the connection attempt. Stale attempts will not be honored.
        /// </summary>
        public DateTime Created { get; internal set; }
        /// <summary>
        /// The overlay state after the device has connected.
        /// </summary>
        public Theme.OverlayState OverlayState { get; set; }

        /// <summary>
        /// Connection attempt received too late, and will be ignored.
        /// </summary>
        /// <returns></returns>
        internal bool IsStaleConnectionAttempt() => (DateTime.UtcNow - Created).TotalSeconds > 15;     
    }
}
