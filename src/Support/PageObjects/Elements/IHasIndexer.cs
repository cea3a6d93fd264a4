namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    ///     Represents an object with indexer that allows to access an element by index.
    /// </summary>
    /// <typeparam name="TElement">Specifies a type of element in a containter.</typeparam>
    /// <typeparam name="TType">Specifies a type of the index.</typeparam>
    public interface IHasIndexer<out TElement, in TType> : IElementsList<TElement> where TElement : IElement
    {
        #region Indexer

        /// <summary>
        ///     Gets an element by index.
        /// </summary>
        /// <param name="index">Index of the element.</param>
        /// <returns>Element of specified type (or inherited from ones).</returns>
        TElement this[TType index] { get; }
        #endregion
    }
}
