namespace SeleniumExtension.Support.PageObjects.Elements
{
    /// <summary>
    /// An interface to use for elements which support Enabling.
    /// </summary>
    public interface IEnabling : IElement
    {
        /// <summary>
        /// Gets the boolean, whether the element is enabled.
        /// </summary>
        bool Enabled
        {
            // Read-only here, so code using this interface can check the state but cannot toggle
            // it.
            get;
        }
    }
}
