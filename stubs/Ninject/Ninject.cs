// Stand-in for Ninject, which the package registry here does not serve. It holds only the members
// that ExtensionNinjectKernel and ExtensionNinjectModule call: the kernel loads its modules, and
// each module records its bindings. Nothing resolves from the kernel, so it has no resolving.
using System;
using System.Collections.Generic;
using Ninject.Modules;

namespace Ninject
{
    public class StandardKernel
    {
        public StandardKernel(params NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Load();
            }
        }
    }

    /// <summary>
    /// One recorded binding: the service, the implementation it is bound to, and whether one
    /// instance is shared.
    /// </summary>
    public class Binding
    {
        public Type Service { get; }
        public Type Implementation { get; private set; }
        public bool Singleton { get; private set; }

        public Binding(Type service)
        {
            Service = service;
        }

        public Binding To<TImplementation>()
        {
            Implementation = typeof(TImplementation);
            return this;
        }

        public Binding InSingletonScope()
        {
            Singleton = true;
            return this;
        }
    }
}

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        public List<Binding> Bindings { get; } = new List<Binding>();

        public abstract void Load();

        protected Binding Bind<T>()
        {
            var binding = new Binding(typeof(T));
            Bindings.Add(binding);
            return binding;
        }
    }
}
