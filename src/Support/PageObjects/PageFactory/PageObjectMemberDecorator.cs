/*
 * Fills page-object fields and writable properties as PageFactory passes them in one at a time.
 * For each member, it reads ByAttribute and ItemsByAttribute into By lists. It picks either the
 * supplied locator or one on the root context. It then wraps lookups in lazy proxies and
 * constructs the member's type around them. Single elements are built with (IWebElement, context),
 * and list types with (IWebElement, IReadOnlyCollection<IWebElement>, context). Any member this
 * class returns null for is left unset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.Attributes;
using SeleniumExtension.Support.PageObjects.Elements;

namespace SeleniumExtension.Support.PageObjects.PageFactory
{
    internal class PageObjectMemberDecorator : IPageObjectMemberDecorator
    {
        #region Private readonly fields

        private readonly ISearchContext _searchContext;

        #endregion

        #region Public constructors

        public PageObjectMemberDecorator(ISearchContext searchContext)
        {
            _searchContext = searchContext;
        }

        #endregion

        #region Public methods implemented from IPageObjectMemberDecorator

        public object Decorate(MemberInfo member, IElementLocator elementLocator)
        {
            if (member == null)
            {
                throw new ArgumentNullException("member", "memeber cannot be null");
            }

            Type memberType = null;
            var canWrite = false;

            var field = member as FieldInfo;
            var property = member as PropertyInfo;

            if (field != null)
            {
                memberType = field.FieldType;
            }

            if (property != null)
            {
                canWrite = property.CanWrite;
                memberType = property.PropertyType;
            }

            // Fields always qualify; properties qualify only when writable, and any other member
            // kind is skipped.
            if (field == null && (property == null || !canWrite))
            {
                return null;
            }

            ReadOnlyCollection<By> bys = CreateByLocatorList<ByAttribute>(member);
            ReadOnlyCollection<By> itemsBys = CreateByLocatorList<ItemsByAttribute>(member);

            // Without a ByAttribute the member is left alone, even if it has ItemsByAttribute.
            if (!bys.Any())
            {
                return null;
            }

            // CacheLookupAttribute switches on caching in both the element proxy and the list
            // proxy.
            bool cacheLookup = member.GetCustomAttributes(typeof(CacheLookupAttribute), true).Length > 0;

            if (HasAttribute<RootSearchContextAttribute>(member))
            {
                // Marked members ignore the parent's locator and search from the context given to
                // this decorator, which is the driver for pages and components.
                elementLocator = new DefaultElementLocator(_searchContext);
            }

            return CreateProxyObjectWrapper(memberType, elementLocator, bys, itemsBys, cacheLookup);
        }

        #endregion

        #region private members

        private bool HasAttribute<TAttribute>(MemberInfo member) where TAttribute : Attribute
        {
            return member.GetCustomAttributes(typeof(TAttribute), true).Length > 0;
        }

        private ReadOnlyCollection<By> CreateByLocatorList<TByAttribute>(MemberInfo member)
            where TByAttribute : IByAttribute
        {
            // Both combining attributes are read on every call, so they apply alike to the By list
            // and the ItemsBy list.
            bool hasChainedBy = Attribute.GetCustomAttributes(member, typeof(OpenQA.Selenium.Support.PageObjects.FindsBySequenceAttribute), true).Length > 0;
            bool findsByAll = Attribute.GetCustomAttributes(member, typeof(OpenQA.Selenium.Support.PageObjects.FindsByAllAttribute), true).Length > 0;

            if (hasChainedBy && findsByAll)
            {
                throw new ArgumentException("Cannot specify 'FindsBySequenceAttribute' and 'FindsByAllAttribute' on the same member");
            }

            var newByList = new List<By>();
            // Only attributes of the requested type are collected; inherited ones count too.
            var attributes = Attribute.GetCustomAttributes(member, typeof(TByAttribute), true);

            if (attributes.Length == 0)
            {
                return newByList.AsReadOnly();
            }

            // Array.Sort orders the attributes by their own comparison, and that order becomes the
            // order of the locators.
            Array.Sort(attributes);
            foreach (AbstractByAttribute attribute in attributes)
            {
                if (attribute.Using == null)
                {
                    // A locator with no value falls back to the member's name; this writes the
                    // name back into the attribute instance.
                    attribute.Using = member.Name;
                }
                newByList.Add(attribute.Finder);
            }

            // With FindsBySequence, the locators are collapsed into one ByChained: each locator
            // searches inside what the previous one found. For example, two ByAttributes become a
            // one-item list holding that chain.
            if (hasChainedBy)
            {
                var chainedBy = new ByChained(newByList.ToArray());
                newByList.Clear();
                newByList.Add(chainedBy);
            }

            // With FindsByAll, the locators collapse into one ByAll that matches elements
            // satisfying every locator.
            if (findsByAll)
            {
                var allBy = new ByAll(newByList.ToArray());
                newByList.Clear();
                newByList.Add(allBy);
            }

            return newByList.AsReadOnly();
        }

        private object CreateProxyObjectWrapper(Type memberType, IElementLocator elementLocator, ReadOnlyCollection<By> bys, ReadOnlyCollection<By> itemsBys, bool cacheLookup)
        {
            CheckMemberType(memberType);

            Type baseGenericType = GetBaseGenericType(memberType);
            
            // The container element is always proxied from the By list, whatever the member type.
            var webElement = (IWebElement)new ElementProxy(typeof(IWebElement), elementLocator, bys, cacheLookup).GetTransparentProxy();
            // Non-generic types with no generic base, such as Element or Component subclasses,
            // take the two-argument constructor.
            if (!memberType.IsGenericType && baseGenericType == null)
            {
                return Activator.CreateInstance(memberType, webElement, _searchContext);
            }

            // List types need item locators; for example, ElementsList<Element> with ByAttribute
            // on a table and ItemsByAttribute on rows gets a proxy for each.
            if (!itemsBys.Any())
            {
                throw new ArgumentException(string.Format("Type of member \'{0}\' has no \'ItemsByAttribute\'", memberType.Name));
            }

            if (memberType.IsGenericType)
            {
                CheckMemberTypeGeneric(memberType);
                var genericType = memberType.GetGenericArguments()[0];
                memberType = memberType.GetGenericTypeDefinition().MakeGenericType(genericType);
            }

            if (baseGenericType != null)
            {
                // A non-generic subclass of a generic list is checked through its first generic
                // base.
                CheckMemberTypeGeneric(baseGenericType);
            }

            var webElementsProxyList = (IReadOnlyCollection<IWebElement>) new ElementsListProxy(typeof(IReadOnlyCollection<IWebElement>), elementLocator, itemsBys, cacheLookup).GetTransparentProxy();

            // The list type is constructed around the container proxy and a lazily located item
            // collection.
            return Activator.CreateInstance(memberType, webElement, webElementsProxyList, _searchContext);
        }

        private void CheckMemberType(Type memberType)
        {
            if (!memberType.IsClass)
            {
                throw new ArgumentException(string.Format("Type of member \'{0}\' is not class", memberType.Name));
            }

            // The interface must appear in the type's interface list; classes derived from Element
            // get it through Element.
            if (!memberType.GetInterfaces().Contains(typeof(IElement)))
            {
                throw new ArgumentException(string.Format("Type of member \'{0}\' is not implements \'IElement\' interface", memberType.Name));
            }
        }

        private void CheckMemberTypeGeneric(Type memberType)
        {
            // Only called on generic types, so at least one argument exists; more than one is
            // rejected, and the single argument must be a class implementing IElement.
            if (memberType.GetGenericArguments().Length > 1)
            {
                throw new ArgumentException(string.Format("Type of member \'{0}\' contains more than one generic arguments", memberType.Name));
            }

            if (!memberType.GetGenericArguments()[0].IsClass)
            {
                throw new ArgumentException(string.Format("Generic type of member \'{0}\' is not class", memberType.Name));
            }

            if (!memberType.GetGenericArguments()[0].GetInterfaces().Contains(typeof(IElement)))
            {
                throw new ArgumentException(string.Format("Generic type of member \'{0}\' is not implements \'IElement\' interface", memberType.Name));
            }
        }

        /// <summary>
        /// Walks up the base chain, skipping the type itself, and returns the first generic base.
        /// If it reaches object first, it returns null.
        /// </summary>
        private Type GetBaseGenericType(Type type)
        {
            while (type.BaseType != null)
            {
                type = type.BaseType;
                if (type.IsGenericType)
                {
                    return type;
                }
            }
            return null;
        }

        #endregion
    }
}
