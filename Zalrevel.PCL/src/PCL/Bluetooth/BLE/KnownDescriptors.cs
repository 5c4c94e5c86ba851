/*
 * Gives names for the standard GATT descriptors, so a descriptor ID can be shown with a readable
 * name.
 */
using System;
using System.Collections.Generic;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class KnownDescriptor
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Names of the standard GATT descriptors.
    /// </summary>
    public static class KnownDescriptors
    {
        static readonly Dictionary<Guid, string> Names = new Dictionary<Guid, string>
        {
            { Standard(0x2900), "Characteristic Extended Properties" },
            { Standard(0x2901), "Characteristic User Description" },
            { Standard(0x2902), "Client Characteristic Configuration" },
            { Standard(0x2903), "Server Characteristic Configuration" },
            { Standard(0x2904), "Characteristic Presentation Format" },
            { Standard(0x2905), "Characteristic Aggregate Format" }
        };

        /// <summary>
        /// The X4 format pads the ID to four uppercase hex digits: 0x2902 becomes
        /// 00002902-0000-1000-8000-00805F9B34FB.
        /// </summary>
        static Guid Standard(int id) => new Guid($"0000{id:X4}-0000-1000-8000-00805F9B34FB");

        public static KnownDescriptor Lookup(Guid id)
        {
            // Each call returns a new object. IDs not in the table get the name "Unknown
            // descriptor" instead of failing.
            return new KnownDescriptor { ID = id, Name = Names.TryGetValue(id, out var name) ? name : "Unknown descriptor" };
        }
    }
}
