/*
 * Proxy for an element collection. The collection is located again on every call unless caching is
 * on and a collection has already been found.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.PageFactory
{
    internal class ElementsListProxy : AbstractElementProxy
    {
        #region Private fields

        private ReadOnlyCollection<IWebElement> _elementList;

        #endregion

        #region Internal constructors

        internal ElementsListProxy(System.Type classToProxy, IElementLocator elementLocator, IEnumerable<By> bys, bool cache) : base(classToProxy, elementLocator, bys, cache)
        {

        }

        #endregion

        protected override object GetRepresentedValue()
        {
            if (_elementList != null && Cache)
            {
                return _elementList;
            }

            // The result is stored even without caching but is reused only when Cache is set.
            return _elementList = ElementLocator.LocateElements(Bys);
        }
    }
}
