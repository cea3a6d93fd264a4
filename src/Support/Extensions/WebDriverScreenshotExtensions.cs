/*
 * Captures screenshots taller than the browser window, then crops them or masks parts of them. The
 * private Bitmap overload measures the page through GetTotalPageHeight. It then scrolls one window
 * height at a time and stitches each viewport capture into one page-sized bitmap. Both public
 * methods start from that bitmap: one cuts out each element's rectangle, and the other paints over
 * ignored elements. Each result is encoded as PNG inside a base64 Screenshot. The scripts scroll
 * the page as they run, so its scroll position changes after any call.
 */
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System;
using SeleniumExtension.Support.PageObjects.Elements;
using SeleniumExtension.Support.Utils;

namespace SeleniumExtension.Support.Extensions
{
    public static class WebDriverScreenshotExtensions
    {
        /// <summary>
        /// Gets screenshots of those elements
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="elements"></param>
        /// <returns>Read-only Screenshot list of elements</returns>
        public static ReadOnlyCollection<Screenshot> GetElementsScreenshot(this RemoteWebDriver driver, params IElement[] elements)
        {
            driver.Manage().Window.Maximize();

            var allElementsImages = new List<Screenshot>();
            // This one-argument call binds to the private Bitmap overload, not the public params
            // overload, because C# prefers a match in normal form over a params expansion.
            using (Bitmap allBitmap = GetFullPageScreenshot(driver))
            {
                foreach (var element in elements)
                {
                    // The crop bitmap takes the element's size, so a zero width or height makes
                    // the Bitmap constructor throw for that element.
                    using (var regionElementBitmap = new Bitmap(element.Size.Width, element.Size.Height))
                    {
                        using (Graphics g = Graphics.FromImage(regionElementBitmap))
                        {
                            // Location is taken as the top-left corner in full-page coordinates.
                            // For example, an element at (40, 1200) sized 300x50 is copied from
                            // rows 1200 to 1249 of the stitched bitmap.
                            Rectangle rectangle = new Rectangle(element.Location.X, element.Location.Y, element.Size.Width, element.Size.Height);
                            g.DrawImage(allBitmap, 0, 0, rectangle, GraphicsUnit.Pixel);
                        }

                        using (var stream = new MemoryStream())
                        {
                            regionElementBitmap.Save(stream, ImageFormat.Png);
                            // One Screenshot is added per element, in the order the elements were
                            // passed.
                            allElementsImages.Add(new Screenshot(Convert.ToBase64String(stream.ToArray())));
                        }
                    }
                }
            }

            return new ReadOnlyCollection<Screenshot>(allElementsImages);
        }

        /// <summary>
        /// Gets all-page screenshot. All the <paramref name="ignoredElements"/> will be highlighted dark-gray.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="ignoredElements"></param>
        /// <returns>Screenshot</returns>
        public static Screenshot GetFullPageScreenshot(this RemoteWebDriver driver, params IElement[] ignoredElements)
        {

            // The same overload rule applies here, so the stitched bitmap is painted on in place
            // and disposed once it has been encoded.
            using (Bitmap wholePageImage = GetFullPageScreenshot(driver))
            {
                using (Graphics g = Graphics.FromImage(wholePageImage))
                {
                    foreach (var ignoredElement in ignoredElements)
                    {
                        // Each ignored element's Location and Size rectangle is filled with solid
                        // dark gray, hiding its content in the result; with no ignored elements,
                        // the page is returned unchanged.
                        g.FillRectangle(Brushes.DarkGray, new Rectangle(ignoredElement.Location.X, ignoredElement.Location.Y, ignoredElement.Size.Width, ignoredElement.Size.Height));
                    }
                    g.Save();
                }

                using (var stream = new MemoryStream())
                {
                    wholePageImage.Save(stream, ImageFormat.Png);
                    return new Screenshot(Convert.ToBase64String(stream.ToArray()));
                }
            }
        }



        #region Private methods

        private static Bitmap GetFullPageScreenshot(RemoteWebDriver driver)
        {
            var totalHeight = GetTotalPageHeight(driver);

            // The width comes from the body's offsetWidth, while the height is measured on the
            // root element inside GetTotalPageHeight.
            var totalWidth = (int)(((long)driver.ExecuteScript("return document.body.offsetWidth")));
            var windowHeight = (int)(((long)driver.ExecuteScript("return window.innerHeight")));

            // A page shorter than the window is raised to one window height, so the loop runs once
            // and each tile fits inside the bitmap.
            if (totalHeight < windowHeight)
            {
                totalHeight = windowHeight;
            }

            var wholePageImage = new Bitmap(totalWidth, totalHeight);

            for (var scrollOffset = 0; scrollOffset < totalHeight; scrollOffset += windowHeight)
            {
                driver.ExecuteScript($"window.scrollTo(0, {scrollOffset})");
                using (Graphics g = Graphics.FromImage(wholePageImage))
                {
                    using (var stream = new MemoryStream(driver.GetScreenshot().AsByteArray))
                    using (var image = Image.FromStream(stream))
                    {
                        // The last tile is pinned to the page bottom. With totalHeight 2500 and
                        // windowHeight 1000, the offsets are 0, 1000 and 2000; at 2000, 3000
                        // exceeds 2500, so that capture is drawn at y = 1500.
                        int y = scrollOffset + windowHeight > totalHeight ? totalHeight - windowHeight : scrollOffset;
                        // Each viewport capture is drawn stretched into a rectangle of totalWidth
                        // by windowHeight at the chosen y.
                        g.DrawImage(image, new Rectangle(0, y, totalWidth, windowHeight));
                    }

                    g.Save();
                }
            }

            // The caller owns the returned bitmap and must dispose it, as both public callers do
            // with using.
            return wholePageImage;
        }

        private static int GetTotalPageHeight(RemoteWebDriver driver)
        {

            driver.Manage().Window.Maximize();
            var totalHeight = 0;
            while (true)
            {
                // The root element's scrollHeight is read again on every pass, because scrolling
                // can make the page grow.
                var currentHeight =
                    (int) ((long) driver.ExecuteScript("return document.body.parentNode.scrollHeight"));
                // The script has no return statement, so ExecuteScript yields null. The wait
                // therefore never succeeds: it repeats the scroll until its timeout, then returns
                // without throwing.
                new Wait().Until(
                    () => driver.ExecuteScript($"window.scrollTo(0, {currentHeight})"), throwTimeoutException: false);

                // The loop ends when scrolling to the bottom no longer increases scrollHeight. For
                // example, readings of 2000, 3000 and 3000 return 3000.
                if (currentHeight <= totalHeight)
                {
                    return totalHeight;
                }

                totalHeight = currentHeight;
            }
        }

        #endregion
    }
}
