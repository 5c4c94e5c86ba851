/*
 * Checks Retry.CallWithRetry with a limit of 3. An action that succeeds runs once, one that fails
 * once runs twice, and one that always fails runs three times, after which its exception reaches
 * the caller.
 */
using System;
using System.Threading.Tasks;
using SELDETO.Droid.Multimanikin;
using Xunit;

namespace SELDETO.Tests.App
{
    public class RetryTests
    {
        [Fact]
        public async Task RunsTheActionUntilItSucceedsAndRethrowsTheLastFailure()
        {
            var calls = 0;
            await Retry.CallWithRetry(3, () => { calls++; return Task.CompletedTask; });
            Assert.Equal(1, calls);

            calls = 0;
            await Retry.CallWithRetry(3, () => ++calls == 1 ? throw new InvalidOperationException() : Task.CompletedTask);
            Assert.Equal(2, calls);

            calls = 0;
            await Assert.ThrowsAsync<InvalidOperationException>(() => Retry.CallWithRetry(3, () => { calls++; throw new InvalidOperationException(); }));
            Assert.Equal(3, calls);
        }
    }
}
