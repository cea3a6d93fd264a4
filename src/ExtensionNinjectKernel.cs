/*
 * Builds one shared Ninject kernel, once per process, from the extension module's bindings.
 */
using Ninject;

namespace SeleniumExtension
{
    internal static class ExtensionNinjectKernel
    {
        public static readonly StandardKernel Kernel;

        static ExtensionNinjectKernel()
        {
            Kernel = new StandardKernel(new ExtensionNinjectModule());
        }
    }
}
