/*
 * Checks that AssemblyResolver loads a listed assembly from the second of two search folders. It
 * compiles a throwaway assembly there, loads it by simple name, and then checks that an unlisted
 * name is not resolved.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    public class AssemblyResolverTests
    {
        [Fact]
        public void ListedAssemblyIsLoadedFromSecondFolderAndUnlistedNameIsLeftAlone()
        {
            // A fresh GUID-based name keeps an assembly from an earlier run, or one already
            // loaded, from satisfying the load.
            string name = "AddIn" + Guid.NewGuid().ToString("N");
            string firstDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name + "a")).FullName;
            string secondDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name + "b")).FullName;
            // Only the second folder gets the DLL, so the search has to go past the empty first
            // folder.
            CompilerParameters parameters = new CompilerParameters { OutputAssembly = Path.Combine(secondDir, name + ".dll") };
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, "public class AddIn { }");
            Assert.Empty(compiled.Errors);

            // The instance is not kept. The test expects constructing it to be enough for
            // Assembly.Load below to find the DLL, which lies outside the application's probing
            // paths.
            new AssemblyResolver(new[] { firstDir, secondDir }, new HashSet<string> { name });
            Assembly loaded = Assembly.Load(name);
            Assert.Equal(secondDir, Path.GetDirectoryName(loaded.Location));

            AssemblyResolver resolver = new AssemblyResolver(new[] { firstDir, secondDir }, new HashSet<string> { name }, new HashSet<string>());
            // Calls the handler directly with a full display name. A null result means the handler
            // declined the name.
            Assert.Null(resolver.AssemblyResolve(null, new ResolveEventArgs("Unlisted" + name + ", Version=1.0.0.0")));
            Assert.Throws<FileNotFoundException>(() => Assembly.Load("Unlisted" + name));
            // The first folder never received a file, so a non-recursive delete is enough.
            Directory.Delete(firstDir);
            Directory.Delete(secondDir, true);
        }
    }
}
