/*
 * Typed, indexable list of page-object items. Each access rebuilds the wrappers from the current
 * web elements, so indexes refer to the page as it is at the time of access.
 */
using System.Collections.Generic;
using OpenQA.Selenium;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    public class ElementsList<TElement> : AbstractElementsList<TElement>, IRandomizable<TElement>, IHasIndexer<TElement, int> where TElement : IElement
    {
        #region Public properties

        public TElement Random
        {
            get
            {
                var elements = ProxyWebElements;
                // A new Random is created for each read, and the pick is uniform over the current
                // items. On an empty list, Next(0) returns 0 and the indexer throws
                // ArgumentOutOfRangeException.
                return elements[new System.Random().Next(elements.Count)];
            }
        }

        public TElement this[int index] => ProxyWebElements[index];

        #endregion

        #region Public constructors

        public ElementsList(IWebElement webElement, IReadOnlyCollection<IWebElement> webElements, IWebDriver webDriver) : base(webElement, webElements, webDriver)
        {

        }

        #endregion

        #region Public methods inherited from AbstractElementsList

        public override IEnumerator<TElement> GetEnumerator()
        {
            return ProxyWebElements.GetEnumerator();
        }

        #endregion
    }
}
