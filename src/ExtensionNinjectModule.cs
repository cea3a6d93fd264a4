/*
 * Maps the extension's interfaces to their implementations for the shared kernel; the grid hub
 * manager is a singleton, and the other bindings use Ninject's default transient scope.
 */
using SeleniumExtension.Grid;
using SeleniumExtension.Grid.Implementation;
using Ninject.Modules;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.PageFactory;
using SeleniumExtension.Support.Utils;

namespace SeleniumExtension
{
    internal class ExtensionNinjectModule : NinjectModule
    {
        public override void Load()
        {
            Bind<IGridHub>().To<GridHub>();
            // Singleton scope makes each resolution within the kernel return the same manager
            // instance.
            Bind<IGridHubManager>().To<GridHubManager>().InSingletonScope();
            Bind<IPageObjectMemberDecorator>().To<PageObjectMemberDecorator>();
            Bind<IWait>().To<Wait>();
        }
    }
}
