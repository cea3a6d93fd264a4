/*
 * Repeatedly evaluates a condition until it yields a result or the timeout expires, polling at a
 * set interval and skipping the exception types it is told to ignore.
 */
using System;

namespace SeleniumExtension.Support.Utils
{
    public interface IWait
    {
        string Message { get; set; }
        TimeSpan Timeout { get; set; }
        TimeSpan PollingInterval { get; set; }
        void IgnoreExceptionTypes(params Type[] exceptionTypes);
        TResult Until<TResult>(Func<TResult> condition, bool throwTimeoutException = true);
        TResult Until<TResult>(Func<TResult> condition, TimeSpan timeout, bool throwTimeoutException = true);
    }
}
