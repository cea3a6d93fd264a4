/*
 * Proxy for a single element. Without caching, it locates the element again on every call; with
 * caching, it keeps the first non-null result.
 */
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.PageFactory
{
    internal class ElementProxy : AbstractElementProxy
    {
        #region Private fields

        private IWebElement _element;

        #endregion

        #region Internal constructors

        internal ElementProxy(System.Type classToProxy, IElementLocator elementLocator, IEnumerable<By> bys, bool cache) : base(classToProxy, elementLocator, bys, cache)
        {

        }

        #endregion

        protected override object GetRepresentedValue()
        {
            if (_element != null && Cache)
            {
                return _element;
            }

            return _element = ElementLocator.LocateElement(Bys);
        }
    }
}
