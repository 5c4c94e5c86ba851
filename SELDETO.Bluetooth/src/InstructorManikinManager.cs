/*
 * Subclasses ManikinManager and passes the BLE adapter, firmware upgrade manager, service helper
 * and rename service straight to the base constructor, adding no behaviour or state of its own.
 */
using Zalrevel.Common.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using SELDETO.Bluetooth.Firmware;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETOTranslation.AppResources;

namespace SELDETO.Bluetooth
{
    public class InstructorManikinManager : ManikinManager
    {
        public InstructorManikinManager(IAdapter adapter, IFirmwareUpgradeManager firmwareUpgradeManager, ISeldetoServiceHelper seldetoServiceHelper, IManikinRenameService manikinRenameService) : base(adapter, firmwareUpgradeManager, seldetoServiceHelper, manikinRenameService)
        {
        }
    }
}
