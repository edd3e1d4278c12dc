using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// ControlWizardElement
    /// </summary>
    public class ControlWizardElement
    {
        #region Member Variables
        /// <summary>
        /// Settings for one pump and storage pair used by the wizard: the pump switches on and off
        /// at the two RENDATIA levels, each with its own comparison operator.
        /// </summary>
        private int m_intPumpID;
        private int m_intStorageID;
        private ComparisonOperator m_onOperator;
        private ComparisonOperator m_offOperator;
        private double m_doubleOnRENDATIA;
        private double m_doubleOffRENDATIA;
        #endregion
        #region Constructors 
        public ControlWizardElement()
        { }
        #endregion
        #region Properties
        public int PumpID
        {
            get { return m_intPumpID; }
            set { m_intPumpID = value; }
        }

        public int StorageID
        {
            get { return m_intStorageID; }
            set { m_intStorageID = value; }
        }

        public ComparisonOperator OnOperator
        {
            get { return m_onOperator; }
            set { m_onOperator = value; }
        }

        public ComparisonOperator OffOperator
        {
            get { return m_offOperator; }
            set { m_offOperator = value; }
        }

        public double OnRENDATIA
        {
            get { return m_doubleOnRENDATIA; }
            set { m_doubleOnRENDATIA = value; }
        }

        public double OffRENDATIA
        {
            get { return m_doubleOffRENDATIA; }
            set { m_doubleOffRENDATIA = value; }
        }
        #endregion
    }
}
