/*
 * Checks on the shared browser that GetJSErrors, read after the test page loads, includes the
 * ReferenceError for an undefined function. It also checks that no entry holds the plain console
 * message, matching both by substring.
 */
using System.Linq;
using SeleniumExtension.Support.Extensions;
using Xunit;

namespace SeleniumExtension.Tests
{
    [Collection("Browser")]
    public class JavaScriptErrorTests
    {
        private readonly BrowserFixture _browser;

        public JavaScriptErrorTests(BrowserFixture browser)
        {
            _browser = browser;
        }

        [Fact]
        public void GetJSErrorsGivesTheScriptErrorsAndLeavesOutOtherMessages()
        {
            var errors = _browser.Open().GetJSErrors();

            Assert.Contains(errors, entry => entry.Message.Contains("ReferenceError: missingFunction is not defined"));
            Assert.DoesNotContain(errors, entry => entry.Message.Contains("plain message"));
        }
    }
}
