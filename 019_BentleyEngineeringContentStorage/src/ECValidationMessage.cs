/*
 * Defines three levels of validation message: a base carrying text, a severity and an optional
 * detail; a subclass adding the property value it concerns; and a further subclass adding a
 * geometry target. Each constructor passes its shared arguments up to its base, so message and
 * severity are fixed once built.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Storage
{
    public class ECValidationMessage
    {
        private string m_message;
        private ECValidationMessageSeverity m_severity;
        private string m_detail;

        /// <summary>
        /// Detail is the only settable member and no constructor sets it, so it stays null until
        /// assigned.
        /// </summary>
        public string Detail
        {
            get { return m_detail; }
            set { m_detail = value; }
        }

        public string Message
        {
            get { return m_message; }
        }

        public ECValidationMessageSeverity Severity
        {
            get { return m_severity; }
        }

        public ECValidationMessage(string message, ECValidationMessageSeverity severity)
        {
            m_severity = severity;
            m_message = message;
        }
    }

    public class ECPropertyValidationMessage : ECValidationMessage
    {
        private IECPropertyValue m_propertyValue;

        public IECPropertyValue PropertyValue
        {
            get { return m_propertyValue; }
        }

        public ECPropertyValidationMessage(string message, ECValidationMessageSeverity severity, IECPropertyValue propertyValue)
            : base(message, severity)
        {
            m_propertyValue = propertyValue;
        }
    }

    public class ECGeometryPropertyValidationMessage : ECPropertyValidationMessage
    {
        private IOgcGeometry m_target;

        public IOgcGeometry Target
        {
            get { return m_target; }
        }

        public ECGeometryPropertyValidationMessage(string message, ECValidationMessageSeverity severity,
                                                   IECPropertyValue propertyValue, IOgcGeometry target)
            : base(message, severity, propertyValue)
        {
            m_target = target;
        }
    }
}
