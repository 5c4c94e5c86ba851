/*
 * Interaction type labels; being const, their values are compiled into the assemblies that use
 * them.
 */
namespace Zalrevel.PCL.Common.JsonEventHub
{
    public static class EventInteractionType
    {
        public const string Click = "Click";

        public const string PageOpen = "Page Open";

        public const string PageClose = "Page Close";
    }
}
