/*
 * Base for page-object lists made of one container element plus a collection of raw web elements.
 * Subclasses expose the items as typed wrappers through ProxyWebElements.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OpenQA.Selenium;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    public abstract class AbstractElementsList<TElement> : Element, IElementsList<TElement> where TElement : IElement
    {
        #region Private readonly fields

        private readonly IReadOnlyCollection<IWebElement> _webElements;

        #endregion

        #region Protected constructors

        protected AbstractElementsList(IWebElement webElement, IReadOnlyCollection<IWebElement> webElements, IWebDriver webDriver) : base(webElement, webDriver)
        {
            _webElements = webElements;
        }

        #endregion

        #region Public virtual methods

        public abstract IEnumerator<TElement> GetEnumerator();

        #endregion

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Every read builds a fresh list, creating one TElement per web element through its
        /// (IWebElement, IWebDriver) constructor. The collection behind it may be located again on
        /// each read, so the count can change between reads.
        /// </summary>
        protected ReadOnlyCollection<TElement> ProxyWebElements => _webElements.Select(webElement => (TElement)System.Activator.CreateInstance(typeof(TElement), webElement, WebDriver)).ToList().AsReadOnly();
    }
}
