/*
 * Builds a hub base address from a host and port, and opens remote browser sessions against that
 * hub.
 */
using System;
using OpenQA.Selenium.Remote;

namespace SeleniumExtension.Grid
{
    public class GridHub : IGridHub
    {
        private readonly string _host;
        private readonly string _port;

        public string Url
        {
            get { return $"http://{_host}:{_port}"; }
        }

        public GridHub(string host, string port)
        {
            _host = host;
            _port = port;
        }

        public RemoteWebDriver GetBrowserInstance(DesiredCapabilities capabilities)
        {
            return new RemoteWebDriver(new Uri($"{Url}/wd/hub"), capabilities);
        }
    }
}
