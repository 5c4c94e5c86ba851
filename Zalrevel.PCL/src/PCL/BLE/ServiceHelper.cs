using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE
{
    public class ServiceHelper
    {
        /// <summary>
        /// The characteristics of the service with these IDs, in their order, leaving out those it lacks.
        /// </summary>
        public async Task<IEnumerable<ICharacteristic>> FindAndAddCharacteristics(IService service, List<Guid> characteristicIds)
        {
            var characteristics = new List<ICharacteristic>();
            foreach (var id in characteristicIds)
            {
                var characteristic = await service.GetCharacteristicAsync(id);
                if (characteristic != null)
                {
                    characteristics.Add(characteristic);
                }
            }
            return characteristics;
        }
    }
}
