using SELDETO.PCL.Helpers;

namespace Zalrevel.PCL.BLE
{
    /// <summary>
    /// The characteristic event handlers of SeldetoCallbackHelperBase, for helpers that subscribe them to
    /// an adapter and unsubscribe them in CleanUp.
    /// </summary>
    public abstract class CallbackHelperBase : SeldetoCallbackHelperBase
    {
        public abstract void CleanUp();
    }
}
