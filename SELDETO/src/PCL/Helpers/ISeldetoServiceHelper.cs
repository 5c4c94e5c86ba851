/*
 * Takes a BLE device and asynchronously returns a list of its characteristics.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SELDETO.PCL.Helpers
{
    public interface ISeldetoServiceHelper
    {
        Task<List<ICharacteristic>> FindAndAddServicesAndCharacteristicsAsync(IDevice device);
    }
}
