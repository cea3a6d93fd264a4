/*
 * Defines six named overflow settings as one enumeration.
 */
namespace SeleniumExtension.Support.Extensions
{
    /// <summary>
    /// With no explicit values, Visible is zero and Inherit is five.
    /// </summary>
    public enum StyleOverflow
    {
        Visible,
        Hidden,
        Scroll,
        Auto,
        Initial,
        Inherit
    }
}
