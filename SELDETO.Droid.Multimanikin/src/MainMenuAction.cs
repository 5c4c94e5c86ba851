/*
 * Names the main menu choices with fixed numeric values, skipping two through four.
 */
namespace SELDETO.Droid.Multimanikin
{
    public enum MainMenuAction
    {
        GotoMainPage = 0,
        ViewSavedResults = 1,
        Tutorial = 5,
        Help = 6,
        About = 7,
        Settings = 8
    }
}
