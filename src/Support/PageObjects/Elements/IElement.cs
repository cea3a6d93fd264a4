/*
 * Read-only view of a page element's visibility, tag, text, position and size, plus CSS and
 * attribute lookups; as an ISearchContext it can also find nested elements.
 */
using System.Drawing;
using OpenQA.Selenium;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents basic abstract wrapper around HTML object.
    /// </summary>
    public interface IElement : ISearchContext
    {
        bool Displayed { get; }

        string TagName { get; }

        string Text { get; }

        Point Location { get; }

        Size Size { get; }

        string GetCssValue(string propertyName);
        string GetAttribute(string attrubuteName);
    }
}
