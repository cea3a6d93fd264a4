/*
 * Checks the screenshot extensions by decoding each screenshot's PNG bytes into a Bitmap and
 * sampling pixels against the test page's colours: a red box, a yellow footer and a blue title
 * strip. Elements passed to a screenshot method must come out DarkGray. Full-length and full-page
 * images must be as tall as the document's scroll height, and element screenshots must be the
 * element's size.
 */
using System.Drawing;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.PageObjects;
using SeleniumExtension.Support.Extensions;
using SeleniumExtension.Support.PageObjects;
using SeleniumExtension.Support.PageObjects.Attributes;
using SeleniumExtension.Support.PageObjects.Elements;
using Xunit;

namespace SeleniumExtension.Tests
{
    [Collection("Browser")]
    public class ScreenshotTests
    {
        public class ColourPage : Page
        {
            [By(How.Id, "box")]
            public Element Box { get; set; }

            [By(How.Id, "footer")]
            public Element Footer { get; set; }

            public ColourPage(IWebDriver webDriver) : base(webDriver)
            {
            }
        }

        /// <summary>
        /// FromArgb with three components gives full alpha.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(255, 0, 0);
        private static readonly Color Yellow = Color.FromArgb(255, 255, 0);

        private readonly BrowserFixture _browser;

        public ScreenshotTests(BrowserFixture browser)
        {
            _browser = browser;
        }

        private static Bitmap Read(Screenshot screenshot)
        {
            return new Bitmap(new MemoryStream(screenshot.AsByteArray));
        }

        private static Color Centre(Bitmap image, IElement element)
        {
            // Samples the element's middle: at location (10, 100) with size 100x50 this reads
            // pixel (60, 125). The location is in page coordinates, so it matches the image only
            // where the image starts at the page top.
            return image.GetPixel(element.Location.X + element.Size.Width / 2, element.Location.Y + element.Size.Height / 2);
        }

        private static void AssertColour(Color expected, Color actual)
        {
            // Compares packed ARGB values, because Color equality also compares names, and a named
            // DarkGray would not equal the same unnamed colour read from the image.
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        private int PageHeight()
        {
            // Selenium returns a JavaScript integer as a boxed long, so it is unboxed to long
            // before narrowing to int; unboxing straight to int would throw InvalidCastException.
            return (int)(long)_browser.Driver.ExecuteScript("return document.documentElement.scrollHeight");
        }

        /// <summary>
        /// A page image: as tall as the page, ignored box grey, the footer captured at the bottom.
        /// </summary>
        private void AssertWholePage(Screenshot screenshot, ColourPage page)
        {
            var image = Read(screenshot);
            Assert.Equal(PageHeight(), image.Height);
            AssertColour(Color.DarkGray, Centre(image, page.Box));
            AssertColour(Yellow, Centre(image, page.Footer));
        }

        [Fact]
        public void ViewportScreenshotGreysTheIgnoredElement()
        {
            var driver = _browser.Open();
            var page = new ColourPage(driver);

            var image = Read(driver.GetScreenshot(page.Box));

            AssertColour(Color.DarkGray, Centre(image, page.Box));
            // (300, 5) lies in the title strip at the top of the page, which is blue.
            AssertColour(Color.FromArgb(0, 0, 255), image.GetPixel(300, 5));
        }

        [Fact]
        public void OverflowOverloadsLeaveTheStyleSet()
        {
            var driver = _browser.Open();

            // The overflow overloads leave their value on the root element's style after
            // returning, as the script reads back.
            driver.GetScreenshot(StyleOverflow.Hidden);
            Assert.Equal("hidden", driver.ExecuteScript("return document.documentElement.style.overflow"));

            driver.GetFullLengthScreenshot(StyleOverflow.Scroll);
            Assert.Equal("scroll", driver.ExecuteScript("return document.documentElement.style.overflow"));
        }

        [Fact]
        public void FullLengthScreenshotStitchesTheWholePage()
        {
            var driver = _browser.Open();
            var page = new ColourPage(driver);

            AssertWholePage(driver.GetFullLengthScreenshot(page.Box), page);
        }

        [Fact]
        public void FullPageScreenshotStitchesTheWholePage()
        {
            var driver = _browser.Open();
            var page = new ColourPage(driver);

            AssertWholePage(driver.GetFullPageScreenshot(page.Box), page);
        }

        [Fact]
        public void ElementScreenshotsAreCroppedFromThePage()
        {
            var driver = _browser.Open();
            var page = new ColourPage(driver);

            // GetElementsScreenshot is run through both extension classes, and both results must
            // pass the same checks.
            foreach (var screenshots in new[]
            {
                WebDriverScreenshotExtension.GetElementsScreenshot(driver, page.Box, page.Footer),
                WebDriverScreenshotExtensions.GetElementsScreenshot(driver, page.Box, page.Footer)
            })
            {
                var box = Read(screenshots[0]);
                var footer = Read(screenshots[1]);
                Assert.Equal(page.Box.Size, box.Size);
                Assert.Equal(page.Footer.Size, footer.Size);
                // (50, 25) lies inside each crop, whose top-left is the element's own corner.
                AssertColour(Red, box.GetPixel(50, 25));
                AssertColour(Yellow, footer.GetPixel(50, 25));
            }
        }
    }
}
