/*
 * Creates one chromedriver process and one GridHub session for the whole "Browser" collection, and
 * Dispose tears both down. The constructor picks a free port, starts chromedriver on it, then
 * retries opening a session until chromedriver answers. Open navigates the shared driver to
 * Pages/page.html beside the test binaries, so each test starts from a freshly loaded page but in
 * the same browser.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using SeleniumExtension.Grid;
using SeleniumExtension.Support.Utils;
using Xunit;

namespace SeleniumExtension.Tests
{
    /// <summary>
    /// Starts the hub stand-in (chromedriver at /wd/hub on a free loopback port) and opens one
    /// browser through GridHub, shared by the tests of the "Browser" collection.
    /// </summary>
    public sealed class BrowserFixture : IDisposable
    {
        private readonly Process _hubProcess;

        public GridHub Hub { get; }
        public string Port { get; }
        public RemoteWebDriver Driver { get; }

        public BrowserFixture()
        {
            // Binding port 0 makes the OS choose a free loopback port; the listener is stopped at
            // once so chromedriver can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            _hubProcess = Process.Start(new ProcessStartInfo("chromedriver", $"--port={Port} --url-base=/wd/hub") { UseShellExecute = false });

            var capabilities = new DesiredCapabilities();
            capabilities.SetCapability("browserName", "chrome");
            capabilities.SetCapability("goog:chromeOptions", new Dictionary<string, object>
            {
                { "w3c", false },
                { "args", new[] { "--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" } }
            });
            capabilities.SetCapability("goog:loggingPrefs", new Dictionary<string, object> { { "browser", "ALL" } });

            // Session requests are refused until chromedriver listens.
            Hub = new GridHub("localhost", Port);
            // WebDriverException is retried for up to 30 seconds; any other exception escapes at
            // once, and after the timeout Until throws TimeoutException.
            var wait = new Wait { Timeout = TimeSpan.FromSeconds(30) };
            wait.IgnoreExceptionTypes(typeof(WebDriverException));
            Driver = wait.Until(() => Hub.GetBrowserInstance(capabilities));
        }

        /// <summary>
        /// Loads the test page afresh.
        /// </summary>
        public RemoteWebDriver Open()
        {
            Driver.Navigate().GoToUrl(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pages", "page.html")).AbsoluteUri);
            return Driver;
        }

        public void Dispose()
        {
            // The session is quit while chromedriver still runs; the process is killed only
            // afterwards, then awaited so it is gone before the run ends.
            Driver.Quit();
            _hubProcess.Kill();
            _hubProcess.WaitForExit();
        }
    }

    [CollectionDefinition("Browser")]
    public class BrowserCollection : ICollectionFixture<BrowserFixture>
    {
    }
}
