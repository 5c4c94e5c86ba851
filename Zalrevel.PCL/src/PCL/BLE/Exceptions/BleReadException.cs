using System;

namespace Zalrevel.PCL.BLE.Exceptions
{
    /// <summary>
    /// A characteristic could not be read.
    /// </summary>
    public class BleReadException : Exception
    {
    }
}
