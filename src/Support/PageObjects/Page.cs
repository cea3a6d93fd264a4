/*
 * Base for page objects: decorated fields and properties are filled in before a subclass
 * constructor body runs, searching from the driver.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.PageFactory;

namespace SeleniumExtension.Support.PageObjects
{
    public abstract class Page
    {
        protected readonly IWebDriver WebDriver;

        protected Page(IWebDriver webDriver)
        {
            WebDriver = webDriver;

            var decorator = new PageObjectMemberDecorator(webDriver);
            OpenQA.Selenium.Support.PageObjects.PageFactory.InitElements(webDriver, this, decorator);
        }
    }
}
