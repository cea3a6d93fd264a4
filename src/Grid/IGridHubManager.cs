namespace SeleniumExtension.Grid
{
    /// <summary>
    /// Contract for the manager of grid hubs, bound as a singleton.
    /// </summary>
    public interface IGridHubManager
    {
    }
}
