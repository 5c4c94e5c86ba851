/*
 * Another Person subtype, for students, with no members of its own.
 */
namespace SELDETO.PCL.Models
{
	public class Student : Person
	{
	}
}
