/*
 * Tests Wait on plain lambdas without a browser, counting calls so the number of polls is checked
 * exactly; short PollingInterval and Timeout values keep each run brief. A non-null or true result
 * ends the wait. A timeout throws TimeoutException unless throwTimeoutException is false. Ignored
 * exception types are retried with the last one kept as InnerException, other exceptions escape on
 * the first call, and a null condition or a type that is not an exception is refused.
 */
using System;
using SeleniumExtension.Support.Utils;
using Xunit;

namespace SeleniumExtension.Tests
{
    public class WaitTests
    {
        [Fact]
        public void UntilPollsUntilTheConditionYieldsAValue()
        {
            var calls = 0;
            var wait = new Wait { PollingInterval = TimeSpan.FromMilliseconds(10) };

            // Calls 1 and 2 yield null and keep polling; call 3 yields "done", which is returned.
            var result = wait.Until(() => ++calls == 3 ? "done" : null);

            Assert.Equal("done", result);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void FalseKeepsPollingUntilTrue()
        {
            var calls = 0;
            var wait = new Wait { PollingInterval = TimeSpan.FromMilliseconds(10) };

            Assert.True(wait.Until(() => ++calls > 2));
            Assert.Equal(3, calls);
        }

        [Fact]
        public void TimeoutMessageNamesTheSecondsAndTheMessage()
        {
            var wait = new Wait { Timeout = TimeSpan.FromMilliseconds(100), PollingInterval = TimeSpan.FromMilliseconds(10) };

            var plain = Assert.Throws<TimeoutException>(() => wait.Until(() => false));
            // A 100 ms timeout prints as 0.1 seconds; a set Message is appended after a colon.
            Assert.Equal("Timed out after 0.1 seconds", plain.Message);

            wait.Message = "login";
            var named = Assert.Throws<TimeoutException>(() => wait.Until(() => false));
            Assert.Equal("Timed out after 0.1 seconds: login", named.Message);
        }

        [Fact]
        public void IgnoredExceptionsKeepPollingAndTheLastIsInsideTheTimeout()
        {
            var calls = 0;
            var wait = new Wait { Timeout = TimeSpan.FromMilliseconds(100), PollingInterval = TimeSpan.FromMilliseconds(10) };
            wait.IgnoreExceptionTypes(typeof(InvalidOperationException));

            // Each call throws a message with its own number, so the inner exception is the last
            // call's, e.g. "call 7" when calls is 7.
            var timeout = Assert.Throws<TimeoutException>(() => wait.Until<object>(() => throw new InvalidOperationException("call " + ++calls)));

            Assert.True(calls > 1);
            Assert.Equal("call " + calls, timeout.InnerException.Message);
        }

        [Fact]
        public void AnExceptionNotIgnoredEscapesAtOnce()
        {
            var calls = 0;
            var wait = new Wait();
            wait.IgnoreExceptionTypes(typeof(InvalidOperationException));

            Assert.Throws<ArgumentException>(() => wait.Until<object>(() => { calls++; throw new ArgumentException(); }));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void WithoutThrowingATimeoutReturnsDefault()
        {
            var wait = new Wait { Timeout = TimeSpan.FromMilliseconds(50), PollingInterval = TimeSpan.FromMilliseconds(10) };

            Assert.Null(wait.Until<object>(() => null, throwTimeoutException: false));
            Assert.False(wait.Until(() => false, throwTimeoutException: false));
        }

        [Fact]
        public void BadArgumentsAreRefused()
        {
            var wait = new Wait();

            // A condition yielding int is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => wait.Until(() => 1));
            Assert.Throws<ArgumentNullException>(() => wait.Until<object>(null));
            Assert.Throws<ArgumentException>(() => wait.IgnoreExceptionTypes(typeof(string)));
        }
    }
}
