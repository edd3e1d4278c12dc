namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Units;

    /// <summary>
    /// Implementation of ISystemAlternativeRecord.
    /// </summary>
    public abstract class SystemAlternativeRecordBase : ISystemAlternativeRecord
    {
        private int alternativeTypeID;
        private ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker;

        #region ISystemAlternativeRecord Members

        ///<summary>
        /// The ID of the underlying ElementType.
        ///</summary>
        public int AlternativeTypeID
        {
            get { return alternativeTypeID; }
        }

        /// <summary>
        /// Gets the value of the given field for this Alternative record.  Fails if the field is not valid for the underlying <see cref="IElementType"/>.
        /// </summary>
        /// <param name="alternativeID">The Alternative to return the value for.</param>
        /// <param name="fieldTypeID">The ID of the field type to return.</param>
        /// <param name="unit">The unit if the value is unitized, null if not unitized.</param>
        /// <returns>The Value for the given field.</returns>
        public object GetValue(int alternativeID, int fieldTypeID, UnitConversionManager.UnitIndex unit)
        {
            return SystemAlternativeRecordDataBroker.GetValue(alternativeID, fieldTypeID);
        }

        /// <summary>
        /// Set the value of the given field for this Alternative record.  Fails if the field is not valid for the underlying <see cref="IElementType"/>.
        /// </summary>
        /// <param name="alternativeID">The Alternative to set the value for.</param>
        /// <param name="fieldTypeID">The ID of the field to set.</param>
        /// <param name="unit">The Unit for the newVal if the value is unitized, null of not unitized.</param>
        /// <param name="newVal">The value to set for the given field.</param>
        public void SetValue(int alternativeID, int fieldTypeID, UnitConversionManager.UnitIndex unit, object newVal)
        {
            SystemAlternativeRecordDataBroker.SetValue(alternativeID, fieldTypeID, newVal);
        }

        /// <summary>
        /// Determine whether or not the given field is local to the <see cref="ISystemAlternativeRecord"/>.
        /// </summary>
        /// <param name="alternativeID">The Alternative to check.</param>
        /// <returns>true if the record is local, false if it is inherited from another record.</returns>
        public bool IsLocal(int alternativeID)
        {
            return SystemAlternativeRecordDataBroker.IsRecordLocal(alternativeID);
        }

        /// <summary>
        /// Make the given field local.  If the field is already local, no change is made.
        /// </summary>
        /// <param name="alternativeID">The Alternative to make local.</param>
        public void MakeLocal(int alternativeID)
        {
             SystemAlternativeRecordDataBroker.MakeRecordLocal(alternativeID);
        }

        /// <summary>
        /// Make the given field inherited from the parent System Record.
        /// </summary>
        /// <param name="alternativeID">The Alternative to make local.</param>
        public void MakeInherited(int alternativeID)
        {
            SystemAlternativeRecordDataBroker.MakeRecordInherited(alternativeID);
        }
		#endregion
		
		/// <summary>
		/// Both values are kept as given. Every member that reads or writes data goes through the
		/// broker, so a null broker fails on first use rather than here.
		/// </summary>
		public SystemAlternativeRecordBase(int alternativeTypeID, ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
		{
			this.alternativeTypeID = alternativeTypeID;
			this.systemAlternativeRecordDataBroker = systemAlternativeRecordDataBroker;
		}

        protected ISystemAlternativeRecordDataBroker SystemAlternativeRecordDataBroker
		{
			get { return systemAlternativeRecordDataBroker; }
		}
    }
}
