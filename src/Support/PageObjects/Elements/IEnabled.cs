namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents an object that can be in enabled or disabled state.
    /// </summary>
    public interface IEnabled : IElement
    {
        #region Properties

        /// <summary>
        ///     Gets a value indicating whether object is in enabled state.
        /// </summary>
        bool Enabled { get; }
        #endregion
    }
}
