/*
 * Moving-average scoring mode; Disabled is zero, the enum's default value.
 */
namespace Zalrevel.PCL.Common.JsonEventHub.Enums
{
    public enum MovingAverageScoreMode {
        Disabled        = 0,
        SeldetoRaceMode    = 1,
        SeldetoClassRoomMode = 2
    }
}
