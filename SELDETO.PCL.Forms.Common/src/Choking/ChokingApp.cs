/*
 * Runs a single infant choking page. It builds the view model on a service that wraps the
 * Bluetooth adapter, re-raises the view model's disconnect and exit events as its own, starts the
 * session and then shows the page.
 */
using System;
using Xamarin.Forms;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.PCL.Forms.Common.Choking
{
    public class ChokingApp : Application
    {
        public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnectedChokingPage;
        void RaiseChokingDisconnected(object s, DeviceConnectionEventArgs e) => DeviceDisconnectedChokingPage?.Invoke(s, e);

        public event EventHandler ExitChokingPage;
        void RaiseExitChokingPage(object s, EventArgs e) => ExitChokingPage?.Invoke(s, e);

        public ChokingApp(Zalrevel.PCL.Bluetooth.BLE.IAdapter adapter)
        {
            var viewModel = new ChokingInfantPageViewModel(new ChokingService(adapter));
            // The handlers are attached before the session starts, so events raised early still
            // reach this app's subscribers.
            viewModel.DeviceDisconnectedChokingPage += RaiseChokingDisconnected;
            viewModel.ExitChokingPage += this.RaiseExitChokingPage;
            viewModel.StartChokingSession();

            MainPage = new ChokingInfantPage()
            {
                BindingContext = viewModel
            };
        }
    }
}
