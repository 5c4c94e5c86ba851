/*
 * Reads the GTIN (identifier 01) and the serial number (identifier 21) from a GS1 string written
 * with parenthesised identifiers. It ignores any other identifier, and null or blank input gives a
 * GS1 with both values null.
 */
namespace Zalrevel.PCL.Common.Helpers
{
    public static class GS1Parser
    {
        public static GS1 Parse(string gs1String)
        {
            GS1 gs1 = new GS1();
            if (string.IsNullOrWhiteSpace(gs1String))
            {
                return gs1;
            }
            // For "(01)123(21)AB" the pieces are "", "01)123" and "21)AB". Each value is the piece
            // after its three-character prefix, and a repeated identifier keeps the last value.
            string[] pattern = gs1String.Split('(');
            foreach (string par in pattern)
            {
                if (!string.IsNullOrWhiteSpace(par))
                {
                    if (par.StartsWith("21)"))
                    {
                        gs1.SerialNumber = par.Substring(3);
                    }
                    if (par.StartsWith("01)"))
                    {
                        gs1.GlobalTradeItemNumber = par.Substring(3);
                    }
                }
            }

            return gs1;
        }

        public class GS1
        {
            public string GlobalTradeItemNumber { get; set; }
            public string SerialNumber { get; set; }
        }
    }
}
