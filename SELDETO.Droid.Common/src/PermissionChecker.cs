/*
 * Checks storage and location permissions through the permissions plugin.
 * CheckPermissionsAndAskIfMissing checks both and, if either is not granted, asks for both
 * together. It succeeds only if the answer grants both. HasStorageAccess only reads the current
 * storage status and never asks.
 */
using Zalrevel.PCL.Common.Helpers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SELDETO.Droid.Common
{
    public static class PermissionChecker
    {
        public static async Task<bool> HasStorageAccess()
        {
            var storageStatus = await PermissionsImplementation.Current.CheckPermissionStatusAsync(Permission.Storage);
            return storageStatus == PermissionStatus.Granted;
        }

        public static async Task<bool> CheckPermissionsAndAskIfMissing()
        {
            // Both checks start before either is awaited, so they run concurrently. Result is read
            // only after WhenAll, so reading it does not block.
            var storagePermissionCheck = PermissionsImplementation.Current.CheckPermissionStatusAsync(Permission.Storage);
            var locationPermissionCheck = PermissionsImplementation.Current.CheckPermissionStatusAsync(Permission.Location);

            await Task.WhenAll(storagePermissionCheck, locationPermissionCheck);

            if (storagePermissionCheck.Result != PermissionStatus.Granted || locationPermissionCheck.Result != PermissionStatus.Granted)
            {
                // Both permissions are requested even when only one is missing. A permission
                // absent from the returned dictionary counts as not granted. Example: storage
                // granted and location denied logs Storage "True" and Location "False", then
                // returns false.
                var missingPermissions = await PermissionsImplementation.Current.RequestPermissionsAsync(Permission.Storage, Permission.Location);

                var storagePermission = missingPermissions.ContainsKey(Permission.Storage) && missingPermissions[Permission.Storage] == PermissionStatus.Granted;
                var locationPermission = missingPermissions.ContainsKey(Permission.Location) && missingPermissions[Permission.Location] == PermissionStatus.Granted;

                if (!storagePermission || !locationPermission)
                {
                    Log.Info("Permissions was NOT granted", new Dictionary<string, string>() { { "Storage", storagePermission.ToString() }, { "Location", locationPermission.ToString() } }, nameof(CheckPermissionsAndAskIfMissing));
                    return false;
                }
            }

            return true;
        }
    }
}
