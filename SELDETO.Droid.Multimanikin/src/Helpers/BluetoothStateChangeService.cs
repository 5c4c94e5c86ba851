/*
 * Listens for system broadcasts about the Bluetooth adapter switching power state and republishes
 * them as a simple On or Off value through the BluetoothStateChange event. A host activity
 * attaches the receiver with Register and detaches it with UnRegister; the constructor that takes
 * an activity registers at once. OnReceive folds the adapter's four power states into On or Off,
 * and isBluetoothOn gives a synchronous check of the same condition.
 */
using System;
using Android.Content;
using Android.Bluetooth;

namespace SELDETO.Droid.Multimanikin.Helpers
{
    public enum BluetoothState
    {
        On, Off, Connected, Disconnected
    }

    /// <summary>
    /// Carries the folded state to subscribers. The event is declared as a plain EventHandler, so
    /// handlers must cast the EventArgs to this type to read it.
    /// </summary>
    public class BluetoothStateEventArgs : EventArgs
    {
        public BluetoothState bluetoothState { get; set; }
        public BluetoothStateEventArgs(BluetoothState bluetoothState)
        {
            this.bluetoothState = bluetoothState;
        }
    }

    [BroadcastReceiver(Enabled = true, Exported = true)]
    public class BluetoothStateChangeService : BroadcastReceiver
    {
        /// <summary>
        /// Tracks whether this instance is currently registered. Repeated Register or UnRegister
        /// calls are then no-ops, instead of registering twice or unregistering a receiver that is
        /// not registered.
        /// </summary>
        private bool _registered = false;

        public event EventHandler BluetoothStateChange;

        public BluetoothStateChangeService()
        {
        }

        public BluetoothStateChangeService(BaseActionBarActivity mainActivity)
        {
            Register(mainActivity);
        }

        public void Register(BaseActionBarActivity mainActivity)
        {
            if (!_registered)
            {
                IntentFilter intentFilter = new IntentFilter(BluetoothAdapter.ActionStateChanged);
                mainActivity.RegisterReceiver(this, intentFilter);
                _registered = true;
            }
        }

        public void UnRegister(BaseActionBarActivity mainActivity)
        {
            if (_registered)
            {
                mainActivity.UnregisterReceiver(this);
                _registered = false;
            }
        }

        /// <summary>
        /// Returns false both when the device has no adapter and when the adapter is disabled, so
        /// callers cannot tell those two cases apart.
        /// </summary>
        public bool isBluetoothOn()
        {
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null)
            {
                //no bluetooth adapter device
                return false;
            }
            if (!adapter.IsEnabled)
            {
                return false;
            }
            return true;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            string action = intent.Action;
            if (action.Equals(BluetoothAdapter.ActionStateChanged))
            {
                // A missing extra yields -1, which falls to the default branch and reports Off.
                // Transitional states are rounded to where the adapter is heading; for example,
                // TurningOn reports On.
                int blueToothState = intent.GetIntExtra(BluetoothAdapter.ExtraState, -1);

                BluetoothState blueState = BluetoothState.Off;

                switch (blueToothState)
                {
                    case (int)State.TurningOn:
                        blueState = BluetoothState.On;
                        break;
                    case (int)State.On:
                        blueState = BluetoothState.On;
                        break;
                    case (int)State.Off:
                        blueState = BluetoothState.Off;
                        break;
                    case (int)State.TurningOff:
                        blueState = BluetoothState.Off;
                        break;
                    default:
                        blueState = BluetoothState.Off;
                        break;
                }
                BluetoothStateChange?.Invoke(this, new BluetoothStateEventArgs(blueState));
            }
        }
    }
}
