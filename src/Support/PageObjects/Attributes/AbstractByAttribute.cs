/*
 * Carries one selector for a page-object member as a How strategy, a Using value, a Priority and
 * an optional custom By type. Finder builds a new Selenium By from these each time it is read, and
 * CompareTo lets several attributes on one member be sorted by ascending Priority. Derived
 * attributes pass their arguments to the protected constructors.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.Attributes
{
    /// <summary>
    /// Base of the selector attributes. Several may stand on one member; they are ordered by
    /// Priority.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public abstract class AbstractByAttribute : Attribute, IByAttribute
    {
        #region Public properties

        public string Using { get; set; }
        /// <summary>
        /// Lower values sort first; in the tests a Priority 1 id selector runs before a Priority 2
        /// class selector in a FindsBySequence chain.
        /// </summary>
        public int Priority { get; set; }
        public How How { get; set; }
        public Type CustomFinderType { get; set; }

        /// <summary>
        /// The locator for How and Using. How.Custom makes an instance of CustomFinderType with
        /// Using.
        /// </summary>
        public By Finder
        {
            get
            {
                switch (How)
                {
                    case How.Id:
                        return By.Id(Using);
                    case How.Name:
                        return By.Name(Using);
                    case How.TagName:
                        return By.TagName(Using);
                    case How.ClassName:
                        return By.ClassName(Using);
                    case How.CssSelector:
                        return By.CssSelector(Using);
                    case How.LinkText:
                        return By.LinkText(Using);
                    case How.PartialLinkText:
                        return By.PartialLinkText(Using);
                    case How.XPath:
                        return By.XPath(Using);
                }

                // Any How not matched above, such as How.Custom, lands here: CustomFinderType must
                // be a By with a constructor taking one string, as with ByIdFinder("menu") in the
                // tests; a null type makes Activator throw ArgumentNullException.
                return (By)Activator.CreateInstance(CustomFinderType, Using);
            }
        }

        #endregion

        #region Protected constructors

        /// <summary>
        /// Priority defaults to 0.
        /// </summary>
        protected AbstractByAttribute(How how, string @using, Type customFinderType = null) : this(how, @using, 0, customFinderType)
        {

        }

        protected AbstractByAttribute(How how, string @using, int priority, Type customFinderType = null)
        {
            How = how;
            Using = @using;
            Priority = priority;
            CustomFinderType = customFinderType;
        }

        #endregion

        #region Public methods implemented from IComparable

        public int CompareTo(object obj)
        {
            // Equal priorities compare as 0; an argument that is not an IByAttribute throws
            // InvalidCastException.
            return Priority.CompareTo(((IByAttribute)obj).Priority);
        }

        #endregion
    }
}
