/*
 * Element whose content can be cleared and typed into.
 */
namespace SeleniumExtension.Support.PageObjects.Elements
{
    public interface IEditable : IElement
    {
        void Clear();

        void SendKeys(string text);
    }
}
