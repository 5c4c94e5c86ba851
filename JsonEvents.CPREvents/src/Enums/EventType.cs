/*
 * Event kinds, each tagged with a Description that holds a snake_case name. Event's two-argument
 * constructor stores the member's StringValue text in event_type. Members keep implicit values 0
 * to 13 in declaration order, so inserting one shifts the numbers of all members after it.
 */
using System.ComponentModel;

namespace JsonEvents.CPREvents.Enums
{
    public enum EventType
    {
        [Description("application_session_start")]
        ApplicationOpen,
        [Description("element_interaction")]
        ElementInteraction,
        [Description("manikin_connected")]
        ManikinConnected,
        [Description("manikin_disconnected")]
        ManikinDisconnected,
        [Description("training_session_start")]
        TrainingSessionStart,
        [Description("training_session_end")]
        TrainingSessionEnd,
        [Description("dfu")]
        DfuEvent,
        [Description("logging")]
        LoggingEvent,
        [Description("error")]
        ErrorEvent,
        [Description("cpr_session")]
        CprSession,
        [Description("cprmeter_connected")]
        CprMeterConnected,
        [Description("cprmeter_disconnected")]
        CprMeterDisconnected,
        [Description("shocklink_connected")]
        ShockLinkConnected,
        [Description("shocklink_disconnected")]
        ShockLinkDisconnected,
    }
}
