using Zalrevel.PCL.Bluetooth.BLE;
using System.Threading.Tasks;

namespace SELDETO.Guidelines
{
    internal interface ICharacteristicsProvider<T>
    {
        /// <summary>
        /// Loads characteristics off of a mainboard into type T
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        Task<T> LoadCharacteristics(IDevice device);
    }
}
