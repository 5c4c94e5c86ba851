/*
 * Convert maps an Apple hardware identifier string, such as "iPhone10,3", to a readable model name
 * through a single switch. The lookup is a fixed table and does no parsing: the input must equal a
 * case label exactly, including letter case and the comma, or the default branch returns an empty
 * string. Several identifiers share one name, so the mapping cannot be reversed. The class holds
 * no state and needs no setup, so each call stands alone.
 */
using System;

namespace JsonEvents.Utils
{
    public static class DeviceArchitectureToModel
    {
        /// <summary>
        /// The argument is compared as one whole string. "iphone10,3" in lower case or "iPhone
        /// 10,3" with a space matches no label and yields "". A null argument matches no label
        /// either and reaches default without an exception, because a C# string switch compares
        /// with string equality instead of calling a method on the value.
        /// </summary>
        public static string Convert(string architecture)
        {
            // The order of cases has no meaning. The switch selects the one equal label, so
            // "iPad2,5", listed after "iPad3,3", still resolves directly. C# rejects duplicate
            // labels at compile time, so each identifier has exactly one result.
            switch (architecture)
            {
                // Both "i386" and "x86_64" return "iPhone Simulator", so the result does not show
                // which of the two identifiers was passed.
                case "i386":
                    return "iPhone Simulator";
                case "x86_64":
                    return "iPhone Simulator";
                case "iPhone1,1":
                    return "iPhone";
                case "iPhone1,2":
                    return "iPhone 3G";
                case "iPhone2,1":
                    return "iPhone 3GS";
                case "iPhone3,1":
                    return "iPhone 4";
                case "iPhone3,2":
                    return "iPhone 4 GSM Rev A";
                case "iPhone3,3":
                    return "iPhone 4 CDMA";
                case "iPhone4,1":
                    return "iPhone 4S";
                case "iPhone5,1":
                    return "iPhone 5(GSM)";
                // Some returned names contain runs of several spaces, such as "iPhone 5(GSM
                // CDMA)". They are returned exactly as written, so any caller comparing names must
                // match that spacing.
                case "iPhone5,2":
                    return "iPhone 5(GSM   CDMA)";
                case "iPhone5,3":
                    return "iPhone 5C(GSM)";
                case "iPhone5,4":
                    return "iPhone 5C(Global)";
                case "iPhone6,1":
                    return "iPhone 5S(GSM)";
                case "iPhone6,2":
                    return "iPhone 5S(Global)";
                case "iPhone7,1":
                    return "iPhone 6 Plus";
                case "iPhone7,2":
                    return "iPhone 6";
                case "iPhone8,1":
                    return "iPhone 6s";
                case "iPhone8,2":
                    return "iPhone 6s Plus";
                case "iPhone8,4":
                    return "iPhone SE(GSM)";
                // Some variants collapse to one name: "iPhone9,1" and "iPhone9,3" both give
                // "iPhone 7", and "iPhone9,2" and "iPhone9,4" both give "iPhone 7 Plus". Others
                // stay distinct, such as "iPhone10,3" giving "iPhone X Global" and "iPhone10,6"
                // giving "iPhone X GSM".
                case "iPhone9,1":
                    return "iPhone 7";
                case "iPhone9,2":
                    return "iPhone 7 Plus";
                case "iPhone9,3":
                    return "iPhone 7";
                case "iPhone9,4":
                    return "iPhone 7 Plus";
                // Numbers within generation 10 do not follow model order. 10,1 and 10,4 both give
                // "iPhone 8", 10,2 and 10,5 both give "iPhone 8 Plus", and 10,3 and 10,6 give the
                // two X names.
                case "iPhone10,1":
                    return "iPhone 8";
                case "iPhone10,2":
                    return "iPhone 8 Plus";
                case "iPhone10,3":
                    return "iPhone X Global";
                case "iPhone10,4":
                    return "iPhone 8";
                case "iPhone10,5":
                    return "iPhone 8 Plus";
                case "iPhone10,6":
                    return "iPhone X GSM";
                // Identifiers skipped in the numbering, such as "iPhone11,1" or "iPhone12,2", have
                // no case and return "".
                case "iPhone11,2":
                    return "iPhone XS";
                case "iPhone11,4":
                    return "iPhone XS Max";
                case "iPhone11,6":
                    return "iPhone XS Max Global";
                case "iPhone11,8":
                    return "iPhone XR";
                case "iPhone12,1":
                    return "iPhone 11";
                case "iPhone12,3":
                    return "iPhone 11 Pro";
                case "iPhone12,5":
                    return "iPhone 11 Pro Max";
                case "iPhone12,8":
                    return "iPhone SE 2nd Gen";
                // The generation in the returned text is not the identifier's first number:
                // "iPod7,1" gives "6th Gen iPod" and "iPod9,1" gives "7th Gen iPod".
                case "iPod1,1":
                    return "1st Gen iPod";
                case "iPod2,1":
                    return "2nd Gen iPod";
                case "iPod3,1":
                    return "3rd Gen iPod";
                case "iPod4,1":
                    return "4th Gen iPod";
                case "iPod5,1":
                    return "5th Gen iPod";
                case "iPod7,1":
                    return "6th Gen iPod";
                case "iPod9,1":
                    return "7th Gen iPod";
                case "iPad1,1":
                    return "iPad";
                case "iPad1,2":
                    return "iPad 3G";
                case "iPad2,1":
                    return "2nd Gen iPad";
                case "iPad2,2":
                    return "2nd Gen iPad GSM";
                case "iPad2,3":
                    return "2nd Gen iPad CDMA";
                case "iPad2,4":
                    return "2nd Gen iPad New Revision";
                case "iPad3,1":
                    return "3rd Gen iPad";
                case "iPad3,2":
                    return "3rd Gen iPad CDMA";
                case "iPad3,3":
                    return "3rd Gen iPad GSM";
                // The iPad mini identifiers 2,5 to 2,7 share the 2,x prefix with the 2nd Gen iPad
                // entries above, so the prefix alone does not settle the model family.
                case "iPad2,5":
                    return "iPad mini";
                case "iPad2,6":
                    return "iPad mini GSM LTE";
                case "iPad2,7":
                    return "iPad mini CDMA LTE";
                case "iPad3,4":
                    return "4th Gen iPad";
                case "iPad3,5":
                    return "4th Gen iPad GSM LTE";
                case "iPad3,6":
                    return "4th Gen iPad CDMA LTE";
                case "iPad4,1":
                    return "iPad Air(WiFi)";
                case "iPad4,2":
                    return "iPad Air(GSM CDMA)";
                case "iPad4,3":
                    return "1st Gen iPad Air(China)";
                case "iPad4,4":
                    return "iPad mini Retina(WiFi)";
                case "iPad4,5":
                    return "iPad mini Retina(GSM CDMA)";
                case "iPad4,6":
                    return "iPad mini Retina(China)";
                case "iPad4,7":
                    return "iPad mini 3(WiFi)";
                case "iPad4,8":
                    return "iPad mini 3(GSM   CDMA)";
                case "iPad4,9":
                    return "iPad Mini 3(China)";
                case "iPad5,1":
                    return "iPad mini 4(WiFi)";
                case "iPad5,2":
                    return "4th Gen iPad mini(WiFi Cellular)";
                case "iPad5,3":
                    return "iPad Air 2(WiFi)";
                case "iPad5,4":
                    return "iPad Air 2(Cellular)";
                case "iPad6,3":
                    return "iPad Pro(9.7 inch,WiFi)";
                case "iPad6,4":
                    return "iPad Pro(9.7 inch,WiFi   LTE)";
                case "iPad6,7":
                    return "iPad Pro(12.9 inch,WiFi)";
                case "iPad6,8":
                    return "iPad Pro(12.9 inch,WiFi   LTE)";
                // Two identifiers map to one name here: 6,11 and 6,12 both give "iPad(2017)".
                // Further down, "iPad7,3" and "iPad7,4" both give "iPad Pro 10.5 - inch".
                case "iPad6,11":
                    return "iPad(2017)";
                case "iPad6,12":
                    return "iPad(2017)";
                case "iPad7,1":
                    return "iPad Pro 2nd Gen(WiFi)";
                case "iPad7,2":
                    return "iPad Pro 2nd Gen(WiFi Cellular)";
                case "iPad7,3":
                    return "iPad Pro 10.5 - inch";
                case "iPad7,4":
                    return "iPad Pro 10.5 - inch";
                case "iPad7,5":
                    return "iPad 6th Gen(WiFi)";
                case "iPad7,6":
                    return "iPad 6th Gen(WiFi Cellular)";
                case "iPad7,11":
                    return "iPad 7th Gen 10.2 - inch(WiFi)";
                case "iPad7,12":
                    return "iPad 7th Gen 10.2 - inch(WiFi   Cellular)";
                case "iPad8,1":
                    return "iPad Pro 11 inch(WiFi)";
                case "iPad8,2":
                    return "iPad Pro 11 inch(1TB,WiFi)";
                case "iPad8,3":
                    return "iPad Pro 11 inch(WiFi   Cellular)";
                case "iPad8,4":
                    return "iPad Pro 11 inch(1TB,WiFi   Cellular)";
                case "iPad8,5":
                    return "iPad Pro 12.9 inch 3rd Gen(WiFi)";
                case "iPad8,6":
                    return "iPad Pro 12.9 inch 3rd Gen(1TB,WiFi)";
                case "iPad8,7":
                    return "iPad Pro 12.9 inch 3rd Gen(WiFi Cellular)";
                case "iPad8,8":
                    return "iPad Pro 12.9 inch 3rd Gen(1TB,WiFi   Cellular)";
                case "iPad8,9":
                    return "iPad Pro 11 inch 2nd Gen(WiFi)";
                case "iPad8,10":
                    return "iPad Pro 11 inch 2nd Gen(WiFi,Cellular)";
                case "iPad8,11":
                    return "iPad Pro 12.9 inch 4th Gen(WiFi)";
                case "iPad8,12":
                    return "iPad Pro 12.9 inch 4th Gen(WiFi Cellular)";
                case "iPad11,1":
                    return "iPad mini 5th Gen(WiFi)";
                case "iPad11,2":
                    return "iPad mini 5th Gen";
                case "iPad11,3":
                    return "iPad Air 3rd Gen(WiFi)";
                case "iPad11,4":
                    return "iPad Air 3rd Gen";
                // Every identifier not listed above, including "" and null, returns "" instead of
                // null or an exception. Callers can use the result without a null check but must
                // treat "" as an unknown model.
                default:
                    return "";
            }
        }
    }
}
