/*
 * Loads chosen assemblies on demand from an ordered list of directories when the runtime cannot
 * bind them. The constructor subscribes AssemblyResolve to the current AppDomain, so the handler
 * then answers every failed bind in that domain. The handler cuts the requested name to its short
 * form, ignores names outside the allowed set, and loads the first matching .dll it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Telvinex.UtilsManaged
{
    public class AssemblyResolver
    {
        private ICollection<string> _assemblyDirectories; // the most right will be used last
        private HashSet<string> _assemblyNames;
        private HashSet<string> _ignoredAssemblyNames;

        public AssemblyResolver(ICollection<string> assemblyDirectories, HashSet<string> assemblyNames, HashSet<string> ignoredAssemblyNames)
        {
            _assemblyDirectories = assemblyDirectories;
            _assemblyNames = assemblyNames;
            _ignoredAssemblyNames = ignoredAssemblyNames;
            // Add assembly resolve method.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolve);
        }

        public AssemblyResolver(ICollection<string> assemblyDirectories, HashSet<string> assemblyNames)
            : this(assemblyDirectories, assemblyNames, new HashSet<string>())
        {
        }

        public Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                string assemblyShortName = GetShortAssemblyName(args.Name);
                // Returning null tells the runtime that this handler does not supply the assembly.
                if (!_assemblyNames.Contains(assemblyShortName))
                    return null;

                // Directories are tried in collection order. The last one is tried even when its
                // file is absent, so there LoadFrom throws, the catch shows the exception in a
                // message box, and null is returned.
                for (int i = 0; i < _assemblyDirectories.Count; i++)
                {
                    string assemblyPath = Path.Combine(_assemblyDirectories.ElementAt(i), assemblyShortName + ".dll");
                    if (File.Exists(assemblyPath) || i == _assemblyDirectories.Count - 1)
                    {
                        return Assembly.LoadFrom(assemblyPath);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
            return null;
        }

        private static string GetShortAssemblyName(string fullOrShortAssemblyName)
        {
            string shortAssemblyName = fullOrShortAssemblyName;
            int commaIndex = shortAssemblyName.IndexOf(",");
            if (commaIndex > -1)
                shortAssemblyName = shortAssemblyName.Substring(0, commaIndex);
            return shortAssemblyName;
        }

        /// <summary>
        /// Lazily yields the direct references, followed depth-first by the references of each one
        /// found in loadedAssemblies. Repeated names are kept.
        /// </summary>
        private static IEnumerable<AssemblyName> GetReferencedAssembliesRecursively(
            Assembly assembly, Assembly[] loadedAssemblies)
        {
            AssemblyName[] referencedAssemblyNames = assembly.GetReferencedAssemblies();
            IEnumerable<AssemblyName> referencedAssemblyNamesRecursive =
                from rName in referencedAssemblyNames
                let r = GetAssemblyByName(loadedAssemblies, rName)
                where r != null
                from rNameRecursive in GetReferencedAssembliesRecursively(r, loadedAssemblies)
                select rNameRecursive;
            return referencedAssemblyNames.Concat(referencedAssemblyNamesRecursive);
        }
        /// <summary>
        /// SingleOrDefault returns null when nothing matches and throws when more than one loaded
        /// assembly matches.
        /// </summary>
        private static Assembly GetAssemblyByName(Assembly[] loadedAssemblies, AssemblyName name)
        {
            return loadedAssemblies.SingleOrDefault(assembly =>
                assembly.GetName() == name);
        }
    }
}
