/*
 * Scroll view carrying a UserScrolledEvent handler, which the results page subscribes to so it can
 * detect user scrolls.
 */
using System;
using Xamarin.Forms;

namespace SELDETO.Race
{
    public class PodiumScrollView : ScrollView
    {
        public EventHandler UserScrolledEvent { get; set; }
    }
}
