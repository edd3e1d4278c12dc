using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Default implementation of IECNamed carried by a value object, e.g., a property of an ECClass.
    /// </summary>
    public class ECNamed : IECNamed
    {
        /// <summary>
        /// Both values are stored as given; neither the constructor nor the setters reject null or
        /// empty names.
        /// </summary>
        private string m_name;
        private string m_displayLabel;

        /// <summary>
        /// Name and label are kept separately, so the label does not default to the name when it is
        /// null.
        /// </summary>
        public ECNamed(string name, string displayLabel)
        {
            m_name = name;
            m_displayLabel = displayLabel;
        }

        #region IECNamed implementation
        public string DisplayLabel
        {
            get
            {
                return m_displayLabel;
            }
            set
            {
                m_displayLabel = value;
            }
        }
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        #endregion
    } // ECNamed
} // Bentley.EngineeringContent.Storage
