/*
 * Groups demographic entries under a session ID; the constructor starts the list empty, and
 * SynchronizedDate is null until set.
 */
using System;
using System.Collections.Generic;

namespace SELDETO.PCL.Models
{
	public class DemographicsDataSet
	{
		public string SessionId { get; set; }

		public DateTime? SynchronizedDate { get; set; }

		public DemographicsDataSet()
		{
			DemographicsData = new List<DemographicData>();
		}
		public List<DemographicData> DemographicsData { get; set; }
	}
}
