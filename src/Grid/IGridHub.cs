/*
 * Exposes a hub's base address and creates remote browser sessions from given capabilities.
 */
using OpenQA.Selenium.Remote;

namespace SeleniumExtension.Grid
{
    public interface IGridHub
    {
        string Url { get; }

        RemoteWebDriver GetBrowserInstance(DesiredCapabilities capabilities);
    }
}
