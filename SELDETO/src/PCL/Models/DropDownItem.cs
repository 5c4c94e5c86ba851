/*
 * One drop-down option: display text, integer value and selection flag.
 */
namespace SELDETO.PCL.Models
{
    public class DropDownItem
    {
        public string Text { get; set; }
        public int Value { get; set; }
        public bool Selected { get; set; }
    }
}
