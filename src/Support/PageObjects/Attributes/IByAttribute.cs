using System;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.Attributes
{
    /// <summary>
    ///     Defines the interface of attributes that serve as selectors
    /// </summary>
    internal interface IByAttribute : IComparable
    {
        #region Properties

        /// <summary>
        /// Selector value read according to How.
        /// </summary>
        string Using { get; set; }

        /// <summary>
        /// Ordering key used when several selector attributes apply, via IComparable.
        /// </summary>
        int Priority { get; set; }

        How How { get; set; }

        /// <summary>
        /// Finder type used when How requires a custom lookup.
        /// </summary>
        Type CustomFinderType { get; set; }

        #endregion
    }
}
