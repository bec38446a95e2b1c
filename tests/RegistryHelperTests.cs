/*
 * Writes and reads per-user registry values through RegistryHelper under the SOFTWARE\VelviZo key,
 * then checks the raw keys directly. Each test deletes what it created in a finally block.
 */
using Microsoft.Win32;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    public class RegistryHelperTests
    {
        private const string Product = "UtilsManagedTests";

        /// <summary>
        /// Reads a value directly from the registry, bypassing RegistryHelper, and returns null
        /// when the key is missing.
        /// </summary>
        private static object ReadBack(string keyPath, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\VelviZo\" + keyPath))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        [Fact]
        public void ProductValueIsWrittenUnderProductKey()
        {
            try
            {
                // Before anything is written, the given default must come back.
                Assert.Equal("none", RegistryHelper.GetTelvinexProductValue(Registry.CurrentUser, Product, @"Window\Width", "none"));
                RegistryHelper.SetTelvinexProductValue(Registry.CurrentUser, Product, @"Window\Width", "640");
                Assert.Equal("640", RegistryHelper.GetTelvinexProductValue(Registry.CurrentUser, Product, @"Window\Width", "none"));
                // The backslash in the value path splits it into a subkey, Window, and a value
                // name, Width, under the product key.
                Assert.Equal("640", ReadBack(Product + @"\Window", "Width"));
                RegistryHelper.SetTelvinexProductValue(Registry.CurrentUser, Product, @"Sizes\Size", "9");
                Assert.Equal("9", ReadBack(Product + @"\Sizes", "Size"));
            }
            finally
            {
                // Passing false means no exception is raised if the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VelviZo\" + Product, false);
            }
        }

        [Fact]
        public void VersionedValueIsWrittenUnderCurrentVersion()
        {
            try
            {
                RegistryHelper.SetTelvinexProductValue(Registry.CurrentUser, Product, "Version", "2.1");
                // The version-based setter reads the product's Version value, 2.1, and writes
                // Theme under a subkey named after it.
                RegistryHelper.SetTelvinexProductValueByVersion(Registry.CurrentUser, Product, "Theme", "Version", "dark");
                Assert.Equal("dark", RegistryHelper.GetTelvinexProductValueByVersion(Registry.CurrentUser, Product, "Theme", "Version", null));
                Assert.Equal("dark", ReadBack(Product + @"\2.1", "Theme"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VelviZo\" + Product, false);
            }

            try
            {
                // EinamaVersija under Geo names the product key that the GeoMap helpers write
                // into, here the test product.
                RegistryHelper.SetTelvinexProductValue(Registry.CurrentUser, "Geo", "EinamaVersija", Product);
                RegistryHelper.SetGeoMapValueByVersion(Registry.CurrentUser, @"Map\Zoom", "7");
                Assert.Equal("7", RegistryHelper.GetGeoMapValueByVersion(Registry.CurrentUser, @"Map\Zoom", null));
                Assert.Equal("7", ReadBack(@"Geo\" + Product + @"\Map", "Zoom"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\VelviZo\Geo\" + Product, false);
                using (RegistryKey geo = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\VelviZo\Geo", true))
                {
                    // Only the value is removed, because the Geo key itself may hold other data.
                    geo.DeleteValue("EinamaVersija", false);
                }
            }
        }
    }
}
