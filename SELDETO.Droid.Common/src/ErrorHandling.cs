/*
 * Shows a message or error dialog through the given activity and logs errors. The dialog is a
 * DialogContinueCancel with one body line and a close button, shown through ShowNotification, so
 * it only appears while that activity is running.
 */
using System;
using Android.Content;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Droid.Common.Fragments;

namespace SELDETO.Droid.Common
{
	public static class ErrorHandling
    {
        /// <summary>
        /// A null activity skips the dialog but the error is still logged. The header reads "Error:
        /// " followed by errorId.
        /// </summary>
        public static void ShowErrorMessageAndLog(string text, Exception ex, BaseActionBarActivity sourceActivity, string errorId)
        {
            if (sourceActivity != null)
            {
                ShowMessage("Error: " + errorId, text, sourceActivity);
            }

            Log.Error(text, ex, errorId);
        }

        public static void ShowMessage(string header, string body, BaseActionBarActivity sourceActivity)
        {
            var dialog = new DialogContinueCancel(new[] { body }) { HeaderText = header, ShowCloseButton = true };
            sourceActivity.ShowNotification(dialog);
        }
    }
}
