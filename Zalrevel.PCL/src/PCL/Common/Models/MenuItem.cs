/*
 * Plain data for one menu entry: its icon, label, numeric value and enabled flag.
 */
using Zalrevel.PCL.Common.Helpers;

namespace Zalrevel.PCL.Common.Models
{
    public class MenuItem
    {
        public Icon FontIcon { get; set; }
        public string Text{ get; set; }
        public int Value { get; set; }
        public bool Enabled { get; set; }
    }
}
