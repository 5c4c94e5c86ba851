/*
 * Builds the end-of-session event payloads for CPR training, race and baby choking sessions. The
 * two CPR builders copy scoring statistics into a score data object and replace any percentage
 * above 100 with null. They add hand-position figures only for SimPad devices and ventilation
 * figures only for FifteenTwo and ThirtyTwo sessions. Finally they wrap the scores with
 * connection, configuration, session info and guideline sections. Training and race payloads
 * differ in where the total score and hint come from, in the moving-average mode they report, and
 * in a flow-fraction hint check that only the training path runs.
 */
using System;
using System.Collections.Generic;

using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;

using Newtonsoft.Json;

using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.PCL.JsonEventHub
{
	public static class TrainingSessionEventData
	{
		/// <summary>
		/// Takes the total score and the hint from sessionEvent.Scoring. The device supplies only
		/// the connect id, which is also passed to the error log.
		/// </summary>
		public static JsonEvents.CPREvents.DataModel.Data TrainingSessionEndData(SessionEvent sessionEvent, IDevice device)
		{
			// The hint is read once, so the value placed in the payload is the same value tested
			// by the flow-fraction check below.
			var hintOfImprovement = sessionEvent.Scoring.GetHintOfImprovement();
			var scoreData = new JsonEvents.CPREvents.DataModel.TrainingSessionScoreData()
			{
				ImprovementHint = EventLogHelper.GetImprovementHints(hintOfImprovement),
				TotalScorePercentage = sessionEvent.Scoring.TotalScore,
				CompressionScorePercentage = sessionEvent.Scoring.CompressionScore,
				CompressionCount = sessionEvent.Scoring.CompressionStatistics.NumberOfCompressions,
				CompressionsAdequateDepthPercentage = sessionEvent.Scoring.CompressionStatistics.PercentAdequateDepth,
				CompressionsTooShallowPercentage = sessionEvent.Scoring.CompressionStatistics.PercentTooShallowDepth,
				CompressionsTooDeepPercentage = sessionEvent.Scoring.CompressionStatistics.PercentTooDeepDepth,
				AverageCompressionDepthMm = sessionEvent.Scoring.CompressionStatistics.AverageCompressionDepth,
				CompressionsCompleteReleasePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsWithCompleteRelease,
				TooFastCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsTooFast,
				TooSlowCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsTooSlow,
				AverageCompressionRate = sessionEvent.Scoring.CompressionStatistics.AverageCompressionRate,
				AverageCompressionPerCycleCount = sessionEvent.Scoring.CompressionStatistics.AverageNumberOfCompressionsPerCycle,
				FlowFractionPercentage = sessionEvent.Scoring.CompressionStatistics.PercentHandsOnTime,
				AdequateCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentAdequateRate
			};

			// A rate percentage above 100 is treated as invalid and sent as null; for example, 104
			// becomes null while exactly 100 is kept. A value that is already null stays null,
			// because a lifted comparison with null is false.
			if(scoreData.TooFastCompressionRatePercentage > 100)
			{
				scoreData.TooFastCompressionRatePercentage = null;
			}
			if (scoreData.TooSlowCompressionRatePercentage > 100)
			{
				scoreData.TooSlowCompressionRatePercentage = null;
			}

			// The hand-position percentage is set only for SimPad devices. For any other device
			// the property keeps the default the model gives it.
			if (sessionEvent.DeviceType == BleConstants.DeviceType.SimPad)
			{
				scoreData.CompressionsWithCorrectHandPositionPercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsWithCorrectHandPosition;
				if (scoreData.CompressionsWithCorrectHandPositionPercentage > 100)
				{
					scoreData.CompressionsWithCorrectHandPositionPercentage = null;
				}
			}

			// Ventilation score, count, volume split and averages are filled only for FifteenTwo
			// and ThirtyTwo sessions.
			if (sessionEvent.SessionType == SessionType.FifteenTwo || sessionEvent.SessionType == SessionType.ThirtyTwo)
			{
				scoreData.VentilationScorePercentage = sessionEvent.Scoring.VentilationScore;
				scoreData.VentilationCount = sessionEvent.Scoring.VentilationStatistics.NumberOfVentilations;
				scoreData.VentilationsAdequateVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageAdequateVolume;
				scoreData.VentilationsTooLowVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageTooLowVolume;
				scoreData.VentilationsTooHighVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageTooHighVolume;

				// The three volume percentages get the same 100 ceiling as the rate fields. The
				// two averages below are copied without a range check.
				if (scoreData.VentilationsAdequateVolumePercentage > 100)
				{
					scoreData.VentilationsAdequateVolumePercentage = null;
				}
				if (scoreData.VentilationsTooLowVolumePercentage > 100)
				{
					scoreData.VentilationsTooLowVolumePercentage = null;
				}
				if (scoreData.VentilationsTooHighVolumePercentage > 100)
				{
					scoreData.VentilationsTooHighVolumePercentage = null;
				}

				scoreData.AverageVentilationVolumeMl = sessionEvent.Scoring.VentilationStatistics.AverageVolume;
				scoreData.AverageVentilationsPerCycleCount = sessionEvent.Scoring.VentilationStatistics.AverageNumberOfVentilationsPerCycle;
			}

			// A FlowFraction hint with hands-on time at exactly 100 is reported as an error. The
			// hint is removed from the payload and the reduction data is logged; a hands-on time
			// of 99 keeps the hint.
			if (hintOfImprovement == HintOfImprovement.FlowFraction && sessionEvent.Scoring.CompressionStatistics.PercentHandsOnTime == 100)
			{
				scoreData.ImprovementHint = null;
				LogErrorofIncorrectHintsofImprovement(device.ConnectId.ToString(), sessionEvent);
			}
			// The configuration section reports MovingAverageScoreMode Disabled together with the
			// session's planned duration. The info section carries the measured total time from
			// scoring.
			return new JsonEvents.CPREvents.DataModel.Data()
			{
				ManikinConnection = new JsonEvents.CPREvents.DataModel.ManikinConnection()
				{
					ManikinConnectId = device.ConnectId.ToString()
				},
				TrainingSessionConfiguration = new JsonEvents.CPREvents.DataModel.TrainingSessionConfiguration()
				{
					TrainingSessionExpectedDurationMs = sessionEvent.SessionTimeMS,
					TrainingProtocol = EventLogHelper.GetTrainingProtocol(sessionEvent.SessionType),
					MovingAverageScoreMode = Zalrevel.PCL.Common.JsonEventHub.Enums.MovingAverageScoreMode.Disabled.ToString()
				},
				TrainingSessionInfo = new JsonEvents.CPREvents.DataModel.TrainingSessionInfo()
				{
					TrainingSessionId = sessionEvent.Id,
					MeasuredTrainingSessionDurationSeconds = sessionEvent.Scoring.TotalTime
				},
				TrainingSessionScoreData = scoreData,
				TrainingSessionGuidelines = new JsonEvents.CPREvents.DataModel.TrainingSessionGuidelines()
				{
					IsTraining5InitialBreathsActive = sessionEvent.Use5PreVents,
				}
			};
		}

		/// <summary>
		/// Puts the session id, connect id, flow fraction and every reduction list entry into one
		/// JSON object. It then logs that object as an exception message under code HNTERR001.
		/// </summary>
		private static void LogErrorofIncorrectHintsofImprovement(string ManikinConnectId, SessionEvent sessionEvent)
		{
			var newValues = sessionEvent.Scoring.GetReductionList();
			var strNew = new Dictionary<string, string>()
				{
					{ "TrainingSessionId", sessionEvent.Id },
					{ "ManikinConnectId", ManikinConnectId },
					{ "FlowFractionPercentage", sessionEvent.Scoring.CompressionStatistics.PercentHandsOnTime.ToString() }
				};

			// Keys come from ToString of each reduction key. Dictionary.Add throws
			// ArgumentException if a key collides with one of the three fixed keys or with an
			// earlier entry.
			foreach (var newItem in newValues)
			{
				strNew.Add(newItem.Key.ToString(), newItem.Value.ToString());
			}
			var logevent = JsonConvert.SerializeObject(strNew);
			Log.Error("Error in hints of improvement", new Exception(logevent), "HNTERR001", true);
		}

		/// <summary>
		/// Uses the same mapping as TrainingSessionEndData, with three differences. The caller
		/// supplies the total score and the hint, no flow-fraction check is run, and the reported
		/// mode is SeldetoRaceMode.
		/// </summary>
		public static JsonEvents.CPREvents.DataModel.Data RaceSessionEndData(IDevice device, SessionEvent sessionEvent, double score, HintOfImprovement hint)
		{
			// Only the total score comes from the score argument; the compression and ventilation
			// scores still come from sessionEvent.Scoring.
			var scoreData = new JsonEvents.CPREvents.DataModel.TrainingSessionScoreData()
			{
				ImprovementHint = EventLogHelper.GetImprovementHints(hint),
				TotalScorePercentage = score,
				CompressionScorePercentage = sessionEvent.Scoring.CompressionScore,
				CompressionCount = sessionEvent.Scoring.CompressionStatistics.NumberOfCompressions,
				CompressionsAdequateDepthPercentage = sessionEvent.Scoring.CompressionStatistics.PercentAdequateDepth,
				CompressionsTooShallowPercentage = sessionEvent.Scoring.CompressionStatistics.PercentTooShallowDepth,
				CompressionsTooDeepPercentage = sessionEvent.Scoring.CompressionStatistics.PercentTooDeepDepth,
				AverageCompressionDepthMm = sessionEvent.Scoring.CompressionStatistics.AverageCompressionDepth,
				CompressionsCompleteReleasePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsWithCompleteRelease,
				TooFastCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsTooFast,
				TooSlowCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsTooSlow,
				AverageCompressionRate = sessionEvent.Scoring.CompressionStatistics.AverageCompressionRate,
				AverageCompressionPerCycleCount = sessionEvent.Scoring.CompressionStatistics.AverageNumberOfCompressionsPerCycle,
				FlowFractionPercentage = sessionEvent.Scoring.CompressionStatistics.PercentHandsOnTime,
				AdequateCompressionRatePercentage = sessionEvent.Scoring.CompressionStatistics.PercentAdequateRate
			};

			// Uses the same nulling rule as the training payload, so a rate above 100 is sent as
			// null.
			if (scoreData.TooFastCompressionRatePercentage > 100)
			{
				scoreData.TooFastCompressionRatePercentage = null;
			}
			if (scoreData.TooSlowCompressionRatePercentage > 100)
			{
				scoreData.TooSlowCompressionRatePercentage = null;
			}

			// Sets the hand position only for SimPad devices, capped at 100 like the rate fields.
			if (sessionEvent.DeviceType == BleConstants.DeviceType.SimPad)
			{
				scoreData.CompressionsWithCorrectHandPositionPercentage = sessionEvent.Scoring.CompressionStatistics.PercentCompressionsWithCorrectHandPosition;
				if (scoreData.CompressionsWithCorrectHandPositionPercentage > 100)
				{
					scoreData.CompressionsWithCorrectHandPositionPercentage = null;
				}
			}

			// Fills the ventilation fields only for FifteenTwo and ThirtyTwo sessions, with the
			// same cap on the three volume percentages.
			if (sessionEvent.SessionType == SessionType.FifteenTwo || sessionEvent.SessionType == SessionType.ThirtyTwo)
			{
				scoreData.VentilationScorePercentage = sessionEvent.Scoring.VentilationScore;
				scoreData.VentilationCount = sessionEvent.Scoring.VentilationStatistics.NumberOfVentilations;
				scoreData.VentilationsAdequateVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageAdequateVolume;
				scoreData.VentilationsTooLowVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageTooLowVolume;
				scoreData.VentilationsTooHighVolumePercentage = sessionEvent.Scoring.VentilationStatistics.PercentageTooHighVolume;

				if (scoreData.VentilationsAdequateVolumePercentage > 100)
				{
					scoreData.VentilationsAdequateVolumePercentage = null;
				}
				if (scoreData.VentilationsTooLowVolumePercentage > 100)
				{
					scoreData.VentilationsTooLowVolumePercentage = null;
				}
				if (scoreData.VentilationsTooHighVolumePercentage > 100)
				{
					scoreData.VentilationsTooHighVolumePercentage = null;
				}

				scoreData.AverageVentilationVolumeMl = sessionEvent.Scoring.VentilationStatistics.AverageVolume;
				scoreData.AverageVentilationsPerCycleCount = sessionEvent.Scoring.VentilationStatistics.AverageNumberOfVentilationsPerCycle;
			}

			// Builds the same envelope as the training payload, except for the SeldetoRaceMode
			// value.
			return new JsonEvents.CPREvents.DataModel.Data()
			{
				ManikinConnection = new JsonEvents.CPREvents.DataModel.ManikinConnection()
				{
					ManikinConnectId = device.ConnectId.ToString()
				},
				TrainingSessionConfiguration = new JsonEvents.CPREvents.DataModel.TrainingSessionConfiguration()
				{
					TrainingSessionExpectedDurationMs = sessionEvent.SessionTimeMS,
					TrainingProtocol = EventLogHelper.GetTrainingProtocol(sessionEvent.SessionType),
					MovingAverageScoreMode = Zalrevel.PCL.Common.JsonEventHub.Enums.MovingAverageScoreMode.SeldetoRaceMode.ToString()
				},
				TrainingSessionInfo = new JsonEvents.CPREvents.DataModel.TrainingSessionInfo()
				{
					TrainingSessionId = sessionEvent.Id,
					MeasuredTrainingSessionDurationSeconds = sessionEvent.Scoring.TotalTime
				},
				TrainingSessionScoreData = scoreData,
				TrainingSessionGuidelines = new JsonEvents.CPREvents.DataModel.TrainingSessionGuidelines()
				{
					IsTraining5InitialBreathsActive = sessionEvent.Use5PreVents,
				}
			};
		}

		/// <summary>
		/// Builds a choking payload from caller-supplied values only. It has no expected duration,
		/// takes its protocol from SessionType.Choking, and its score data holds just the cry and
		/// removed-object counts.
		/// </summary>
		public static JsonEvents.CPREvents.DataModel.Data BabyChokingSessionEndData(IDevice device, string sessionId, int durationSec, int cryCount, int foreignObjectsRemovedCount)
		{
			// Unlike the two CPR payloads, this one sets no guidelines section.
			return new JsonEvents.CPREvents.DataModel.Data()
			{
				ManikinConnection = new JsonEvents.CPREvents.DataModel.ManikinConnection()
				{
					ManikinConnectId = device.ConnectId.ToString()
				},
				TrainingSessionConfiguration = new JsonEvents.CPREvents.DataModel.TrainingSessionConfiguration()
				{
					TrainingSessionExpectedDurationMs = null,
					TrainingProtocol = EventLogHelper.GetTrainingProtocol(SessionType.Choking),
					MovingAverageScoreMode = Zalrevel.PCL.Common.JsonEventHub.Enums.MovingAverageScoreMode.Disabled.ToString()
				},
				TrainingSessionInfo = new JsonEvents.CPREvents.DataModel.TrainingSessionInfo()
				{
					TrainingSessionId = sessionId,
					MeasuredTrainingSessionDurationSeconds = durationSec
				},
				TrainingSessionScoreData = new JsonEvents.CPREvents.DataModel.TrainingSessionScoreData()
				{
					BabyCriesCount = cryCount,
					ForeignObjectsRemovedCount = foreignObjectsRemovedCount
				}
			};
		}
	}
}
