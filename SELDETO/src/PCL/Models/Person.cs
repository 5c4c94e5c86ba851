/*
 * A named person whose Name setter raises a change notification for bindings.
 */
using Zalrevel.Common.PCL;

namespace SELDETO.PCL.Models
{
	public class Person : NotifyPropertyChanged
	{
		private string _name;
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
				OnPropertyChanged("Name");
			}
		}
	}
}
