// Stand-in for the maker's encapsulated custom attributes: a CLR object that stands for one
// custom attribute (an instance of a custom-attribute class) on a holder, read from it and
// written back to it by the subclass.
using System;
using System.Runtime.CompilerServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
{
    public abstract class EncapsulatedECCustomAttribute<THolder, TSelf>
        where THolder : class
        where TSelf : EncapsulatedECCustomAttribute<THolder, TSelf>, new()
    {
        private static readonly ConditionalWeakTable<THolder, TSelf> s_cache = new ConditionalWeakTable<THolder, TSelf>();

        /// <summary>The name of the custom-attribute class: the subclass's name.</summary>
        protected static string NameOfECCustomAttributeClass
        {
            get { return typeof(TSelf).Name; }
        }

        private static string ClassName
        {
            get { return typeof(TSelf).Name; }
        }

        private static IECCustomAttributeContainer ContainerOf(THolder holder)
        {
            IECCustomAttributeContainer container = holder as IECCustomAttributeContainer;
            if (container == null)
                throw new ArgumentException("The holder keeps no custom attributes.", "holder");
            return container;
        }

        protected abstract void PopulateFromECCustomAttribute(THolder customAttributeHolder, IECInstance customAttributeInstance);
        protected abstract void SetValueOfECCustomAttribute(THolder customAttributeHolder, IECInstance customAttributeInstance);
        protected abstract void SetValueOfECCustomAttribute(IECInstance customAttributeInstance);
        protected abstract IECClass GetECCustomAttributeClass();

        public static bool ExistsOn(THolder holder)
        {
            return ContainerOf(holder).GetCustomAttributes(ClassName) != null;
        }

        /// <summary>The custom attribute on the holder (cached per holder), or null when it has none.</summary>
        public static TSelf Get(THolder holder)
        {
            return Get(holder, true, false);
        }

        /// <param name="useCache">Take the object read before for this holder.</param>
        /// <param name="refreshCache">Read it again and keep the new one.</param>
        public static TSelf Get(THolder holder, bool useCache, bool refreshCache)
        {
            TSelf cached;
            if (useCache && !refreshCache && s_cache.TryGetValue(holder, out cached))
                return cached;
            IECInstance instance = ContainerOf(holder).GetCustomAttributes(ClassName);
            if (instance == null)
                return null;
            TSelf value = new TSelf();
            value.PopulateFromECCustomAttribute(holder, instance);
            if (useCache)
            {
                s_cache.Remove(holder);
                s_cache.Add(holder, value);
            }
            return value;
        }

        public static void ClearCached(THolder holder)
        {
            s_cache.Remove(holder);
        }

        public static bool RemoveFrom(THolder holder)
        {
            ClearCached(holder);
            return ContainerOf(holder).RemoveCustomAttribute(ClassName);
        }

        /// <summary>Writes this object as the holder's custom attribute, in place of one it had.</summary>
        public void ApplyTo(THolder holder)
        {
            IECInstance instance = GetECCustomAttributeClass().CreateInstance();
            SetValueOfECCustomAttribute(holder, instance);
            ClearCached(holder);
            ContainerOf(holder).SetCustomAttribute(instance);
        }

        /// <summary>Writes this object's values into a custom-attribute instance.</summary>
        public void WriteTo(IECInstance customAttributeInstance)
        {
            SetValueOfECCustomAttribute(customAttributeInstance);
        }
    }
}
