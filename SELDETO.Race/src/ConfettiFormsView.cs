/*
 * Confetti view whose Throw runs the assigned Animate action, and does nothing when none is set.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.Race
{
    public class ConfettiFormsView : ContentView
    {
        public Action Animate { get; set; }

        public void Throw()
        {
            Animate?.Invoke();
        }
    }
}
