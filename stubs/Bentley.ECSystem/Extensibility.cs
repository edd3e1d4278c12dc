// Stand-in for the maker's EC extension directory (Bentley.ECSystem.Extensibility): the host
// adds the assemblies it loads, and the directory lists the [ECExtension] classes they hold,
// by the abstract class or interface they implement.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Bentley.ECSystem.Extensibility
{
    /// <summary>Marks a class that the extension directory offers as an implementation of its bases.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ECExtensionAttribute : Attribute
    {
    }

    public static class ExtensionDirectory
    {
        private static readonly List<Type> s_extensions = new List<Type>();

        /// <summary>Adds the [ECExtension] classes of the assembly (once each).</summary>
        public static void AddAssembly(Assembly assembly)
        {
            lock (s_extensions)
                foreach (Type type in assembly.GetTypes())
                    if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(ECExtensionAttribute), false) && !s_extensions.Contains(type))
                        s_extensions.Add(type);
        }

        /// <summary>The extension classes that implement or derive from the interface type.</summary>
        public static IList<Type> GetInterfaceImplementations(Type interfaceType)
        {
            lock (s_extensions)
                return s_extensions.FindAll(interfaceType.IsAssignableFrom);
        }

        /// <summary>Whether the implementation type is among the extensions that implement the interface type.</summary>
        public static bool ContainsInterfaceImplementation(Type interfaceType, Type implementationType)
        {
            return GetInterfaceImplementations(interfaceType).Contains(implementationType);
        }
    }
}
