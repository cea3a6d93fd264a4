/*
 * Callback that receives a captured screenshot together with sensor, screenshot, suite and test
 * names for saving.
 */
using OpenQA.Selenium;

namespace SeleniumExtension.Support
{
    public interface IScreenshotSaver
    {
        void OnScreenshotSave(Screenshot screenshot, string sensorName, string screenshotName, string suiteName,
            string testName);
    }
}
