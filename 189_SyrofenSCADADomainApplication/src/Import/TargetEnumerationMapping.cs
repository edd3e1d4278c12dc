/*
 * Translates raw integer SCADA values into numeric target values through a table filled on demand.
 * The delegate given to the constructor runs on the first GetMappedValue call, where it can fill
 * the table through AddMappedValue. An empty table means no mapping is in use, so raw values pass
 * through unchanged.
 */
using System.Collections.Generic;
using System.Text;

namespace Syrofen.SCADA.Domain.Application.Import
    {
    public class TargetEnumerationMapping
        {
        private IDictionary<int, double> m_enumerationMapping;

        public delegate void InitializeMappingDelegate();

        public TargetEnumerationMapping(InitializeMappingDelegate initializeMappingDelegate)
            {
            InitializeDelegate = initializeMappingDelegate;
            IsInitialized = false;
            }

        public void AddMappedValue(int rawValue, double mappedValue)
            {
            // A raw value added twice throws, since Dictionary.Add rejects a duplicate key.
            EnumerationMapping.Add(rawValue, mappedValue);
            }

        /// <summary>
        /// Returns true if the enumeration values match, or if the enumeration mapping is not being used.
        /// False if there is an enumeration mapping and the enumeration values do not match.
        /// </summary>
        public bool GetMappedValue(int rawValue, out double mappedValue)
            {
            if (!IsInitialized)
                {
                InitializeEnumerationMapping();
                }

            // Set first so that both the pass-through path and the failed-match path return the
            // raw value as a double; for example, raw 7 with no entry for 7 gives false and 7.0.
            mappedValue = rawValue;

            if (EnumerationMapping.Count == 0)
                {
                return true;
                }

            if (EnumerationMapping.ContainsKey(rawValue))
                {
                mappedValue = EnumerationMapping[rawValue];
                return true;
                }

            return false;
            }

        public string GetValidEnumerationValuesAsCSV()
            {
            // Does not run the initialization delegate, so it lists only the values already added.
            IEnumerator<int> valueEnumerator = EnumerationMapping.Keys.GetEnumerator();

            StringBuilder enumerationBuilder = new StringBuilder();
            while (valueEnumerator.MoveNext())
                {
                int value = valueEnumerator.Current;
                enumerationBuilder.Append(value);
                enumerationBuilder.Append(",");
                }
            // Drops the trailing comma. On an empty table the builder length is 0, and Remove with
            // start -1 throws.
            enumerationBuilder.Remove(enumerationBuilder.Length - 1, 1);

            return enumerationBuilder.ToString();
            }

        private void InitializeEnumerationMapping()
            {
            if (InitializeDelegate != null)
                {
                InitializeDelegate();
                }

            // Set even when there is no delegate. A delegate that throws leaves this false, so the
            // next lookup runs it again.
            IsInitialized = true;
            }

        private IDictionary<int, double> EnumerationMapping
            {
            get
                {
                if (m_enumerationMapping == null)
                    {
                    m_enumerationMapping = new Dictionary<int, double>();
                    }

                return m_enumerationMapping;
                }
            }

        private InitializeMappingDelegate InitializeDelegate { get; set; }

        private bool IsInitialized { get; set; }
        }
    }
