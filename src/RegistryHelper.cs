/*
 * Reads and writes registry values addressed by a product name and a slash- or backslash-separated
 * path whose last segment is the value name. ParsePath splits that path into key path and value
 * name, and the key is opened under the product's subkey. The ByVersion variants first read a
 * version string and insert it as an extra key level after the product.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Telvinex.UtilsManaged
{
    public class RegistryHelper
    {
        /// <summary>
        /// Gauti registro reiksme su relatyviu keliu pagal pirmini raktazodi.
        /// </summary>
        public static object GetTelvinexProductValue(RegistryKey rootKey, string product, string valuePath, object defaultValue)
        {
            object value = defaultValue;
            string valueName;
            string keyPath;
            ParsePath(valuePath, out keyPath, out valueName);
            // Keys live under SOFTWARE\VelviZo\<product>\<key path>; a missing key yields
            // defaultValue.
            string fullPath = Path.Combine(@"SOFTWARE\VelviZo", product, keyPath);
            // The key is opened read-only and disposed by the using block. A key that exists
            // without the named value also yields defaultValue.
            using (RegistryKey velviZoKey = rootKey.OpenSubKey(fullPath, false))
            {
                if (velviZoKey != null)
                {
                    value = velviZoKey.GetValue(valueName, defaultValue);
                }
            }
            return value;
        }
        public static void SetTelvinexProductValue(RegistryKey rootKey, string product, string valuePath, object value)
        {
            RegistryKey rk = null;
            try
            {
                string valueName;
                string keyPath;
                ParsePath(valuePath, out keyPath, out valueName);
                string fullPath = Path.Combine(@"SOFTWARE\VelviZo", product, keyPath);
                // The key is opened writable. When it is missing, CreateSubKey creates the whole
                // chain of subkeys.
                rk = rootKey.OpenSubKey(fullPath, true);
                if (rk == null)
                    rk = rootKey.CreateSubKey(fullPath);
                if (rk != null)
                {
                    rk.SetValue(valueName, value);
                }
            }
            finally
            {
                if (rk != null)
                    rk.Dispose();
            }
        }

        /// <summary>
        /// Settings\Window\Width gives name Width and path Settings\Window\. A single-segment path
        /// gives an empty key path. An input with no segments throws from Last.
        /// </summary>
        private static void ParsePath(string fullPath, out string path, out string name)
        {
            string[] pathParts = fullPath.Split(new[] {'\\', '/'}, StringSplitOptions.RemoveEmptyEntries);
            name = pathParts.Last();
            path = fullPath.Substring(0, fullPath.LastIndexOf(name, StringComparison.Ordinal));
        }


        public static object GetTelvinexProductValueByVersion(RegistryKey rootKey, string product, string valuePath, string versionValuePath, object defaultValue)
        {
            // Convert.ToString turns a missing version (null) into an empty string. Path.Combine
            // then leaves the product unchanged, so the unversioned key is used.
            string version = Convert.ToString(GetTelvinexProductValue(rootKey, product, versionValuePath, null));
            return GetTelvinexProductValue(rootKey, Path.Combine(product, version), valuePath, defaultValue);
        }

        public static void SetTelvinexProductValueByVersion(RegistryKey rootKey, string product, string valuePath, string versionValuePath, object value)
        {
            string version = Convert.ToString(GetTelvinexProductValue(rootKey, product, versionValuePath, null));
            SetTelvinexProductValue(rootKey, Path.Combine(product, version), valuePath, value);
        }

        public static object GetGeoMapValueByVersion(RegistryKey rootKey, string valuePath, object defaultValue)
        {
            // The version is read from the EinamaVersija value directly under the Geo key. If it
            // reads 5.1, values come from Geo\5.1.
            return GetTelvinexProductValueByVersion(rootKey, "Geo", valuePath, "EinamaVersija", defaultValue);
        }

        public static void SetGeoMapValueByVersion(RegistryKey rootKey, string valuePath, object value)
        {
            SetTelvinexProductValueByVersion(rootKey, "Geo", valuePath, "EinamaVersija", value);
        }
    }
}
