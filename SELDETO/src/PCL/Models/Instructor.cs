/*
 * A Person subtype for instructors that adds no members of its own.
 */
namespace SELDETO.PCL.Models
{
	public class Instructor : Person
	{
		public Instructor()
		{
		}
	}
}
