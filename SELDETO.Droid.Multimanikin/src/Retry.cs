/*
 * Runs an async action up to retryCount times. It returns after the first success and rethrows the
 * exception from the last attempt.
 */
using System.Threading.Tasks;
using System;

namespace SELDETO.Droid.Multimanikin
{
    public static class Retry
    {
        public static async Task CallWithRetry(int retryCount, Func<Task> retryCode)
        { 
            int retryCounter = 0;

            while (retryCounter < retryCount)
            {
                // Waits 50 ms only before the third and later attempts; with retryCount 3, the
                // first two attempts run back to back.
                if (retryCounter > 1)
                {
                    await Task.Delay(50);
                }

                try
                {
                    ++retryCounter;
                    await retryCode();
                    return;
                }

                catch
                {
                    if (retryCounter == retryCount)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
