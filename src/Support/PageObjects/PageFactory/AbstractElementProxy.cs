/*
 * Transparent proxy that stands in for a web element or element collection. Each call made on it
 * is forwarded to the object from GetRepresentedValue, so lookups happen on use rather than at
 * decoration time.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;

namespace SeleniumExtension.Support.PageObjects.PageFactory
{
    internal abstract class AbstractElementProxy : RealProxy
    {
        protected readonly bool Cache;
        protected readonly IElementLocator ElementLocator;
        protected readonly IEnumerable<By> Bys;

        protected AbstractElementProxy(System.Type classToProxy, IElementLocator elementLocator, IEnumerable<By> bys, bool cache) : base(classToProxy)
        {
            ElementLocator = elementLocator;
            Bys = bys;
            Cache = cache;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var methodCall = (IMethodCallMessage)msg;

            var methodInfo = (MethodInfo)methodCall.MethodBase;
            // GetType calls are answered with null without locating anything.
            if (methodInfo.Name.Equals(@"GetType"))
            {
                return new ReturnMessage(null, null, 0, methodCall.LogicalCallContext, methodCall);
            }
            try
            {
                // The call is replayed by reflection on the located target with the original
                // arguments.
                return new ReturnMessage(methodInfo.Invoke(GetRepresentedValue(), methodCall.Args), null, 0,
                    methodCall.LogicalCallContext, methodCall);
            }
            catch (TargetInvocationException tie)
            {
                // Reflection wraps the target's exceptions, so the inner exception is returned
                // instead, and callers see, for example, the original lookup failure.
                return new ReturnMessage(tie.InnerException, methodCall);
            }
        }

        protected abstract object GetRepresentedValue();
    }
}
