/*
 * Converts the guideline description characteristic between its byte payload and properties:
 * number, user-defined flag, year, organization, region, patient age type and modification date.
 * Deserialize reads fixed offsets, and Serialize writes the same 11-byte layout back, stamping the
 * current local date as the modification date.
 */
using System;
using Zalrevel.Common.PCL;
using SELDETO.PCL.Common;

namespace SELDETO.Guidelines
{
    public class GuidelinesDescription : BaseCharacteristic
    {
        /// <summary>
        /// Preset instance: number 0, year 2015, not user defined, modified 1 January 2015;
        /// GuidelinesProvider passes it when reading the characteristic.
        /// </summary>
        public static GuidelinesDescription Default = new GuidelinesDescription();

        private GuidelinesDescription()
        {
            Number = 0;
            Year = 2015;
            IsUserDefined = false;
            Organization = Organization.ERC;
            GeographicRegion = GeographicRegion.US;
            PatientAgeType = PatientAgeType.Adult;
            Modified = new DateTime(2015, 1, 1);
        }

        private GuidelinesDescription(byte[] bytes)
        {
            Number = ByteParserHelper.GetU8(bytes, 0);
            IsUserDefined = ByteParserHelper.GetBool(bytes[1]);
            Year = ByteParserHelper.GetU16(bytes, 2);
            Organization = (Organization)ByteParserHelper.GetU8(bytes, 4);
            GeographicRegion = (GeographicRegion)ByteParserHelper.GetU8(bytes, 5);
            PatientAgeType = (PatientAgeType)ByteParserHelper.GetU8(bytes, 6);
            // Bytes 7, 8 and 9-10 hold day, month and year; a zero day yields DateTime.MinValue,
            // while any other out-of-range day or month makes the DateTime constructor throw.
            if (bytes[7] > 0)
                Modified = new DateTime(ByteParserHelper.GetU16(bytes, 9), ByteParserHelper.GetU8(bytes, 8), ByteParserHelper.GetU8(bytes, 7));
            else
            {
                Modified = DateTime.MinValue;
            }
        }

        public int Number { get; set; }
        public int Year { get; }
        public bool IsUserDefined { get; set; }
        public Organization Organization { get; }
        public GeographicRegion GeographicRegion { get; }
        public PatientAgeType PatientAgeType { get; set; }
        public DateTime Modified { get; }

        public override Guid CharacteristicGuid => SeldetoConstants.Characteristic.GuidelinesService.Description;

        public override BaseCharacteristic Deserialize(byte[] bytes)
        {
            return new GuidelinesDescription(bytes);
        }

        public override byte[] Serialize()
        {
            // The stored Modified value is not written; the date bytes come from DateTime.Now at
            // the moment of the call.
            var modified = DateTime.Now;
            // Convert.ToByte throws OverflowException for a Number above 255; only the first two
            // bytes of each year are kept, in BitConverter's platform byte order (low byte first
            // on little-endian hardware), so year 2015 becomes 0xDF, 0x07 there.
            return new byte[] { Convert.ToByte(Number), Convert.ToByte(IsUserDefined), BitConverter.GetBytes(Year)[0], BitConverter.GetBytes(Year)[1], Convert.ToByte(Organization), Convert.ToByte(GeographicRegion), Convert.ToByte(PatientAgeType), Convert.ToByte(modified.Day), Convert.ToByte(modified.Month), BitConverter.GetBytes(modified.Year)[0], BitConverter.GetBytes(modified.Year)[1] };
        }
    }
}
