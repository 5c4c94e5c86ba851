/*
 * Firmware-update outcomes, each tagged with a Description that holds its snake_case name.
 */
using System.ComponentModel;

namespace JsonEvents.CPREvents.Enums
{
    public enum DfuStateTypes
    {
        [Description("dfu_finished")]
        Completed,
        [Description("dfu_failure")]
        Aborted,
    }
}
