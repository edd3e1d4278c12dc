/*
 * Holds one PipeNetwork: its name, its network type, the units element handed to it, and a Pipe
 * table element and a Struct table element, each created on first use. Name and type live in plain
 * fields instead of table columns. The generic GetValue, SetValue and GetAttributeType calls are
 * routed to those fields by key, and only the name and pipeNetType keys are accepted. Callers set
 * the units element through SetUnitsElement before reading UnitsElement, which returns null until
 * then.
 */
using System;

// Support
using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Data
{
    #region PipeNetworkElement Class

    public class PipeNetworkElement : LandXmlDataElement
    {
        #region Fields

        private PipeLandXmlElement m_PipeLandXmlElement;

        private StructLandXmlElement m_StructLandXmlElement;
        private String m_stringLabel;
        private UnitsLandXmlElement m_UnitsElement;
        /// <summary>
        /// Never assigned at construction, so a new network reads as storm, the enum member with
        /// value 0.
        /// </summary>
        private PipeNetworkType m_PipeNetworkType;
        #endregion

        #region Constructors
        public enum PipeNetworkType
        {
            storm,
            sewer,
            water,
            other
        }

        public PipeNetworkElement() : base(LandXmlStrings.EL_PIPE_NETWORK)
        {
        }

        #endregion Constructors

        public PipeNetworkType NetworkType
        {
            get { return m_PipeNetworkType; }
            set { m_PipeNetworkType = value; }
        }

        public void SetUnitsElement(UnitsLandXmlElement unitsEl)
        {
            m_UnitsElement = unitsEl;

        }
        /// <summary>
        /// Any key other than name or pipeNetType throws IndexOutOfRangeException instead of
        /// returning null. pipeNetType comes back as a boxed PipeNetworkType, not as an int.
        /// </summary>
        public override object GetValue(string fieldName)
        {
            switch (fieldName)
            {
                case LandXmlStrings.ATT_NAME:
                    return Label;
                case LandXmlStrings.ATT_PIPE_NET_TYPE:
                    return NetworkType;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Reports int for pipeNetType, the enum's underlying type, even though GetValue returns
        /// the enum itself.
        /// </summary>
        public override Type GetAttributeType(string label)
        {
            switch (label)
            {
                case LandXmlStrings.ATT_NAME:
                    return typeof(string);
                case LandXmlStrings.ATT_PIPE_NET_TYPE:
                    return typeof(int);
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        public override void SetValue(string fieldName, object val)
        {
            switch (fieldName)
            {
                case LandXmlStrings.ATT_NAME:
                    // val.ToString() throws NullReferenceException when val is null, so SetValue
                    // can't clear the name, though the Label setter accepts null directly.
                    Label = val.ToString();
                    break;
                case LandXmlStrings.ATT_PIPE_NET_TYPE:
                    // A boxed int or a boxed PipeNetworkType both unbox here, e.g. 1 becomes
                    // sewer. A boxed long, a string or null throws, and an int outside 0 to 3 is
                    // stored without a check.
                    NetworkType = (PipeNetworkType)val;
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        #region Public Properties
        public String Label
        {
            get
            {
                return m_stringLabel;
            }
            set
            {
                m_stringLabel = value;
            }

        }

        public PipeLandXmlElement PipeLandXmlElement
        {
            get
            {
                // Created on first read and then kept, so every later read returns the same
                // instance; nothing in this class replaces it.
                if (m_PipeLandXmlElement == null)
                {
                    m_PipeLandXmlElement = new PipeLandXmlElement();
                }
                return m_PipeLandXmlElement;
            }
        }

        public StructLandXmlElement StructLandXmlElement
        {
            get
            {
                if (m_StructLandXmlElement == null)
                {
                    m_StructLandXmlElement = new StructLandXmlElement();
                }
                return m_StructLandXmlElement;
            }
        }

        /// <summary>
        /// There is no lazy creation here: the value stays null until SetUnitsElement runs.
        /// </summary>
        public UnitsLandXmlElement UnitsElement
        {
            get
            {
                return m_UnitsElement;
            }
        }
        #endregion
    }

    #endregion

}
