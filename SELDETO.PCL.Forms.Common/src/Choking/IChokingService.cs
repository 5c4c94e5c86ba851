/*
 * Declares an asynchronous choking-session contract: callers start and end a session, switch auto
 * feedback on or off, list connected IDevice objects, address devices by Guid, and subscribe to
 * disconnect and cry events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public interface IChokingService
    {
        event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
        event EventHandler<IDevice> BabyCried;

        void DisableAutoFeedback();
        void EndChokingSession();
        IList<IDevice> GetConnectedBabies();
        Task InitChokingSession();
        Task EnableAutoFeedbackAsync();
        Task MakeBabyCry(Guid id);
        Task<bool> IsBatteryLow(Guid id);
    }
}
