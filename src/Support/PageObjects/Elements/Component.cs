/*
 * An element that decorates its own members, searching inside this element rather than the whole
 * page. The driver is kept as the root context for RootSearchContext members.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.PageFactory;

namespace SeleniumExtension.Support.PageObjects.Elements
{
    public class Component : Element
    {
        public Component(IWebElement webElement, IWebDriver webDriver) : base(webElement, webDriver)
        {
            var decorator = new PageObjectMemberDecorator(webDriver);
            OpenQA.Selenium.Support.PageObjects.PageFactory.InitElements(this, this, decorator);
        }
    }
}
