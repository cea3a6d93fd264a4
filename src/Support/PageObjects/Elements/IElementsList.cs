using System.Collections.Generic;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    /// A list of elements, each exposed as a TElement.
    /// </summary>
    public interface IElementsList<out TElement> : IEnumerable<TElement> where TElement : IElement
    {
    }
}
