/*
 * Serves assemblies from this executable's embedded resources: it takes the first resource whose
 * name ends with the requested simple name plus ".dll", copies it into memory and loads those
 * bytes, or returns null if none matches.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DiagnosticTool
{
    public static class DLLResolver
    {
        public static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var dllName = new AssemblyName(args.Name).Name + ".dll";
            // A suffix match, so a request for "Foo" also matches a resource ending in
            // "MyFoo.dll".
            var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith(dllName));
            if (resourceName == null)
            {
                return null;
            }
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return Assembly.Load(memory.ToArray());
            }
        }
    }
}
