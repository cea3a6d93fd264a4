namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents an object with href (link).
    /// </summary>
    public interface IHasHref : IElement
    {
        #region Properties

        /// <summary>
        ///     Gets an href (link) of an object.
        /// </summary>
        string Href { get; }
        #endregion
    }
}
