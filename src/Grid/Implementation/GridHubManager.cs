/*
 * Empty class implementing the memberless IGridHubManager contract.
 */
namespace SeleniumExtension.Grid.Implementation
{
    public class GridHubManager : IGridHubManager
    {
    }
}
