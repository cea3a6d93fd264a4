/*
 * Filters a remote driver's browser console log down to the entries that look like JavaScript
 * errors.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;

namespace SeleniumExtension.Support.Extensions
{
    public static class WebDriverLogExtension
    {
        /// <summary>
        /// Names of the standard JavaScript error types that an entry's message is checked against.
        /// </summary>
        private static readonly ReadOnlyCollection<string> _jsErrors = new ReadOnlyCollection<string>(new List<string>
            {
                "EvalError",
                "InternalError",
                "RangeError",
                "ReferenceError",
                "SyntaxError",
                "TypeError",
                "URIError"
            });

        public static ReadOnlyCollection<LogEntry> GetJSErrors(this RemoteWebDriver driver)
        {
            // Matching is a case-insensitive substring test, so a message such as "Uncaught
            // TypeError: x is undefined" is kept because it contains "TypeError"; an entry is kept
            // once even if several names match.
            return new ReadOnlyCollection<LogEntry>(driver.Manage()
                .Logs.GetLog(LogType.Browser)
                .Where(log => _jsErrors.Any(error => log.Message.ToLower().Contains(error.ToLower()))).ToList());
        }
    }
}
