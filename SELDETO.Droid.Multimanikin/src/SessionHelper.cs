/*
 * A SessionHelperBase subclass that runs Initialize as soon as it is constructed.
 */
using SELDETO.PCL.Helpers;

namespace SELDETO.Droid.Multimanikin
{
    class SessionHelper : SessionHelperBase
    {
        public SessionHelper() : base()
        {
            Initialize();
        }
    }
}
