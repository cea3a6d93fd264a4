using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using SeleniumExtension.Support.PageObjects.Elements;
using SeleniumExtension.Support.Utils;

namespace SeleniumExtension.Support.Extensions
{
    /// <summary>
    /// Screenshot specific extension methods for WebDriver class
    /// </summary>
    public static class WebDriverScreenshotExtension
    {
        /// <summary>
        /// Capture screenshot of element. For correct screen capture scroll till element first
        /// </summary>
        /// <param name="driver">Reference to web driver</param>
        /// <param name="elements">Element to be captured</param>
        /// <returns>Screenshot of element</returns>
        public static ReadOnlyCollection<Screenshot> GetElementsScreenshot(this RemoteWebDriver driver, params IElement[] elements)
        {
            var screenshots = new List<Screenshot>();
            // Element locations are page coordinates, so the element is cropped from the stitched
            // full-length image rather than from the visible viewport.
            using (var fullPageScreenshot = GetFullLengthScreenshot(driver))
            {
                foreach (var element in elements)
                {
                    using (var screenshot = new Bitmap(element.Size.Width, element.Size.Height))
                    {
                        using (var graphics = Graphics.FromImage(screenshot))
                        {
                            var destRect = new Rectangle(element.Location.X, element.Location.Y, element.Size.Width, element.Size.Height);
                            // The source rectangle is the element's page area and the drawing starts at
                            // the bitmap origin, so an element reaching past the page leaves transparent
                            // pixels.
                            graphics.DrawImage(fullPageScreenshot, 0, 0, destRect, GraphicsUnit.Pixel);
                        }

                        using (var screenshotStream = new MemoryStream())
                        {
                            screenshot.Save(screenshotStream, System.Drawing.Imaging.ImageFormat.Png);
                            screenshots.Add(new Screenshot(Convert.ToBase64String(screenshotStream.ToArray())));
                        }
                    }
                }
            }

            return new ReadOnlyCollection<Screenshot>(screenshots);
        }

        /// <summary>
        /// Gets a <see cref="Screenshot" /> object representing the image of the page on the screen.
        /// Ignores an element on which a screenshot is taken.
        /// </summary>
        /// <param name="driver">Reference to driver</param>
        /// <param name="overflow">Needed <see cref="StyleOverflow"/> style on page. This parameter impacts on performance!</param>
        /// <param name="ignoredElements">Elements that will be filled with dark gray color</param>
        /// <returns>A <see cref="Screenshot" /> object containing the image.</returns>
        public static Screenshot GetScreenshot(this RemoteWebDriver driver, StyleOverflow overflow, params IElement[] ignoredElements)
        {
            // The overflow style stays on the document element after the capture; later
            // screenshots on the same page also use it.
            driver.ExecuteScript(string.Format("document.documentElement.style.overflow = '{0}';", overflow.ToString().ToLower()), new object[0]);
            return GetScreenshot(driver, ignoredElements);
        }

