/*
 * Holds a pump station's ID, status, pump definition ID and on and off elevations as plain fields,
 * and supplies a label that is read through a field object given at construction rather than
 * stored. ID just returns PumpID. The label is looked up by PumpID only when PumpID is positive,
 * so an element whose PumpID is still 0 shows the localized pump station text instead. Assigning
 * Label has no effect.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons
{
    public class PumpStationElement : IElementListManagerElement, IEditLabeled, ILabeled
    {
        private int m_intPumpID;
        private int m_intPumpStatus;
        private int m_intPumpDefinitionID;
        private double m_doubleOnElevation;
        private double m_doubleOffElevation;
        /// <summary>
        /// Label source, looked up by pump ID. It is kept for the element's lifetime and read only
        /// through the private LabelField property.
        /// </summary>
        private IField m_fieldLabel;

        public PumpStationElement(IField labelField)
        {
            m_fieldLabel = labelField;
        }
        #region IProjectElement Members

        /// <summary>
        /// ID reports PumpID, so changing PumpID also changes the element's identity and the key
        /// used to look up its label.
        /// </summary>
        public int ID
        {
            get
            {
                return PumpID;
            }
        }

        public int PumpID
        {
            get
            {
                return m_intPumpID;
            }
            set
            {
                m_intPumpID = value;
            }
        }

        public string Label
        {
            get
            {
                if (PumpID > 0)
                {
                    return (string)LabelField.GetValue(PumpID);
                }
                else
                {
                    return TextManager.Current["PumpStation"];
                }
            }
            // Assigned labels are discarded, and the getter recomputes the label from PumpID on
            // every read.
            set
            {
            }
        }

        #endregion

        public int PumpStatus
        {
            get
            {
                return m_intPumpStatus;
            }
            set
            {
                m_intPumpStatus = value;
            }
        }

        public int PumpDefinitionID
        {
            get
            {
                return m_intPumpDefinitionID;
            }
            set
            {
                m_intPumpDefinitionID = value;
            }
        }

        public double OnElevation
        {
            get
            {
                return m_doubleOnElevation;
            }
            set
            {
                m_doubleOnElevation = value;
            }
        }

        public double OffElevation
        {
            get
            {
                return m_doubleOffElevation;
            }
            set
            {
                m_doubleOffElevation = value;
            }
        }

        private IField LabelField
        {
            get
            {
                return m_fieldLabel;
            }
        }
    }
}
