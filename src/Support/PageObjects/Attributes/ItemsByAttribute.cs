/*
 * Marks a list member with a locator for its items. The decorator builds the item By list from
 * these attributes, and list-typed members require one.
 */
using System;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.Attributes
{
    public class ItemsByAttribute : AbstractByAttribute
    {
        #region Public constructors

        public ItemsByAttribute(How how, string @using, Type customFinderType = null) : base(how, @using, customFinderType)
        {

        }

        public ItemsByAttribute(How how, string @using, int priority, Type customFinderType = null) : base(how, @using, priority, customFinderType)
        {

        }

        #endregion
    }
}
