using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using OpenQA.Selenium.Support.UI;

namespace SeleniumExtension.Support.Utils
{
    /// <summary>
    /// Polls a condition until it yields an accepted value or the timeout passes. Timeout and
    /// PollingInterval both start at 500 ms.
    /// </summary>
    public class Wait : IWait
    {
        #region Private readonly fields

        private readonly IClock _clock;
        private readonly List<Type> _ignoredExceptions = new List<Type>();

        #endregion

        #region Public virtual properties

        public string Message { get; set; }
        public TimeSpan Timeout { get; set; }
        public TimeSpan PollingInterval { get; set; }

        #endregion

        #region Public constructors

        public Wait()
        {
            _clock = new SystemClock();
            Timeout = DefaultSleepInterval;
            PollingInterval = DefaultSleepInterval;
        }

        #endregion

        #region Public methods implemented from IWait

        /// <summary>
        /// Only valid return-values, which are not null and do not equal the default type value are accepted. If a timeout should be returned if a return-value of null or the default value is returned, please use a nullable value type.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="condition"></param>
        /// <param name="throwTimeoutException"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public TResult Until<TResult>(Func<TResult> condition, bool throwTimeoutException = true)
        {
            return Until(condition, Timeout, throwTimeoutException);
        }

        /// <summary>
        /// Only valid return-values, which are not null and do not equal the default type value are accepted. If a timeout should be returned if a return-value of null or the default value is returned, please use a nullable value type.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="condition"></param>
        /// <param name="timeout"></param>
        /// <param name="throwTimeoutException"></param>
        /// <returns> A <typeparamref name ="TResult"></typeparamref> with the returned value from the condition. </returns>
        /// <exception cref="ArgumentNullException">condition cannot be null</exception>
        /// <exception cref="ArgumentException"> Can only wait on an object or boolean response, tried to use type: " + typeof (TResult)</exception>
        /// <exception cref="Exception">All exceptions are thrown which were not ignored with calling</exception>
        /// <exception cref="TimeoutException">Timeout exceeds!</exception>
        public TResult Until<TResult>(Func<TResult> condition, TimeSpan timeout, bool throwTimeoutException = true)
        {
            if (condition == null)
            {
                throw new ArgumentNullException("condition", "condition cannot be null");
            }

            // Only bool and reference types are accepted. Any other value type, for example int,
            // is rejected before the first attempt.
            Type conditionReturnType = typeof (TResult);
            if ((conditionReturnType.IsValueType && conditionReturnType != typeof (bool)) ||
                !typeof (object).IsAssignableFrom(conditionReturnType))
            {
                throw new ArgumentException(
                    "Can only wait on an object or boolean response, tried to use type: " +
                    conditionReturnType, "condition");
            }

            Exception lastException = null;
            // The deadline is fixed once here, so time spent inside the condition counts against
            // the timeout.
            var endTime = _clock.LaterBy(timeout);
            while (true)
            {
                try
                {
                    TResult result = condition();
                    // A bool result counts only when it is true. False keeps polling.
                    if (conditionReturnType == typeof (bool))
                    {
                        var boolresult = (result as bool?);
                        if (boolresult.HasValue && boolresult.Value)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // For reference types any non-null result ends the wait.
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions not registered through IgnoreExceptionTypes escape at once.
                    // Ignored ones are kept so the timeout exception can carry the most recent one
                    // as its inner exception.
                    if (!IsIgnoredException(ex))
                    {
                        throw;
                    }

                    lastException = ex;
                }

                // The deadline is checked after each attempt, so the condition always runs at
                // least once, even with a zero timeout.
                if (!_clock.IsNowBefore(endTime))
                {
                    if (!throwTimeoutException)
                    {
                        // Without throwing, a timeout yields default(TResult): false for bool,
                        // null for reference types.
                        return default(TResult); 
                    }
                    // Example: a 2.5 s timeout with Message "login" gives "Timed out after 2.5
                    // seconds: login".
                    string timeoutMessage = string.Format(CultureInfo.InvariantCulture, "Timed out after {0} seconds",
                        timeout.TotalSeconds);
                    if (!string.IsNullOrEmpty(Message))
                    {
                        timeoutMessage += ": " + Message;
                    }

                    throw new TimeoutException(timeoutMessage, lastException);
                }

                // The sleep happens only after a failed attempt made before the deadline, so the
                // final sleep can pass the deadline by up to one interval.
                Thread.Sleep(PollingInterval);
            }
        }

        /// <summary>
        /// Configures this instance to ignore specific types of exceptions while waiting for a condition.
        /// </summary>
        /// <param name="exceptionTypes">An array of <see cref="Type"/> objects representing the types of exceptions to ignore.</param>
        /// <exception cref="ArgumentNullException">exceptionTypes cannot be null</exception>
        /// <exception cref="ArgumentException">All types to be ignored must derive from System.Exception</exception>
        public void IgnoreExceptionTypes(params Type[] exceptionTypes)
        {
            if (exceptionTypes == null)
            {
                throw new ArgumentNullException("exceptionTypes", "exceptionTypes cannot be null");
            }

            // All types are validated before any is added, so one bad type leaves the list
            // unchanged.
            if (exceptionTypes.Any(exceptionType => !typeof (Exception).IsAssignableFrom(exceptionType)))
            {
                throw new ArgumentException("All types to be ignored must derive from System.Exception",
                    "exceptionTypes");
            }

            _ignoredExceptions.AddRange(exceptionTypes);
        }

        #endregion

        private bool IsIgnoredException(Exception exception)
        {
            // IsInstanceOfType also matches subclasses, so ignoring a base exception type ignores
            // its derived types too. Registering a type twice has no extra effect.
            return _ignoredExceptions.Any(type => type.IsInstanceOfType(exception));
        }

        private static TimeSpan DefaultSleepInterval
        {
            get { return TimeSpan.FromMilliseconds(500); }
        }
    }
}
