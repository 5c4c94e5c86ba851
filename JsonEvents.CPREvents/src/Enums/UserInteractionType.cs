/*
 * Kinds of user interaction, each with a Description holding a name that starts with interaction_.
 * Values run 0 to 5 in declaration order.
 */
using System.ComponentModel;

namespace JsonEvents.CPREvents.Enums
{
    public enum UserInteractionType
    {
        [Description("interaction_click")]
        Click,
        [Description("interaction_swipe")]
        Swipe,
        [Description("interaction_open")]
        Open,
        [Description("interaction_close")]
        Close,
        [Description("interaction_start")]
        Start,
        [Description("interaction_stop")]
        Stop,
    }
}
