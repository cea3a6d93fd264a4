/*
 * Tests page objects against the shared browser's test page. Nested classes declare members with
 * selector attributes; each test opens the page afresh, builds a page object on the driver and
 * compares member values with the page's known content. Together they cover element properties,
 * searches inside a component or from the root, list items, custom, sequence and cached locators,
 * and the ArgumentException thrown when a page declares a member wrongly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.Attributes;
using SeleniumExtension.Support.PageObjects.Elements;
using Xunit;

namespace SeleniumExtension.Tests
{
    [Collection("Browser")]
    public class PageObjectTests
    {
        #region Page objects

        /// <summary>
        /// A By subclass with a single string constructor, so How.Custom can create it by
        /// reflection; both find methods look up the given id.
        /// </summary>
        public class ByIdFinder : By
        {
            public ByIdFinder(string id)
            {
                FindElementMethod = context => context.FindElement(Id(id));
                FindElementsMethod = context => context.FindElements(Id(id));
            }
        }

        public class Panel : Component
        {
            [By(How.ClassName, "name")]
            public Element Name { get; set; }

            /// <summary>
            /// RootSearchContext makes the lookup start from the document instead of the panel:
            /// Name reads "Inner" inside the panel and RootName reads "Outer".
            /// </summary>
            [RootSearchContext]
            [By(How.ClassName, "name")]
            public Element RootName { get; set; }

            public Panel(IWebElement webElement, IWebDriver webDriver) : base(webElement, webDriver)
            {
            }
        }

        /// <summary>
        /// Subclass of ElementsList with the same three-argument constructor, so a list member can
        /// be declared with its own list type.
        /// </summary>
        public class Menu : ElementsList<Element>
        {
            public Menu(IWebElement webElement, IReadOnlyCollection<IWebElement> webElements, IWebDriver webDriver) : base(webElement, webElements, webDriver)
            {
            }
        }

        public class TestPage : Page
        {
            [By(How.Id, "title")]
            public Element Title { get; set; }

            [By(How.Id, "panel")]
            public Panel Panel { get; set; }

            [By(How.Id, "menu")]
            [ItemsBy(How.TagName, "li")]
            public ElementsList<Element> Items { get; set; }

            [By(How.Custom, "menu", typeof(ByIdFinder))]
            [ItemsBy(How.CssSelector, "#menu li")]
            public Menu Menu { get; set; }

            /// <summary>
            /// No element has this id; the test expects Displayed to be false rather than an
            /// exception.
            /// </summary>
            [By(How.Id, "missing")]
            public Element Missing { get; set; }

            /// <summary>
            /// With a null class name the test still expects the title's text.
            /// </summary>
            [By(How.ClassName, null)]
            public Element Heading { get; set; }

            /// <summary>
            /// Selectors run in ascending Priority: the Id panel lookup (1) first, then the class
            /// name inside it (2), giving "Inner".
            /// </summary>
            [FindsBySequence]
            [By(How.ClassName, "name", 2)]
            [By(How.Id, "panel", 1)]
            public Element PanelName { get; set; }

            /// <summary>
            /// After a script renames the title's id, this member still reads "Title" while the
            /// uncached Title is no longer displayed.
            /// </summary>
            [CacheLookup]
            [By(How.Id, "title")]
            public Element CachedTitle { get; set; }

            public TestPage(IWebDriver webDriver) : base(webDriver)
            {
            }
        }

        /// <summary>
        /// Lacks ItemsBy, so construction throws ArgumentException.
        /// </summary>
        public class ListWithoutItemsPage : Page
        {
            [By(How.Id, "menu")]
            public ElementsList<Element> Items { get; set; }

            public ListWithoutItemsPage(IWebDriver webDriver) : base(webDriver)
            {
            }
        }

        /// <summary>
        /// Combines FindsBySequence with FindsByAll, which construction refuses.
        /// </summary>
        public class SequenceAndAllPage : Page
        {
            [FindsBySequence]
            [FindsByAll]
            [By(How.Id, "title")]
            public Element Title { get; set; }

            public SequenceAndAllPage(IWebDriver webDriver) : base(webDriver)
            {
            }
        }

        /// <summary>
        /// Typed IWebElement rather than an element type, which construction refuses.
        /// </summary>
        public class NoElementTypePage : Page
        {
            [By(How.Id, "title")]
            public IWebElement Title { get; set; }

            public NoElementTypePage(IWebDriver webDriver) : base(webDriver)
            {
            }
        }

        #endregion

        private readonly BrowserFixture _browser;

        public PageObjectTests(BrowserFixture browser)
        {
            _browser = browser;
        }

        [Fact]
        public void GridHubOpensASessionThatDrivesAPage()
        {
            Assert.Equal("http://localhost:" + _browser.Port, _browser.Hub.Url);
            Assert.Equal("Test page", _browser.Open().Title);
        }

        [Fact]
        public void PageMembersReadTheRealElements()
        {
            var page = new TestPage(_browser.Open());

            Assert.Equal("Title", page.Title.Text);
            Assert.Equal("h1", page.Title.TagName);
            Assert.True(page.Title.Displayed);
            // Location, height and colour come from the test page's styles for the title.
            Assert.Equal(new Point(0, 0), page.Title.Location);
            Assert.Equal(40, page.Title.Size.Height);
            Assert.Equal("Main", page.Title.GetAttribute("title"));
            Assert.Equal("rgba(0, 0, 255, 1)", page.Title.GetCssValue("background-color"));
            Assert.Equal("Inner", page.Panel.FindElement(By.TagName("span")).Text);
            Assert.Single(page.Panel.FindElements(By.TagName("span")));
        }

        [Fact]
        public void ComponentMembersSearchInsideItsElementOrFromTheRoot()
        {
            var page = new TestPage(_browser.Open());

            Assert.Equal("Inner", page.Panel.Name.Text);
            Assert.Equal("Outer", page.Panel.RootName.Text);
        }

        [Fact]
        public void ElementsListGivesItsItems()
        {
            var page = new TestPage(_browser.Open());

            // The indexer is zero-based: [1] is the second item.
            Assert.Equal("Two", page.Items[1].Text);
            Assert.Equal(new[] { "One", "Two", "Three" }, page.Items.Select(item => item.Text));
            // Random returns one of the three items, so only membership is checked.
            Assert.Contains(page.Items.Random.Text, new[] { "One", "Two", "Three" });
        }

        [Fact]
        public void LocatorRules()
        {
            var page = new TestPage(_browser.Open());

            Assert.False(page.Missing.Displayed);
            Assert.Equal("Title", page.Heading.Text);
            Assert.Equal("Inner", page.PanelName.Text);
            Assert.Equal(new[] { "One", "Two", "Three" }, page.Menu.Select(item => item.Text));

            Assert.Equal("Title", page.CachedTitle.Text);
            _browser.Driver.ExecuteScript("document.getElementById('title').id = 'renamed';");
            Assert.Equal("Title", page.CachedTitle.Text);
            Assert.False(page.Title.Displayed);
        }

        [Fact]
        public void MisdeclaredMembersAreRefused()
        {
            var driver = _browser.Open();

            Assert.Throws<ArgumentException>(() => new ListWithoutItemsPage(driver));
            Assert.Throws<ArgumentException>(() => new SequenceAndAllPage(driver));
            Assert.Throws<ArgumentException>(() => new NoElementTypePage(driver));
        }
    }
}
