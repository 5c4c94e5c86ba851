/*
 * Builds a short display name for a discovered manikin from its advertised name and device type.
 * The trimmed name is first rewritten per type, either swapping a known base name for its
 * abbreviation or prefixing the abbreviation. Names longer than seven characters are then cut to
 * their first and last three characters around an ellipsis.
 */
using System;
using System.Text;
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.Extensions
{
    public static class ManufacturerDataExtensions
    {
        public static string GetShortName(this ManufacturerData manufacturerData)
        {
            var sb = new StringBuilder();

            // DeviceName must not be null, because Trim is called on it directly.
            var fullName = manufacturerData.DeviceName.Trim();
            switch (manufacturerData.DeviceType)
            {
                // For the two Little types, the abbreviation is prefixed whenever the base name is
                // absent, whatever the rest of the name looks like.
                case BleConstants.DeviceType.LittleAnne:
                    if (fullName.Contains(SeldetoConstants.Manikin.Little.Name.AnneBaseName))
                    {
                        fullName = fullName.Replace(SeldetoConstants.Manikin.Little.Name.AnneBaseName, SeldetoConstants.Manikin.Little.Name.AnneAbbreviation);
                    }
                    else
                    {
                        fullName = SeldetoConstants.Manikin.Little.Name.AnneAbbreviation + " " + fullName;
                    }
                    break;
                case BleConstants.DeviceType.LittleJunior:
                    if (fullName.Contains(SeldetoConstants.Manikin.Little.Name.JuniorBaseName))
                    {
                        fullName = fullName.Replace(SeldetoConstants.Manikin.Little.Name.JuniorBaseName, SeldetoConstants.Manikin.Little.Name.JuniorAbbreviation);
                    }
                    else
                    {
                        fullName = SeldetoConstants.Manikin.Little.Name.JuniorAbbreviation + " " + fullName;
                    }
                    break;
                case BleConstants.DeviceType.AdultManikin:
                    // For the adult and junior manikin types, only a bare number gets the prefix.
                    // For example, "123" becomes the abbreviation, a space and "123"; any other
                    // name without the base name is left as it is.
                    fullName = fullName.Replace(SeldetoConstants.Manikin.Resusci.Name.AnneBaseName, SeldetoConstants.Manikin.Resusci.Name.AnneAbbreviation);
                    if (!fullName.Contains(SeldetoConstants.Manikin.Resusci.Name.AnneAbbreviation)
                        && int.TryParse(fullName, out int id))
                    {
                        fullName = SeldetoConstants.Manikin.Resusci.Name.AnneAbbreviation + " " + fullName;
                    }
                    break;

                case BleConstants.DeviceType.JuniorManikin:
                    fullName = fullName.Replace(SeldetoConstants.Manikin.Resusci.Name.JuniorBaseName, SeldetoConstants.Manikin.Resusci.Name.JuniorAbbreviation);
                    if (!fullName.Contains(SeldetoConstants.Manikin.Resusci.Name.JuniorAbbreviation)
                        && int.TryParse(fullName, out int id2))
                    {
                        fullName = SeldetoConstants.Manikin.Resusci.Name.JuniorAbbreviation + " " + fullName;
                    }
                    break;
                // Other device types keep the trimmed name unchanged before shortening.
                default:
                    break;
            }

            // Example: a 10-character result "ABCDEFGHIJ" becomes "ABC...HIJ", nine characters. A
            // name of exactly seven characters is returned whole, so the output never exceeds nine
            // characters.
            if (fullName.Length <= 7)
            {
                sb.Append(fullName);
            }
            else
            {
                sb.Append(fullName.Substring(0, 3));
                sb.Append("...");
                sb.Append(fullName.Substring(fullName.Length -3, 3));
            }
            return sb.ToString();

        }

    }
}
