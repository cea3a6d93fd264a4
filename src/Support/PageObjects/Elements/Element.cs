/*
 * Wraps a located web element and forwards its queries and searches to it. The wrapped element may
 * be a lazy proxy that locates on use, so reading any member can trigger a new lookup in the
 * browser.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using OpenQA.Selenium;
using OpenQA.Selenium.Internal;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    public class Element : IElement
    {
        #region Protected readonly fields

        protected readonly IWebElement ProxyWebElement;
        protected readonly IWebDriver WebDriver;

        #endregion

        #region Public constructors

        public Element(IWebElement webElement, IWebDriver webDriver)
        {
            ProxyWebElement = webElement;
            WebDriver = webDriver;
        }

        #endregion

        public bool Displayed
        {
            get
            {
                try
                {
                    // WebDriverException covers lookup failures such as a missing or stale
                    // element, so those report false instead of throwing.
                    return ProxyWebElement.Displayed;
                }
                catch (WebDriverException)
                {
                    return false;
                }
            }
        }

        public string TagName => ProxyWebElement.TagName;
        public string Text => ProxyWebElement.Text;
        public Point Location => ProxyWebElement.Location;
        public Size Size => ProxyWebElement.Size;

        #region Public methods implemented from IElement

        public string GetCssValue(string propertyName)
        {
            return ProxyWebElement.GetCssValue(propertyName);
        }

        public string GetAttribute(string attrubuteName)
        {
            return ProxyWebElement.GetAttribute(attrubuteName);
        }

        /// <summary>
        /// Searches are scoped to this element, not the whole page.
        /// </summary>
        public IWebElement FindElement(By by)
        {
            return ProxyWebElement.FindElement(by);
        }

        public ReadOnlyCollection<IWebElement> FindElements(By by)
        {
            return ProxyWebElement.FindElements(by);
        }

        #endregion
    }
}
