/*
 * Demographic entry: manikin name, separate female and male flags, optional birth year.
 */
namespace SELDETO.PCL.Models
{
	public class DemographicData
	{
		public string ManikinName { get; set; }

		public bool FemaleSelected { get; set; }

		public bool MaleSelected { get; set; }

		public int? YearOfBirth { get; set; }
	}
}
