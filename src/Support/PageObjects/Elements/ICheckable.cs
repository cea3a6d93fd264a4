namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    /// Represents a wrapper around input element with type checkbox. Provides methods and properties that allow you to perform checkbox actions.
    /// </summary>
    public interface ICheckable : IElement
    {
        /// <summary>
        /// Gets a value indicating whether checkbox is selected (checked).
        /// </summary>
        bool Checked { get; }

        /// <summary>
        /// Performs click to change checkbox state.
        /// </summary>
        void Check();
    }
}
