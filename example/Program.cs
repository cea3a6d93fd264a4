/*
 * Opens a headless Chrome session through a grid hub, loads the page named on the command line and
 * reads it through page objects whose members are located by selector attributes. It prints
 * element texts, saves three screenshots and prints JavaScript errors from the browser.
 * ExamplePage's members are found from the page root, while LoginForm's Label is looked up inside
 * the login element. Once the session exists, the finally block quits it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Grid;
using SeleniumExtension.Support.Extensions;
using SeleniumExtension.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.Attributes;
using SeleniumExtension.Support.PageObjects.Elements;

namespace SeleniumExtension.Example
{
    /// <summary>
    /// The login form: its label is searched inside the form.
    /// </summary>
    public class LoginForm : Component
    {
        [By(How.TagName, "label")]
        public Element Label { get; set; }

        public LoginForm(IWebElement webElement, IWebDriver webDriver) : base(webElement, webDriver)
        {
        }
    }

    public class ExamplePage : Page
    {
        [By(How.Id, "title")]
        public Element Title { get; set; }

        [By(How.Id, "banner")]
        public Element Banner { get; set; }

        [By(How.Id, "login")]
        public LoginForm Login { get; set; }

        /// <summary>
        /// The By selector gives the list's own element and ItemsBy gives its items; the tests show
        /// that a list member without ItemsBy makes page construction throw ArgumentException.
        /// </summary>
        [By(How.Id, "menu")]
        [ItemsBy(How.CssSelector, "#menu li")]
        public ElementsList<Element> Menu { get; set; }

        public ExamplePage(IWebDriver webDriver) : base(webDriver)
        {
        }
    }

    /// <summary>
    /// Usage: SeleniumExtension.Example.exe HUB_HOST HUB_PORT PAGE, where PAGE is a file path or a URL.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var capabilities = new DesiredCapabilities();
            capabilities.SetCapability("browserName", "chrome");
            capabilities.SetCapability("goog:chromeOptions", new Dictionary<string, object>
            {
                { "w3c", false },
                { "args", new[] { "--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" } }
            });
            // Asks chromedriver to keep browser log entries of every level.
            capabilities.SetCapability("goog:loggingPrefs", new Dictionary<string, object> { { "browser", "ALL" } });

            // args[0] is the hub host and args[1] its port; with only two arguments the session is
            // still created, the missing args[2] throws inside the try, and the finally quits the
            // session.
            var driver = new GridHub(args[0], args[1]).GetBrowserInstance(capabilities);
            try
            {
                driver.Navigate().GoToUrl(File.Exists(args[2]) ? new Uri(Path.GetFullPath(args[2])).AbsoluteUri : args[2]);
                var page = new ExamplePage(driver);

                Console.WriteLine("Title: " + page.Title.Text);
                Console.WriteLine("Login label: " + page.Login.Label.Text);
                foreach (var item in page.Menu)
                {
                    Console.WriteLine("Menu item: " + item.Text);
                }

                // The banner is passed as an element to leave out; the tests show such elements
                // come out grey in the image.
                driver.GetScreenshot(page.Banner).SaveAsFile("viewport.png", ScreenshotImageFormat.Png);
                driver.GetFullLengthScreenshot().SaveAsFile("full-length.png", ScreenshotImageFormat.Png);
                WebDriverScreenshotExtension.GetElementsScreenshot(driver, page.Title)[0].SaveAsFile("title.png", ScreenshotImageFormat.Png);
                Console.WriteLine("Saved viewport.png, full-length.png and title.png");

                foreach (var error in driver.GetJSErrors())
                {
                    Console.WriteLine("JavaScript error: " + error.Message);
                }
            }
            finally
            {
                driver.Quit();
            }
        }
    }
}
