/*
 * Builds a firmware-update (DFU) event for the event hub from the caller's values, stamped with
 * the shared common properties from EventHubHandler.
 */
using Zalrevel.PCL.Common.JsonEventHub;
using JsonEvents.CPREvents.DataModel;
using JsonEvents.CPREvents.Enums;

namespace SELDETO.PCL.JsonEventHub
{
    public static class DfuEventData
    {
        public static Event GetDfuEventData(string oldFirmwareVersion, string newFirmwareVersion, string moduleName, string manikinConnectID, string dfuId, bool isDFUSuccessfull)
        { 
            // The old version goes into CurrentFirmwareVersion and the new one into
            // AvailableFirmwareVersion. "Data = { ... }" fills in the Data object that the Event
            // constructor already created rather than assigning a new one, so that object must not
            // be null.
            return new Event(EventHubHandler.EventCommonProperties, EventType.DfuEvent)
            {
                Data =
                {
                    ManikinConnection = new ManikinConnection
                    {
                        ManikinConnectId = manikinConnectID,
                    },
                    DfuInfo = new DfuInfo
                    {
                        DfuId = dfuId,
                        CurrentFirmwareVersion = oldFirmwareVersion,
                        AvailableFirmwareVersion = newFirmwareVersion,
                        ModuleName = moduleName,
                        IsDfuSuccessful = isDFUSuccessfull
                    }
                }
            };
        }
    }
}
