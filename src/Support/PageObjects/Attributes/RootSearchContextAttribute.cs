/*
 * Marks members that must be found from the decorator's root context.
 */
using System;

namespace SeleniumExtension.Support.PageObjects.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RootSearchContextAttribute : Attribute
    {
        public RootSearchContextAttribute() { }
    }
}
