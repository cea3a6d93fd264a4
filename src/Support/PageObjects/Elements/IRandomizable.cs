/*
 * Element list that can hand out one of its elements picked at random.
 */
namespace SeleniumExtension.Support.PageObjects.Elements
{
    public interface IRandomizable<out TElement> : IElementsList<TElement> where TElement : IElement
    {
        TElement Random { get; }
    }
}
