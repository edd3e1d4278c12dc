/*
 * Presents an array of time step values as a read-only unitized column: reads index the array
 * directly and every write path is ignored.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Support
{
    public class TimeStepAttributeModel : AttributeModelBase, IUnitizedField
    {
        private Syrofen.Support.Units.UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        private double[] m_timeStepsInSeconds;

        public TimeStepAttributeModel(IAttributeDefinition aattributeDefinition, string astringField,
            double[] timeStepsInSeconds)
            :
            base(aattributeDefinition, astringField)
        {
            m_timeStepsInSeconds = timeStepsInSeconds;
        }

        /// <summary>
        /// Returns the raw array entry boxed as a double; an index outside 0 to Count - 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override object GetValue(int aindex)
        {

            return m_timeStepsInSeconds[aindex];
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
 
        }
     
        #region Unitization members

        public override void SetValues(SetValuesOperation operation, object value)
        {
            //don't allow any actions for now
        }

        /// <summary>
        /// Equals the array length, so a null array throws NullReferenceException here.
        /// </summary>
        protected override int Count
        {
            get
            {
                return m_timeStepsInSeconds.Length;
            }
        }
        
        /// <summary>
        /// Only stored; nothing in this class converts values with it, so GetValue and
        /// GetDoubleValue return the same stored value whatever it is set to.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            
            get { return m_WorkingUnitIndex; }
            set
            {
               
                m_WorkingUnitIndex = value;
            }
        }

        /// <summary>
        /// Fixed as unitless, whatever unit the attribute definition carries.
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                //forced storage unitless
                return UnitConversionManager.UnitIndex.UnitlessUnit;
            }
        }

        public double GetDoubleValue(int id)
        {
            
            return m_timeStepsInSeconds[id];
        }

       
       #endregion 
    }
}
