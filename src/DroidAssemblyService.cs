/*
 * Gives reflection access to the executing assembly and to every assembly loaded in the current
 * app domain, optionally filtered by a predicate, and reads an assembly's file version string.
 */
using System;
using System.Linq;
using System.Reflection;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidAssemblyService : IAssemblyService
    {
        public Assembly GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public Assembly[] GetAssemblies(Func<Assembly, bool> whereFilter)
        {
            return GetAssemblies().Where(whereFilter).ToArray();
        }

        public string GetAssemblyFileVersion(Assembly assembly)
        {
            // The version comes from the first constructor argument of the file-version attribute;
            // with no attribute or no argument it falls back to the assembly name version, and any
            // exception yields the fixed fallback string.
            try
            {
                // Just don't change this without attentive checking after changes!
                var strVersion = assembly.CustomAttributes
                    .FirstOrDefault(a => a.AttributeType == typeof(AssemblyFileVersionAttribute))?.ConstructorArguments
                    .FirstOrDefault().Value?.ToString();

                if (strVersion == null)
                {
                    strVersion = assembly.GetName().Version.ToString();
                }

                return strVersion;
            }
            catch (Exception)
            {
                return "6.6.6.6";
            }
        }
    }
}
