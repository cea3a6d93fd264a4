namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents a wrapper around HTML object which may be clicked.
    /// </summary>
    public interface IClickable : IElement
    {
        /// <summary>
        ///     Performs click event.
        /// </summary>
        void Click();
    }
}
