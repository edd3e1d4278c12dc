// Stand-in for the maker's EC instances: an instance of a class with an id and named property
// values, held as text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    public interface IECPropertyValue
    {
        string AccessString { get; }
        bool IsNull { get; }
        string StringValue { get; set; }

        /// <summary>The value as an integer; throws when it is none.</summary>
        int IntValue { get; }

        bool TryGetIntValue(out int value);
    }

    /// <summary>An instance enumerates its property values.</summary>
    public interface IECInstance : IEnumerable<IECPropertyValue>
    {
        string InstanceId { get; set; }
        IECClass ClassDefinition { get; }

        /// <summary>The value of that property, or null when the instance has none.</summary>
        IECPropertyValue GetPropertyValue(string accessString);

        void SetAsString(string accessString, string value);
    }

    public class StandaloneECInstance : IECInstance
    {
        private readonly List<ECPropertyValue> m_values = new List<ECPropertyValue>();

        public StandaloneECInstance(IECClass classDefinition)
        {
            ClassDefinition = classDefinition;
            InstanceId = string.Empty;
        }

        public string InstanceId { get; set; }
        public IECClass ClassDefinition { get; private set; }

        public IECPropertyValue GetPropertyValue(string accessString)
        {
            return m_values.Find(v => v.AccessString == accessString);
        }

        public void SetAsString(string accessString, string value)
        {
            ECPropertyValue propertyValue = m_values.Find(v => v.AccessString == accessString);
            if (propertyValue == null)
                m_values.Add(new ECPropertyValue(accessString, value));
            else
                propertyValue.StringValue = value;
        }

        public IEnumerator<IECPropertyValue> GetEnumerator()
        {
            foreach (ECPropertyValue value in m_values)
                yield return value;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class ECPropertyValue : IECPropertyValue
    {
        public ECPropertyValue(string accessString, string value)
        {
            AccessString = accessString;
            StringValue = value;
        }

        public string AccessString { get; private set; }
        public string StringValue { get; set; }

        public bool IsNull
        {
            get { return StringValue == null; }
        }

        public int IntValue
        {
            get { return int.Parse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture); }
        }

        public bool TryGetIntValue(out int value)
        {
            return int.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}
