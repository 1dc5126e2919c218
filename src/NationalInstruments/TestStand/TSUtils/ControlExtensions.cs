/*
 * Reports whether the process runs under a designer, via LicenseManager; the component argument is
 * ignored.
 */
using System.ComponentModel;

namespace NationalInstruments.TestStand.TSUtils
{
    public static class ControlExtensions
    {
        public static bool InDesignMode(this Component component)
        {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }
    }
}
