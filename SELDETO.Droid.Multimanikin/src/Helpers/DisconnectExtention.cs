/*
 * Extension method that disconnects a manikin entry. It prefers writing a single byte to the
 * device's DeviceDisconnect characteristic, and falls back to the adapter's DisconnectDeviceAsync
 * when that characteristic or the whole characteristic list is absent. The connection state
 * decides the action: a CONNECTED device is disconnected, while one reporting NOT_CONNECTED (with
 * a characteristic list and the disconnect characteristic present) is removed from the
 * connected-manikin grid. Failures are logged under distinct codes and shown to the user in a
 * one-button dialog through the activity. On error paths the optional view helper's overlay is
 * hidden.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using System;
using Android.Views;
using SELDETO.Droid.Common.Fragments;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.PCL.Bluetooth.BLE;
using System.Threading.Tasks;


namespace SELDETO.Droid.Multimanikin.Helpers
{
    public static class DisconnectExtention
    {
        /// <summary>
        /// When device is null nothing is disconnected; dc only supplies the display name for the
        /// error dialog. The view helper may be null, and every use of it is guarded.
        /// </summary>
        public static async Task Disconnect(this DeviceCollection device, ConnectDetailActivity MasterActivity, MultiManikinConnectedViewHelper multimanikinconnectedviewhelper, IDevice dc=null)
        {
            // Built before the try so the outer catch can reuse it; the name part is empty when
            // device is null.
            var message = "There was a problem to disconnect the manikin:" + device?.DeviceName;
            try
            {
                if (device == null)
                {
                    var msg = "There was a problem to disconnect the manikin:" + dc?.DisplayName;
                    showDisconnectErrorDialog(msg, MasterActivity);
                    return;
                }
                if (device.Characteristics != null)
                {
                    var CharDeviceDisconnect = device.Characteristics.Find(x => x.ID == SELDETO.PCL.Common.SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceDisconnect);
                    if (CharDeviceDisconnect == null)
                    {
                        var msg = "There was a problem while disconnecting the manikin:" + device.DeviceName + " DeviceDisconnect Characteristic-" + SELDETO.PCL.Common.SeldetoConstants.Characteristic.ZalrevelDeviceService.DeviceDisconnect
                            + " is not found,so the native  Adapter.Current.DisconnectDeviceAsync called..";
                        Log.Error(MasterActivity.Resources.GetString(Resource.String.btn_disconnect_label), new Exception(msg), "CONFR201806194", null);
                        // After logging the missing characteristic, the adapter fallback runs only
                        // for a CONNECTED device; any other state ends the call with nothing else
                        // done.
                        if (device.ConnectionState == Theme.ConnectionState.CONNECTED)
                        {
                            await Adapter.Current.DisconnectDeviceAsync(device.Device);
                        }
                    }
                    else
                    {
                        if (device.ConnectionState == Theme.ConnectionState.CONNECTED)
                        {
                            byte[] disconnectMsg = { 0x01 };
                            try
                            {
                                var disconnectResult = await CharDeviceDisconnect.WriteAsync(disconnectMsg);
                                // Success of the write is judged only by the result's Error text
                                // being blank; a failed write is logged and reported but no
                                // adapter fallback is attempted.
                                if (!string.IsNullOrWhiteSpace(disconnectResult.Error))
                                {
                                    Log.Error(message, new Exception(disconnectResult.Error), "CONFR201806193", null);
                                    showDisconnectErrorDialog(message, MasterActivity);
                                    if (multimanikinconnectedviewhelper != null)
                                    {
                                        multimanikinconnectedviewhelper.hideOverlay();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(message, ex, "CONFR201806195", null);
                                // Rethrowing sends the exception to the outer catch, so a throwing
                                // write is logged twice (codes 5 then 1). It is then reported,
                                // retried through the adapter if still connected, and the overlay
                                // is hidden.
                                throw;
                            }
                        }
                        else if (device.ConnectionState == Theme.ConnectionState.NOT_CONNECTED)
                        {
                            if (multimanikinconnectedviewhelper != null)
                            {
                                multimanikinconnectedviewhelper.hideOverlay();
                                multimanikinconnectedviewhelper.ConnectedManikinAdapter.RemoveDevice(device);
                                multimanikinconnectedviewhelper.RedrawGrids();
                            }
                            var msg = "Looks like the device: " + device.DeviceName + " is already disconnected state";
                            Log.Error(msg, new Exception(msg), "CONFR201806192", null);
                        }

                    }
                }
                else if (device.ConnectionState == Theme.ConnectionState.CONNECTED)
                {
                    await Adapter.Current.DisconnectDeviceAsync(device.Device);
                }
            }
            catch (Exception ex)
            {
                Log.Error(message, ex, "CONFR01806191", null);
                showDisconnectErrorDialog(message, MasterActivity);
                if (device.ConnectionState == Theme.ConnectionState.CONNECTED)
                {
                    // An exception from this fallback call is not caught and propagates to the
                    // caller.
                    await Adapter.Current.DisconnectDeviceAsync(device.Device);
                }
                if (multimanikinconnectedviewhelper != null)
                {
                    multimanikinconnectedviewhelper.hideOverlay();
                }
            }

        }
        /// <summary>
        /// Shows msg as a statement dialog with a single middle button labelled with the localized
        /// OK text.
        /// </summary>
        private static void showDisconnectErrorDialog(string msg, ConnectDetailActivity _MasterActivity)
        {
            var message = new[] { msg };
            var dialog = new DialogContinueCancel(message)
            {
                ShowLeftButton = false,
                ShowRightButton = false,
                ShowMiddleButton = true,
                MiddleButtonText = SELDETOTranslation.AppResources.Localization.Ok,
                IsStatement = true
            };
            _MasterActivity.ShowNotification(dialog);
        }
    }
}
