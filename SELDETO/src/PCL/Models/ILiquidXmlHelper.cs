/*
 * Turns a saveable session event into a list of Ssx items.
 */
using System.Collections.Generic;
using SELDETO.PCL.Models;

namespace SELDETO.PCL.Models
{
    public interface ILiquidXmlHelper
    {
        List<Ssx> GenerateSsx(SaveableSessionEvent score);
    }
}
