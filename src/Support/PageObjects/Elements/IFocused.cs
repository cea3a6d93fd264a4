namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents an object that can be focused.
    /// </summary>
    public interface IFocused : IElement
    {
        #region Properties

        /// <summary>
        ///     Gets a value indicating whether object is focused.
        /// </summary>
        bool Focused { get; }
        #endregion
    }
}
