/*
 * Decodes raw BLE characteristic payloads from the CPR device into ints, floats, enums, bools and
 * strings, with one static reader per field. Each nested class matches one payload kind
 * (completion events, battery, authentication, scoring, statistics, episode timing, device
 * information) and holds its byte offsets. Reading is left to ByteParserHelper's U8/U16/U32/float
 * readers, so the offset and width in each method are the whole layout. No state is kept, so calls
 * may come in any order. A few readers pick a layout by payload length or by characteristic Guid,
 * and a few map null, absent or sentinel input to 0, Low, Unknown or an empty string.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.BLE.Authentication;
using SELDETO.PCL.Models;
using System;
using System.Linq;
using Zalrevel.Common.PCL;

namespace SELDETO.PCL.Common
{
    /// <summary>
    /// The outer class holds only the two shared helpers; knowledge of each payload lives in the
    /// nested classes.
    /// </summary>
    public static class ByteParser
    {
        /// <summary>
        /// Turns each byte into the char with the same code (0–255), so ASCII text comes through
        /// unchanged but a multi-byte UTF-8 sequence becomes several separate characters rather
        /// than being decoded. An empty array yields string.Empty from the Aggregate seed. A null
        /// array reaches Aggregate, which throws, so callers check for null first.
        /// </summary>
        private static string GetStringFromBytes(byte[] value)
        {
            return value.Aggregate(string.Empty, (current, b) => current + ((char)b).ToString());
        }

        /// <summary>
        /// Returns the four bytes of value in the host's byte order, as BitConverter.IsLittleEndian
        /// reports it; on a little-endian host 300 becomes { 0x2C, 0x01, 0x00, 0x00 }.
        /// </summary>
        public static byte[] GetBytes(int value)
        {
            return BitConverter.GetBytes(value);
        }

        /**
         * 
         * CPR SERVICE
         * 
         * **/

        public class CompressionCompletedEvent
        {
            /// <summary>
            /// Compression-completed payload: start time as four bytes at 0–3, two-byte time to
            /// peak at 4–5, one-byte depth at 6, two-byte time to stop at 7–8, one-byte rate at 9,
            /// release flag at 10 and hand position at 11, so a full event is at least 12 bytes.
            /// The unsigned start time is cast to int, so in the default unchecked context values
            /// above int.MaxValue come out negative.
            /// </summary>
            public static int GetStartTime(byte[] value)
            {
                return (int)(ByteParserHelper.GetU32(value, 0));
            }

            public static int GetTimeToPeakField(byte[] value)
            {
                return (ByteParserHelper.GetU16(value, 4));
            }

            public static int GetMaxDepth(byte[] value)
            {
                return (ByteParserHelper.GetU8(value, 6));
            }

            public static int GetTimeToStopField(byte[] value)
            {
                return (ByteParserHelper.GetU16(value, 7));
            }

            public static int GetRate(byte[] value)
            {
                return (ByteParserHelper.GetU8(value, 9));
            }

            public static bool GetIncompleteRelease(byte[] value)
            {
                // Any non-zero byte counts as true: 1 and 2 both give true, and only 0 gives
                // false.
                return Convert.ToBoolean(ByteParserHelper.GetU8(value, 10));
            }

            public static int GetHandPosition(byte[] value)
            {
                return (ByteParserHelper.GetU8(value, 11));
            }
        }

        public class VentilationCompletedEvent
        {
            /// <summary>
            /// One byte at offset 6 in steps of five, so a raw 90 becomes 450 and the largest
            /// reachable volume is 255 × 5 = 1275.
            /// </summary>
            public static int GetVolume(byte[] value)
            {
                return (ByteParserHelper.GetU8(value, 6)) * 5;
            }

            /// <summary>
            /// Picks the encoding from the characteristic the payload came from. When serviceID
            /// equals SeldetoConstants' VentilationCompleteEvent1Ml, the volume is two bytes at 6–7
            /// taken as they are (up to 65535). Every other Guid falls back to the one-byte ×5 form
            /// used by the overload above. Both branches log the value before returning it, so the
            /// payload is read twice.
            /// </summary>
            public static int GetVolume(byte[] value, Guid serviceID)
            {
                if(serviceID == SeldetoConstants.Characteristic.VentilationService.VentilationCompleteEvent1Ml)
                {
                    Zalrevel.PCL.Common.Helpers.Log.Debug("Ventilation Score based on 1 ML " + (ByteParserHelper.GetU16(value, 6)).ToString(), "GetVolume");
                    return (ByteParserHelper.GetU16(value, 6));
                }
                else
                {
                    Zalrevel.PCL.Common.Helpers.Log.Debug("Ventilation Score based on old 5 ML " + ((ByteParserHelper.GetU8(value, 6)) * 5).ToString(), "GetVolume");
                    return (ByteParserHelper.GetU8(value, 6)) * 5;
                }

            }
        }

        public class CompressionInactivityTime
        {
            public static int GetInactivitySeconds(byte[] value)
            {
                // Two bytes at offsets 0–1, so the reported value tops out at 65535.
                return (ByteParserHelper.GetU16(value, 0));
            }
        }

        public class CompressionWave
        {
            /// <summary>
            /// Only offset 4 is read; bytes 0–3 of the wave payload are skipped here.
            /// </summary>
            public static int GetWaveDepth(byte[] value)
            {
                return (ByteParserHelper.GetU8(value, 4));
            }
        }

        /**
         * 
         * BATTERY SERVICE
         * 
         * **/

        public class BatteryService
        {
            /// <summary>
            /// A null payload is reported as Low rather than throwing. For a KWcpr device the raw
            /// byte is rescaled with integer math before the same &gt; 10 test: raw 1 gives 100 /
            /// 15 = 6 (Low) and raw 2 gives 200 / 15 = 13 (High), so every KWcpr reading of 2 or
            /// more is High. A null device or any other device type compares the raw byte directly,
            /// so 10 is Low and 11 is High.
            /// </summary>
            public static BleConstants.BatteryLevel GetBatteryStatus(IDevice device, byte[] value)
            {
                if (value == null)
                {
                    return Zalrevel.PCL.Bluetooth.BLE.BleConstants.BatteryLevel.Low;
                }
                var batteryStatus = ByteParserHelper.GetU8(value, 0);
                //8 = kwego
                if(device != null && device.ManufacturerData.DeviceType == BleConstants.DeviceType.KWcpr)
                {
                    //levels reported varies between 0-15 for kwego usb
                    //we colapse this to a boolean
                    if (batteryStatus * 100 / 15 > 10)
                        return Zalrevel.PCL.Bluetooth.BLE.BleConstants.BatteryLevel.High;
                    else
                        return Zalrevel.PCL.Bluetooth.BLE.BleConstants.BatteryLevel.Low;
                }
                else
                {
                    if (batteryStatus > 10)
                        return Zalrevel.PCL.Bluetooth.BLE.BleConstants.BatteryLevel.High;
                    else
                        return Zalrevel.PCL.Bluetooth.BLE.BleConstants.BatteryLevel.Low;
                }
                
                
            }
        }

        /**
         * 
         * AUTHENTICATION SERVICE
         * 
         * **/

        public class AuthenticationService
        {
            /// <summary>
            /// A null payload becomes Unknown. Otherwise the first byte is cast straight to
            /// AuthenticationStatus, and a byte with no matching member still yields that numeric
            /// enum value, since C# casts don't check membership.
            /// </summary>
            public static AuthenticationStatus GetAuthenticationStatus(byte[] value)
            {
                if (value == null)
                {
                    return Zalrevel.PCL.BLE.Authentication.AuthenticationStatus.Unknown;
                }
                return (AuthenticationStatus)ByteParserHelper.GetU8(value, 0);
            }
        }

        /// <summary>
        /// Layout of the scoring payload: byte 0 holds session-type flags and 1 the total score.
        /// Offset 2 holds the compression score with its reductions at 3–11, 12 the ventilation
        /// score with its reductions at 13–17, and 18–19 optional pre-ventilation reductions. The
        /// two-byte ventilation totals sit at offsets the caller supplies. Only some readers take a
        /// startPosition, so moving one field shifts none of the others.
        /// </summary>
        public class Scoring  
        {
            /// <summary>
            /// Only bits 0 and 1 of the first byte are tested, and higher bits are ignored. Both
            /// bits set (0x03 or 0x07) gives ThirtyTwo. Bit 0 alone (0x01, 0x05) gives
            /// CompressionsOnly, as do bit 1 alone (0x02) and neither bit (0x00). An empty or null
            /// array throws when value[0] is read.
            /// </summary>
            public static SessionType GetSessionType(byte[] value)
            {
                var bit0Value = GetBit(value[0], 0);
                var bit1Value = GetBit(value[0], 1);

                //0 = cprOnly
                //1 = compessionsAndVentilations
                //2-7 = RFU
                if (bit0Value == true && bit1Value == false)
                {
                    return SessionType.CompressionsOnly;
                }
                else if(bit1Value == true && bit0Value == true)
                {
                    //here customer can add new support for adult / kid / infant
                    //for now, we only return ThirtyTwo
                    return SessionType.ThirtyTwo;
                }
                else
                {
                    // CompressionOnly default
                    return SessionType.CompressionsOnly;
                }                
            }

            /// <summary>
            /// Masks with 1 shifted left by pos, so GetBit(0x06, 1) tests 0x06 &amp; 0x02 = 0x02
            /// and returns true. Positions 0–7 cover a byte. C# keeps only the low five bits of an
            /// int shift count, so pos 32 tests bit 0 again.
            /// </summary>
            public static bool GetBit(byte aByte, int pos)
            {
                return (aByte & (1 << pos)) != 0;
            }

            /// <summary>
            /// Reads one byte, by default at offset 1, right after the flag byte.
            /// </summary>
            public static int GetTotalScore(byte[] recievedScoring, int startPosition = 1)
            {
                return ByteParserHelper.GetU8(recievedScoring, startPosition);
            }

            /// <summary>
            /// Compression part of the scoring payload: the score at offset 2, followed by one-byte
            /// reductions at offsets 3 to 11.
            /// </summary>
            public static class Compressions
            {
                public static int GetScore(byte[] recievedScoring)
                {
                    //index 2
                    //start value is 100
                    return ByteParserHelper.GetU8(recievedScoring, 2);
                }

                public static int GetFlowFractionScoreReduction(byte[] recievedScoring, int startPosition = 3)
                {
                    //index 3
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetIncompleteReleaseScoreReduction(byte[] recievedScoring,int startPosition =  4)
                {
                    //index 4
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetDepthScoreReduction(byte[] recievedScoring, int startPosition = 5)
                {
                    //index 5
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetDeepDepthScoreReduction(byte[] recievedScoring, int startPosition = 6)
                {
                    //index 6
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                /// <summary>
                /// Unlike most of its neighbours this reader takes no startPosition, so it always
                /// reads offset 7 even when a caller shifts the others.
                /// </summary>
                public static int GetStrokeLengthScoreReduction(byte[] recievedScoring)
                {
                    //index 7
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, 7);
                }

                public static int GetTooLowRateScoreReduction(byte[] recievedScoring, int startPosition = 8)
                {
                    //index 8
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetTooHighRateScoreReduction(byte[] recievedScoring, int startPosition = 9)
                {
                    //index 9
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetWrongHandPositionScoreReduction(byte[] recievedScoring)
                {
                    //index 10
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, 10);
                }

                public static int GetCyclesScoreReduction(byte[] recievedScoring)
                {
                    //index 11
                    //how percent are reducing compression score
                    return ByteParserHelper.GetU8(recievedScoring, 11);
                }
            }

            /// <summary>
            /// Ventilation part of the scoring payload: score at 12, reductions at 13–17, and
            /// pre-ventilation reductions at 18–19 that shorter payloads leave out.
            /// </summary>
            public static class Ventilations
            {
                public static int GetScore(byte[] recievedScoring, int startPosition = 12)
                {
                    //index 12
                    //start value is 100
                    return ByteParserHelper.GetU8(recievedScoring, startPosition);
                }

                public static int GetTooLittleVolumeScoreReduction(byte[] recievedScoring)
                {
                    //index 13
                    //how percent are reducing ventilation score
                    return ByteParserHelper.GetU8(recievedScoring, 13);
                }

                public static int GetTooMuchVolumeScoreReduction(byte[] recievedScoring)
                {
                    //index 14
                    //how percent are reducing ventilation score
                    return ByteParserHelper.GetU8(recievedScoring, 14);
                }

                public static int GetRateTooSlowScoreReduction(byte[] recievedScoring)
                {
                    //index 15
                    //how percent are reducing ventilation score
                    return ByteParserHelper.GetU8(recievedScoring, 15);
                }

                public static int GetRateTooFastScoreReduction(byte[] recievedScoring)
                {
                    //index 16
                    //how percent are reducing ventilation score
                    return ByteParserHelper.GetU8(recievedScoring, 16);
                }

                public static int GetVentCyclesScoreReduction(byte[] recievedScoring)
                {
                    //index 17
                    //how percent are reducing ventilation score
                    return ByteParserHelper.GetU8(recievedScoring, 17);
                }

                /// <summary>
                /// Index 18 needs a 19-byte payload, and anything shorter returns 0. A 0 here
                /// therefore means either no reduction or no such field.
                /// </summary>
                public static int GetPreVentsTooFewScoreReduction(byte[] recievedScoring)
                {
                    if (recievedScoring.Length < 19)
                    {
                        return 0;
                    }

                        //index 18
                        //how percent are reducing ventilation score
                        return ByteParserHelper.GetU8(recievedScoring, 18);
                }

                /// <summary>
                /// Same guard one byte further on: offset 19 needs 20 bytes. A 19-byte payload
                /// gives 0 here while the reader above still returns a value.
                /// </summary>
                public static int GetPreVentsTooManyScoreReduction(byte[] recievedScoring)
                {
                    if (recievedScoring.Length < 20)
                    {
                        return 0;
                    }

                        //index 19
                        //how percent are reducing ventilation score
                        return ByteParserHelper.GetU8(recievedScoring, 19);
                }

                /// <summary>
                /// Two bytes at an offset the caller must supply. This and GetTotalVentilations
                /// have identical bodies and differ only in the offset passed.
                /// </summary>
                public static int TotalVentilationsWithAdequateVolume(byte[] recievedScoring, int startPosition)
                {
                    return ByteParserHelper.GetU16(recievedScoring, startPosition);
                }

                public static int GetTotalVentilations(byte[] recievedScoring, int startPosition)
                {
                    return ByteParserHelper.GetU16(recievedScoring, startPosition);
                }
            }
        }

        /// <summary>
        /// Readers for the statistics payloads, one nested class per payload. Each payload is read
        /// from offset 0 unless a startPosition or startPoint is passed for its first field.
        /// </summary>
        public class Statistics
        {
            /// <summary>
            /// General compression statistics come in two layouts, chosen by payload length. Longer
            /// than 12 bytes, the two-byte fields are count at 0, cycles at 2, average per cycle at
            /// 4, min at 6, max at 8, inactivity periods at 10, error-free count at 12 and hands-on
            /// time at 14, with the one-byte percent hands-on at 16. Up to 12 bytes, the per-cycle
            /// fields are absent. Inactivity, error-free count, hands-on time and percent then move
            /// down by six, to 4, 6, 8 and 10.
            /// </summary>
            public static class GeneralCompression
            {
                public static int GetNumberOfCompressions(byte[] recievedStatistics, int startPosition = 0)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, startPosition);
                }

                public static int GetNumberofCompressionCycles(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, 2);
                }

                public static int GetAverageNumberOfCompressionsPerCycle(byte[] recievedStatistics)
                {
                    // Short payloads carry no per-cycle average, so 0 is returned instead of
                    // reading the inactivity count that sits at offset 4 there.
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 4);
                    }
                    else
                    {
                        return 0;
                    }
                }

                public static int GetMinNumberOfCompressionsPerformedInACycle(byte[] recievedStatistics)
                {
                    if (recievedStatistics.Length > 12)
                    {
                        // 65535 (ushort.MaxValue) is treated as having no value and also yields 0,
                        // so a raw 12 returns 12 but 0xFFFF returns 0.
                        ushort minCount = ByteParserHelper.GetU16(recievedStatistics, 6);
                        if(minCount < ushort.MaxValue)
                        {
                            return minCount;
                        }
                    }
                    
                    return 0;
                }

                public static int GetMaxNumberOfCompressionsPerformedInACycle(byte[] recievedStatistics)
                {
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 8);
                    }
                    else
                    {
                        return 0;
                    }
                }

                public static int GetNumberOfInactivityPeriods(byte[] recievedStatistics)
                {
                    // In a 17-byte payload this reads offsets 10–11; in an 11-byte one it reads
                    // offsets 4–5.
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 10);
                    }
                    else
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 4);
                    }
                }

                public static int GetNumberofCompressionsWithNoErrors(byte[] recievedStatistics)
                {
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 12);
                    }
                    else
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 6);
                    }
                }

                public static int GetHandsOnTime(byte[] recievedStatistics)
                {
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 14);
                    }
                    else
                    {
                        return ByteParserHelper.GetU16(recievedStatistics, 8);
                    }
                }

                public static int GetPercentHandsOnTime(byte[] recievedStatistics)
                {
                    // The percentage is a single byte, so it is read as U8 where its neighbours
                    // are U16.
                    if (recievedStatistics.Length > 12)
                    {
                        return ByteParserHelper.GetU8(recievedStatistics, 16);
                    }
                    else
                    {
                        return ByteParserHelper.GetU8(recievedStatistics, 10);
                    }
                }
            }

            public static class HandsPosition
            {
                public static int GetPercentCompressionsWithCorrectHandPosition(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 0);
                }
            }

            /// <summary>
            /// Depth statistics: a one-byte average at startPoint (default 0), then a float at 1.
            /// The next field starts at 5, leaving 1–4 for the float, and one-byte percentages
            /// follow at 5–8. Only the average honours startPoint; the rest always use fixed
            /// offsets.
            /// </summary>
            public static class Depth
            {
                public static int GetAverageCompressionDepth(byte[] recievedStatistics, int startPoint = 0)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, startPoint);
                }

                public static float GetStandardDeviationCompressionDepth(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetFloat(recievedStatistics, 1);
                }

                public static int GetPercentAdequateDepth(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 5);
                }

                public static int GetPercentTooShallowDepth(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 6);
                }

                public static int GetPercentTooDeepDepth(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 7);
                }

                public static int GetPercentCompressionsWithCompleteRelease(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 8);
                }
            }

            /// <summary>
            /// Same shape as Depth without the release field: average at startPosition, float at 1
            /// and percentages at 5–7. Only the average can be moved.
            /// </summary>
            public static class Rate
            {
                public static int GetAverageCompressionRate(byte[] recievedStatistics, int startPosition = 0)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, startPosition);
                }

                public static float GetStandardDeviationCompressionRate(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetFloat(recievedStatistics, 1);
                }

                public static int GetPercentAdequateRate(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 5);
                }

                public static int GetPercentCompressionsTooSlowRate(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 6);
                }

                public static int GetPercentCompressionsTooFastRate(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 7);
                }
            }

            /// <summary>
            /// Six consecutive two-byte fields at offsets 0–10, so a full payload is 12 bytes. Only
            /// the ventilation count accepts a different start.
            /// </summary>
            public static class GeneralVentilation
            {
                public static int GetNumberOfVentilations(byte[] recievedStatistics, int startPoint = 0)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, startPoint);
                }

                public static int GetNumberOfVentilationCycles(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, 2);
                }

                public static int GetAverageNumberVentilationsPerCycle(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, 4);
                }

                public static int GetMinNumberVentilationsInACycle(byte[] recievedStatistics)
                {
                    // 0xFFFF becomes 0 here, as in the compression minimum. Unlike that reader, no
                    // length test chooses between layouts.
                    ushort minCount = ByteParserHelper.GetU16(recievedStatistics, 6);
                    if (minCount < ushort.MaxValue)
                    {
                        return minCount;
                    }

                    return 0;
                }

                public static int GetMaxNumberOfVentilationsInACycle(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, 8);
                }

                public static int GetAverageInflationTime(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, 10);
                }
            }

            /// <summary>
            /// Volume statistics: a two-byte average at startPosition (default 0), a float at 2
            /// occupying 2–5, then one-byte percentages at 6–8. NumberOfVentsWithAdequateVolume has
            /// no default and reads two bytes wherever the caller points.
            /// </summary>
            public static class VentilationVolume
            {
                public static int GetAverageVolume(byte[] recievedStatistics, int startPosition = 0)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, startPosition);
                }

                public static float GetStandardDeviationOnVolume(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetFloat(recievedStatistics, 2);
                }

                public static int GetPercentAdequateVolume(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 6);
                }

                public static int GetPercentTooLowVolume(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 7);
                }

                public static int GetPercentTooHighVolume(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 8);
                }

                public static int NumberOfVentsWithAdequateVolume(byte[] recievedStatistics, int startPosition)
                {
                    return ByteParserHelper.GetU16(recievedStatistics, startPosition);
                }

            }

            public static class PreVentilations
            {
                /// <summary>
                /// A single byte at offset 0, so counts above 255 cannot be represented.
                /// </summary>
                public static int NumberOfPreVentilations(byte[] recievedStatistics)
                {
                    return ByteParserHelper.GetU8(recievedStatistics, 0);
                }

            }

        }

        /// <summary>
        /// Episode timing: start at 0–3, stop at 4–7 and duration at 8–11 by default, each four
        /// bytes cast to int. Duration is read from the payload rather than computed as stop minus
        /// start, so the two can be checked against each other.
        /// </summary>
        public static class EpisodeDuration
        {
            public static int StartTimeStamp(byte[] recievedBytes)
            {
                return (int)(ByteParserHelper.GetU32(recievedBytes, 0));
            }

            public static int StopTimeStamp(byte[] recievedBytes)
            {
                return  (int)(ByteParserHelper.GetU32(recievedBytes, 4));
            }

            public static int Duration(byte[] recievedBytes, int startPosition = 8)
            {
                return  (int)(ByteParserHelper.GetU32(recievedBytes, startPosition));
            }

        }

        public static class DeviceInformationService
        {
            /// <summary>
            /// A null payload gives string.Empty before GetStringFromBytes could throw. Other bytes
            /// map one to one onto chars, so { 0x31, 0x2E, 0x30 } yields "1.0".
            /// </summary>
            public static string GetFirmwareRevisionString(byte[] value)
            {
                if (value == null)
                    return string.Empty;
                else
                    return GetStringFromBytes(value);
            }

            /// <summary>
            /// Same handling as the firmware string: null becomes empty and bytes map to chars one
            /// by one. Any trailing zero bytes stay in the result as '\0' characters.
            /// </summary>
            public static string GetSerialNumberString(byte[] value)
            {
                if (value == null)
                    return string.Empty;
                else
                    return GetStringFromBytes(value);
            }
        }
    }
}
