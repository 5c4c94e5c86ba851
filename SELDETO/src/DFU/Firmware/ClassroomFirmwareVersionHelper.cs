/*
 * Detects classroom firmware by matching major, minor and revision against 1.2.x.0, ignoring
 * build.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;

namespace SELDETO.DFU.Firmware {
    public class ClassroomFirmwareVersionHelper {
        private static readonly System.Version _classroomVersion = new System.Version(1, 2, 0, 0);

        public static async Task<bool> IsClassroomFirmware(IDevice device) { return IsClassroomFirmware(new System.Version(await new Helpers.SeldetoCharacteristicsHelper(device.Characteristics).GetFirmwareVersion())); }

        public static bool IsClassroomFirmware(System.Version firmwareVersion) { return firmwareVersion.Major == _classroomVersion.Major && firmwareVersion.Minor == _classroomVersion.Minor && firmwareVersion.Revision == _classroomVersion.Revision; }
    }
}