        /// <summary>
        /// Gets a <see cref="Screenshot" /> object representing the image of the page on the screen.
        /// Ignores an element on which a screenshot is taken.
        /// </summary>
        /// <param name="driver">Reference to driver</param>
        /// <param name="ignoredElements">Elements that will be filled with dark gray color</param>
        /// <returns>A <see cref="Screenshot" /> object containing the image.</returns>
        public static Screenshot GetScreenshot(this RemoteWebDriver driver, params IElement[] ignoredElements)
        {
            using (var fullScreenshotStream = new MemoryStream(driver.GetScreenshot().AsByteArray))
            using (var screenshot = new Bitmap(fullScreenshotStream))
            {
                // Ignored element locations are drawn in image pixel coordinates, so in a viewport
                // capture they line up only while the page is scrolled to the top.
                FillIgnoredElements(screenshot, ignoredElements);

                using (var resultStream = new MemoryStream())
                {
                    screenshot.Save(resultStream, System.Drawing.Imaging.ImageFormat.Png);
                    return new Screenshot(Convert.ToBase64String(resultStream.ToArray()));
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="Screenshot" /> object representing the image of the page on the screen.
        /// Page should be styled with 'overflow: hidden;' style.
        /// Page will scrolled while capture full-length screenshot.
        /// </summary>
        /// <param name="driver">Reference to driver</param>
        /// <param name="overflow">Needed <see cref="StyleOverflow"/> style on page. This parameter impacts on performance!</param>
        /// <param name="ignoredElements">Elements that will be filled with dark gray color</param>
        /// <returns>A <see cref="Screenshot" /> object containing the full length image.</returns>
        public static Screenshot GetFullLengthScreenshot(this RemoteWebDriver driver, StyleOverflow overflow, params IElement[] ignoredElements)
        {
            // Setting overflow before the stitching decides whether scrollbars show in every
            // captured part.
            driver.ExecuteScript(string.Format("document.documentElement.style.overflow = '{0}';", overflow.ToString().ToLower()), new object[0]);
            return GetFullLengthScreenshot(driver, ignoredElements);
        }

        /// <summary>
        /// Gets a <see cref="Screenshot" /> object representing the image of the page on the screen.
        /// Page should be styled with 'overflow: hidden;' style.
        /// Page will scrolled while capture full-length screenshot.
        /// </summary>
        /// <param name="driver">Reference to driver</param>
        /// <param name="ignoredElements">Elements that will be filled with dark gray color</param>
        /// <returns>A <see cref="Screenshot" /> object containing the full length image.</returns>
        public static Screenshot GetFullLengthScreenshot(this RemoteWebDriver driver, params IElement[] ignoredElements)
        {
            using (var pngFullscreenshot = GetFullLengthScreenshot(driver))
            {
                // Ignored elements are covered after stitching, so their page coordinates match the
                // full-length image directly.
                FillIgnoredElements(pngFullscreenshot, ignoredElements);

                using (var fullScreenshotStream = new MemoryStream())
                {
                    pngFullscreenshot.Save(fullScreenshotStream, System.Drawing.Imaging.ImageFormat.Png);
                    return new Screenshot(Convert.ToBase64String(fullScreenshotStream.ToArray()));
                }
            }
        }

        private static Bitmap GetFullLengthScreenshot(RemoteWebDriver driver)
        {
            var pageContentHeight = GetPageContentHeight(driver);
            // ExecuteScript returns JavaScript numbers as long, so the boxed value is unboxed to
            // long before narrowing to int.
            var totalWidth = (int)(long)driver.ExecuteScript("return window.innerWidth");
            var partHeight = (int)(long)driver.ExecuteScript("return window.innerHeight");

            // A short page still produces a bitmap one full viewport tall, so the single capture
            // fits it without scaling.
            if (pageContentHeight < partHeight)
            {
                pageContentHeight = partHeight;
            }

            // The bitmap is as wide as window.innerWidth, which includes any scrollbar, so every
            // captured part is drawn scaled to this width.
            var screenshot = new Bitmap(totalWidth, pageContentHeight);

            for (int i = 0; i < pageContentHeight; i += partHeight)
            {
                // The loop variable is copied so the lambda passed to Wait captures this
                // iteration's offset. scrollTo returns null, so the Wait only pauses for its timeout
                // and returns without throwing.
                var coordinate = i;
                new Wait().Until(() => driver.ExecuteScript(string.Format("window.scrollTo(0, {0})", coordinate)), throwTimeoutException: false);

                using (var graphics = Graphics.FromImage(screenshot))
                {
                    using (var partScreenshotStream = new MemoryStream(driver.GetScreenshot().AsByteArray))
                    using (var partScreenshot = Image.FromStream(partScreenshotStream))
                    {
                        // adds condition to fix shift of image part
                        var y = i + partHeight > pageContentHeight
                            ? pageContentHeight - partHeight
                            : i;
                        graphics.DrawImage(
                            partScreenshot,
                            new Rectangle(0, y, totalWidth, partHeight));
                    }
                    graphics.Save();
                }
            }

            return screenshot;
        }

        private static int GetPageContentHeight(IJavaScriptExecutor driver)
        {
            int previousHeight = 0;

            // The content can grow after each scroll to the bottom (lazy loading), so the height
            // is read again until it stops increasing; a page that keeps growing keeps this loop
            // running.
            while (true)
            {
                var currentHeight = (int) (long) driver.ExecuteScript("return document.body.parentNode.scrollHeight");
                new Wait().Until(() => driver.ExecuteScript(string.Format("window.scrollTo(0, {0})", currentHeight)), throwTimeoutException: false);

                if (currentHeight <= previousHeight)
                {
                    // The returned height is the last one that grew, which equals currentHeight
                    // here, and every height read was already scrolled to.
                    return previousHeight;
                }

                previousHeight = currentHeight;
            }
        }

        private static void FillIgnoredElements(Image bitmap, IEnumerable<IElement> ignoredElements)
        {
            using (var graphics = Graphics.FromImage(bitmap))
            {
                foreach (var ignoredElement in ignoredElements)
                {
                    // Each ignored area is painted opaque dark grey so content that changes
                    // between runs gives identical pixels in image comparisons.
                    graphics.FillRectangle(
                        Brushes.DarkGray, 
                        new Rectangle(
                            ignoredElement.Location.X, 
                            ignoredElement.Location.Y, 
                            ignoredElement.Size.Width, 
                            ignoredElement.Size.Height));
                }

                graphics.Save();
            }
        }
    }
}
