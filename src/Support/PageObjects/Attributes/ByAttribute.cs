/*
 * Marks a page-object member with a locator. The decorator turns such attributes into the By list
 * that finds the member's own element.
 */
using System;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.Attributes
{
    public class ByAttribute : AbstractByAttribute
    {
        #region Public constructors

        public ByAttribute(How how, string @using, Type customFinderType = null) : base(how, @using, customFinderType)
        {

        }

        public ByAttribute(How how, string @using, int priority, Type customFinderType = null) : base(how, @using, priority, customFinderType)
        {

        }

        #endregion
    }
}
