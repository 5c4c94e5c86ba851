/*
 * Round-trips guideline settings through their byte form. A description read from manikin bytes,
 * then marked user-defined and serialized, reads back with the same fields and today's date as
 * Modified. The default compression depth keeps its limits, and a compression count set for
 * fifteen-two keeps all three of its counts.
 */
using System;
using SELDETO.Guidelines;
using SELDETO.Guidelines.Compression;
using Xunit;

namespace SELDETO.Tests.Core
{
    public class GuidelinesTests
    {
        [Fact]
        public void DescriptionWrittenBackToTheManikinReadsTheSame()
        {
            // The first two bytes, 3 and 0, give number 3 little-endian. Bytes 0xDF 0x07 are
            // 0x07DF = 2015, the year asserted below, and the next three bytes are the
            // organization, region and patient age type.
            byte[] fromManikin = { 3, 0, 0xDF, 0x07, (byte)Organization.AHA, (byte)GeographicRegion.EU, (byte)PatientAgeType.Child, 1, 1, 0xDF, 0x07 };
            var description = (GuidelinesDescription)GuidelinesDescription.Default.Deserialize(fromManikin);
            // The flag is set only after reading, so seeing it in the read-back shows that
            // Serialize writes it.
            description.IsUserDefined = true;

            var readBack = (GuidelinesDescription)GuidelinesDescription.Default.Deserialize(description.Serialize());

            Assert.Equal(3, readBack.Number);
            Assert.True(readBack.IsUserDefined);
            Assert.Equal(2015, readBack.Year);
            Assert.Equal(Organization.AHA, readBack.Organization);
            Assert.Equal(GeographicRegion.EU, readBack.GeographicRegion);
            Assert.Equal(PatientAgeType.Child, readBack.PatientAgeType);
            Assert.Equal(DateTime.Now.Date, readBack.Modified);

            // Here 0xE4 0x07 is 0x07E4 = 2020, a second year that must survive the round trip.
            var year2020 = (GuidelinesDescription)GuidelinesDescription.Default.Deserialize(new byte[] { 3, 0, 0xE4, 0x07, 0, 0, 0, 1, 1, 0xE4, 0x07 });
            Assert.Equal(2020, ((GuidelinesDescription)GuidelinesDescription.Default.Deserialize(year2020.Serialize())).Year);
        }

        [Fact]
        public void DefaultCompressionDepthWrittenToTheManikinReadsTheSame()
        {
            var readBack = (CompressionDepthGuideline)CompressionDepthGuideline.Default.Deserialize(CompressionDepthGuideline.Default.Serialize());

            Assert.Equal(CompressionDepthGuideline.Default.CompressionDepthLimitsMm.Lower, readBack.CompressionDepthLimitsMm.Lower);
            Assert.Equal(CompressionDepthGuideline.Default.CompressionDepthLimitsMm.Upper, readBack.CompressionDepthLimitsMm.Upper);
        }

        [Fact]
        public void CompressionCountWrittenForFifteenTwoReadsTheSame()
        {
            // The values read from 30, 30, 30, 0 are overwritten, so the 15, 15 and 300 read back
            // can only come from Serialize. Because 300 does not fit in one byte, the minimum for
            // compressions-only must be written with more than eight bits.
            var guideline = (CompressionCountBaseGuideline)CompressionCountBaseGuideline.Default.Deserialize(new byte[] { 30, 30, 30, 0 });
            guideline.NumberOfCompressionsPerCycleForSingleRescuerCPR = 15;
            guideline.NumberOfCompressionsPerCycleForTwoRescuerCPR = 15;
            guideline.MinimumNumberOfCompressionsPerCycleForCompressionsOnly = 300;

            var readBack = (CompressionCountBaseGuideline)guideline.Deserialize(guideline.Serialize());

            Assert.Equal(15, readBack.NumberOfCompressionsPerCycleForSingleRescuerCPR);
            Assert.Equal(15, readBack.NumberOfCompressionsPerCycleForTwoRescuerCPR);
            Assert.Equal(300, readBack.MinimumNumberOfCompressionsPerCycleForCompressionsOnly);
        }
    }
}
