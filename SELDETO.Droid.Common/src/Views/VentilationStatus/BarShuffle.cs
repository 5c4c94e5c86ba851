namespace SELDETO.Droid.Common.Views.VentilationStatus
{
    public class BarShuffle
    {
        // 0 -> 1
        // 1 -> 2 
        // 2 -> 0
        // Figure out which views we need to update to achieve this shuffle:

        // 0 -> 2
        // 1 -> 0
        // 2 -> 1

        // Plus modulo 3
        public static int HiddenBarIx(int currentIx)
        {
            return (currentIx + 1) % 3;
        }

        // Minus modulo 3
        public static int LeftBarIx(int currentIx)
        {
            return (currentIx + 2) % 3;
        }
    }
}
