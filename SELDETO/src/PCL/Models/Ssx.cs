/*
 * Extends SaveableItem with a single added property that holds a string of XML.
 */
using Zalrevel.Common.PCL;

namespace SELDETO.PCL.Models
{
	public class Ssx : SaveableItem
	{
		public string Xml { get; set; }
	}
}
