// Stand-in for the maker's named-value containers: an object that carries extended data keyed by
// name, the read and write views of that data, and an accessor type that stores one typed value
// under the key its KeyName attribute gives.
using System;
using System.Collections.Generic;

namespace Bentley.Collections
{
    public interface IReadAndRemoveNamedValues<T>
    {
        bool ContainsKey(string key);
        bool Remove(string key);
        bool TryGetValueAs<TValue>(string key, out TValue value);
        TValue GetValueAs<TValue>(string key);

        /// <summary>The value of that key, or the default value when there is none.</summary>
        TValue GetValueAs<TValue>(string key, TValue defaultValue);

        /// <summary>The value of that key; the type's default when there is none.</summary>
        T this[string key] { get; }
    }

    public interface IAddAndSetNamedValues<T>
    {
        void Add(string key, T value);
        void Set(string key, T value);

        /// <summary>Sets the value of that key, adding the key where it is missing.</summary>
        T this[string key] { set; }
    }

    /// <summary>An object that carries extended data.</summary>
    public interface IExtendable
    {
        IReadAndRemoveNamedValues<object> ExtendedData { get; }
        IAddAndSetNamedValues<object> ExtendedDataValueSetter { get; }
    }

    /// <summary>Extra parameters handed to an operation.</summary>
    public interface IExtendedParameters : IExtendable
    {
    }

    /// <summary>A plain set of extended parameters.</summary>
    [Serializable]
    public class ExtendedParameters : IExtendedParameters
    {
        private OptimizedDictionary<object> m_values;

        /// <summary>A set holding the one named value.</summary>
        public static ExtendedParameters Create(string key, object value)
        {
            ExtendedParameters parameters = new ExtendedParameters();
            parameters.ExtendedDataValueSetter[key] = value;
            return parameters;
        }

        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_values); }
        }

        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_values); }
        }
    }

    /// <summary>A dictionary by name, made by its owner on first write.</summary>
    [Serializable]
    public class OptimizedDictionary<T> : IReadAndRemoveNamedValues<T>, IAddAndSetNamedValues<T>, IEnumerable<KeyValuePair<string, T>>
    {
        private readonly Dictionary<string, T> m_values = new Dictionary<string, T>();


        /// <summary>The dictionary's read view; an empty one while the dictionary is not made.</summary>
        public static IReadAndRemoveNamedValues<T> GetToReadAndRemoveNamedValues(OptimizedDictionary<T> dictionary)
        {
            return dictionary ?? new OptimizedDictionary<T>();
        }

        /// <summary>The dictionary's write view; makes the dictionary in the owner's field first.</summary>
        public static IAddAndSetNamedValues<T> GetToAddAndSetNamedValues(ref OptimizedDictionary<T> dictionary)
        {
            if (dictionary == null)
                dictionary = new OptimizedDictionary<T>();
            return dictionary;
        }

        public bool ContainsKey(string key)
        {
            return m_values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return m_values.Remove(key);
        }

        public void Clear()
        {
            m_values.Clear();
        }

        public bool TryGetValueAs<TValue>(string key, out TValue value)
        {
            T stored;
            if (m_values.TryGetValue(key, out stored) && stored is TValue)
            {
                value = (TValue)(object)stored;
                return true;
            }
            value = default(TValue);
            return false;
        }

        public TValue GetValueAs<TValue>(string key)
        {
            return (TValue)(object)m_values[key];
        }

        public TValue GetValueAs<TValue>(string key, TValue defaultValue)
        {
            TValue value;
            return TryGetValueAs(key, out value) ? value : defaultValue;
        }

        public T this[string key]
        {
            get
            {
                T value;
                m_values.TryGetValue(key, out value);
                return value;
            }
            set
            {
                m_values[key] = value;
            }
        }

        /// <summary>Throws when the key is there already.</summary>
        public void Add(string key, T value)
        {
            m_values.Add(key, value);
        }

        public void Set(string key, T value)
        {
            m_values[key] = value;
        }

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
        {
            return m_values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The key under which an accessor stores its value.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class KeyNameAttribute : Attribute
    {
        public KeyNameAttribute(string keyName)
        {
            KeyName = keyName;
        }

        public string KeyName { get; private set; }
    }

    /// <summary>Stores one typed value in extended data under the key of TAccessor's KeyName attribute.</summary>
    public abstract class NamedValueAccessor<TAccessor, TValue> where TAccessor : NamedValueAccessor<TAccessor, TValue>
    {
        protected NamedValueAccessor()
        {
        }

        private static string KeyName
        {
            get
            {
                object[] attributes = typeof(TAccessor).GetCustomAttributes(typeof(KeyNameAttribute), false);
                if (attributes.Length == 0)
                    throw new InvalidOperationException(typeof(TAccessor).FullName + " has no KeyName attribute.");
                return ((KeyNameAttribute)attributes[0]).KeyName;
            }
        }

        public static IExtendedParameters CreateExtendedParametersContaining(TValue value)
        {
            ExtendedParameters parameters = new ExtendedParameters();
            SetIn(parameters, value);
            return parameters;
        }

        public static bool IsContainedIn(IExtendable extendable)
        {
            return extendable.ExtendedData.ContainsKey(KeyName);
        }

        public static void SetIn(IExtendable extendable, TValue value)
        {
            extendable.ExtendedDataValueSetter.Set(KeyName, value);
        }

        public static bool TryGetFrom(IExtendable extendable, out TValue value)
        {
            return extendable.ExtendedData.TryGetValueAs(KeyName, out value);
        }

        public static bool RemoveFrom(IExtendable extendable)
        {
            return extendable.ExtendedData.Remove(KeyName);
        }
    }
}

namespace Bentley.Collections
{
    /// <summary>Marks a class whose extended data is serialized with it.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class SerializeExtendedDataAttribute : Attribute
    {
    }
}
