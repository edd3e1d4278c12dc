/*
 * Serializes one element's sanitary loads for one alternative to a binary stream and rebuilds them
 * from it. Write emits the alternative id, the element id and the item count, then for each item
 * its load definition followed by a payload chosen by that definition; Read consumes the same
 * layout in the same order, adding one collection row per item. Hydrograph items carry a row count
 * and time/flow pairs, unit loads carry an id and a number, and pattern loads carry a pattern id
 * and a base flow. Both directions set the active alternative before fetching the collection.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// SanitaryLoadsCollectionStorageElement.
	/// </summary>
	public class SanitaryLoadsCollectionStorageElement : StorageElementBase
	{
		#region Constructors.

		/// <summary>
		/// Initialize a new instance of SanitaryLoadsCollectionStorageElement.
		/// </summary>
		public SanitaryLoadsCollectionStorageElement( int id, int alternativeID, int elementID, IField sanitaryLoadsCollectionField )
		{
			m_intID = id;
			m_intElementID = elementID;
			m_intAlternativeID = alternativeID;
			m_fieldSanitaryLoadsCollection = sanitaryLoadsCollectionField;
		}

        /// <summary>
        /// Initialize a new instance without alternative and element ids; they are set when reading.
        /// </summary>
        public SanitaryLoadsCollectionStorageElement(int id, IField sanitaryLoadsCollectionField)
        {
            // Alternative and element ids stay 0 until Read fills them from the stream; Write on
            // an element made this way uses those zeros.
            m_intID = id;
            m_fieldSanitaryLoadsCollection = sanitaryLoadsCollectionField;
        }

		#endregion

		#region StorageElementBase
		
		/// <summary>
		/// Id.
		/// </summary>
		public override int Id
		{
			get{return m_intID;}
		}

		/// <summary>
		/// Name.
		/// </summary>
		public override string Name
		{
			get{return "SanitaryLoadsCollectionStorageElement"; }
			set{}
		}

		/// <summary>
		/// Version.
		/// </summary>
		public override int Version
		{ 
			// Version 1 is the only layout here; Read takes aiVersion but does not branch on it.
			get{return 1;}
		}

		/// <summary>
		/// Supply our own write method for efficiency.
		/// </summary>
		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream writer = (IStorageBinaryWriteStream) astream;
			
			// These two ints open the record, and Read consumes them first and in this order, so
			// they must stay the leading values.
			writer.Write( AlternativeID );
			writer.Write( ElementID );
			
			((IAlternativeField)SanitaryLoadsCollectionField).ActiveAlternativeID = AlternativeID;
			
			// The active alternative was set just above, so this lookup returns the element's
			// loads as they stand in AlternativeID.
			ICollectionFieldListManager loadCollection = (ICollectionFieldListManager)SanitaryLoadsCollectionField.GetValue(ElementID);
			
			writer.Write(loadCollection.Count);
			
			IField loadDefinitionField = loadCollection.Field( "LoadDefinition" );			
			
			/*Fields for Sanitary Unit load.*/
			IField unitLoadNumberField = loadCollection.Field( "SanitaryUnitLoadType_LoadingUnitNumber" );			
			IField loadIdField = loadCollection.Field( "SanitaryUnitLoadType_UnitSanitaryLoadId" );

            IField hydrographField = loadCollection.Field("SanitaryHydrographCurve");

            /*Fields for Sanitary Pattern load.*/
			IField patternIDField = loadCollection.Field( "SanitaryPatternLoadType_PatternID" );
			IField baseFlowField = loadCollection.Field( "SanitaryPatternLoadType_SanitaryBaseFlow" );

			( (IUnitizedField)baseFlowField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			
			// Each item writes its load definition as an int; hydrograph, unit and pattern types
			// add a payload, and any other value writes nothing more, which Read mirrors by adding
			// a row with only its definition set.
			for(int i = 0; i < loadCollection.Count; i++)
			{
				LoadDefinitionEnum loadDef = (LoadDefinitionEnum)loadDefinitionField.GetValue(i);
				writer.Write( (int) loadDef );

                object hydrographID;
                double value;

				switch ( loadDef )
				{
                    case LoadDefinitionEnum.SanitaryHydrographType:
                        WriteHydrograph( i, hydrographField, writer );
                        break;
                    case LoadDefinitionEnum.SanitaryUnitLoadType:
						
						hydrographID = loadIdField.GetValue( i );
                        // A missing or non-int load id is written as 0; Read turns 0 back into
                        // null, so null and 0 both come back as null.
                        if (hydrographID != null && hydrographID is int)
                        {
                            writer.Write( (int) hydrographID );
                        }
                        else
                        {
                            writer.Write(0);
                        }

                        value = (double) unitLoadNumberField.GetValue( i );
						writer.Write( value );
						break;
					case LoadDefinitionEnum.SanitaryPatternLoadType:

                        hydrographID = patternIDField.GetValue( i );
                        if (hydrographID != null && hydrographID is int)
                        {
                            writer.Write((int)hydrographID);
                        }
                        else
                        {
                            writer.Write(0);
                        }
						
						// The base flow is taken in cubic feet per second because the working unit
						// was set before the loop.
						value = (double) baseFlowField.GetValue( i );
						writer.Write( value );

						break;
				}
			}
		}

        /// <summary>
        /// Writes the row count, then one time double and one flow double per row; with zero rows
        /// only the count 0 is written, which the read loop accepts.
        /// </summary>
        private void WriteHydrograph( int index, IField hydrographField, IStorageBinaryWriteStream writer )
        {
            if (hydrographField is IAlternativeField)
            {
                ((IAlternativeField)hydrographField).ActiveAlternativeID = AlternativeID;
            }

            ICollectionFieldListManager hydrographList = (ICollectionFieldListManager)hydrographField.GetValue( index );
            writer.Write(hydrographList.Count);

            if (hydrographList.Count > 0)
            {
                // Working units are fixed before reading values, so the stream holds seconds and
                // cubic feet per second, matching what ReadHydrograph sets.
                IField timeField = hydrographList.Field("SanitaryHydrographCurve_SanitaryHydTime");
                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

                IField flowField = hydrographList.Field("SanitaryHydrographCurve_SanitaryHydFlow");
                ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                for (int row = 0; row < hydrographList.Count; row++)
                {
                    double time = (double)timeField.GetValue(row);
                    double flow = (double)flowField.GetValue(row);
                    writer.Write(time);
                    writer.Write(flow);
                }
            }
        }

		/// <summary>
		/// Supply our own read method for efficiency.
		/// </summary>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageBinaryReadStream reader = (IStorageBinaryReadStream) astream;

			// Both ids are read before anything else because the alternative must be active before
			// the collection is fetched, and the element id chooses which collection is fetched.
			AlternativeID = reader.ReadInt();
			m_intElementID = reader.ReadInt();
			
			((IAlternativeField)SanitaryLoadsCollectionField).ActiveAlternativeID = AlternativeID;
			
			ICollectionFieldListManager loadCollection = (ICollectionFieldListManager)SanitaryLoadsCollectionField.GetValue(ElementID);
			
			IField loadDefinitionField = loadCollection.Field( "LoadDefinition" );
			
			/*Fields for Sanitary Unit load.*/
			IField sanitaryUnitLoadNumberField = loadCollection.Field( "SanitaryUnitLoadType_LoadingUnitNumber" );
			IField sanitaryUnitLoadIdField = loadCollection.Field( "SanitaryUnitLoadType_UnitSanitaryLoadId" );

			/*Fields for Sanitary Pattern load.*/
			IField patternIDField = loadCollection.Field( "SanitaryPatternLoadType_PatternID" );
			IField baseFlowField = loadCollection.Field( "SanitaryPatternLoadType_SanitaryBaseFlow" );

			( (IUnitizedField)baseFlowField ).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            IField itemIDField = loadCollection.Field("SanitaryHydrographType_HydrographIndex");
			
			int nCount = reader.ReadInt();
			// The edit casts are taken once, before the loop; each field must support editing or
			// its cast throws here.
			IEditField definitionEditField = (IEditField) loadDefinitionField;

			IEditField sanitaryUnitEdit = (IEditField) sanitaryUnitLoadNumberField;
			IEditField loadIdEdit = (IEditField) sanitaryUnitLoadIdField;
			
			IEditField patternIDEdit = (IEditField) patternIDField;
			IEditField baseFlowEdit = (IEditField) baseFlowField;

			for(int i = 0; i < nCount; i++)
			{
				// Each stored item gets a fresh row, and the definition is set before its payload
				// so the row has its type when the other fields are filled.
				int rowIndex = loadCollection.Add();
				
				LoadDefinitionEnum loadDefinition = (LoadDefinitionEnum)reader.ReadInt();
				definitionEditField.SetValue(rowIndex, loadDefinition);

				switch ( loadDefinition )
				{
					case LoadDefinitionEnum.SanitaryHydrographType:
                        ReadHydrograph( rowIndex, itemIDField, reader );
						break;
					case LoadDefinitionEnum.SanitaryUnitLoadType:
						// The order must match Write: load id first, then loading unit number; a
						// stored 0 means no load id.
						int hydrographID = reader.ReadInt();
						if( hydrographID == 0 )
						{
							loadIdEdit.SetValue( rowIndex, null );
						}
						else
						{
							loadIdEdit.SetValue( rowIndex, hydrographID );
						}
						
						double value = reader.ReadDouble();
						sanitaryUnitEdit.SetValue( rowIndex, value );
						break;
					case LoadDefinitionEnum.SanitaryPatternLoadType:
						// Pattern id and base flow are read into locals in Write's order, then
						// applied to the row.
						int patternID = reader.ReadInt();
						double baseFlow = reader.ReadDouble();
						
						if( patternID == 0 )
						{
							patternIDEdit.SetValue( rowIndex ,null );
						}
						else
						{
							patternIDEdit.SetValue( rowIndex ,patternID );
						}

						baseFlowEdit.SetValue( rowIndex ,baseFlow );
						break;
				}
			}
			
			((IEditField)SanitaryLoadsCollectionField).SetValue( ElementID, loadCollection );
		}

        private void ReadHydrograph(int index, IField itemIDField, IStorageBinaryReadStream reader)
        {
            // The hydrograph index is taken from the row just added, and the hydrograph field is
            // then looked up by element id and that index.
            int hydrographID = (int) itemIDField.GetValue( index );

            IField hydrographField = ((ISanitaryLoadsCollectionField)SanitaryLoadsCollectionField).GetHydrographFieldFor(ElementID, hydrographID);

            ((IAlternativeField)hydrographField).ActiveAlternativeID = AlternativeID;

            ICollectionFieldListManager hydrographList = (ICollectionFieldListManager)hydrographField.GetValue( ElementID );
            
            IEditField timeField = (IEditField)hydrographList.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            
            IEditField flowField = (IEditField)hydrographList.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
            ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            
            // Rows are appended in the stream's order; a count of 0 adds none, but the list is
            // still stored back below.
            int ordinateCount = reader.ReadInt();
            for (int row = 0; row < ordinateCount; row++)
            {
                int addedRow = hydrographList.Add();
                double time = reader.ReadDouble();
                double flow = reader.ReadDouble();
                

                timeField.SetValue(addedRow, time);
                flowField.SetValue(addedRow, flow);
            }


            ((IEditField)hydrographField).SetValue(ElementID, hydrographList);
        }

		#endregion

        #region Properties
        private IField SanitaryLoadsCollectionField
        {
            get
            {
                return m_fieldSanitaryLoadsCollection;
            }
        }

        private int AlternativeID
        {
            get
            {
                return m_intAlternativeID;
            }
            set
            {
                m_intAlternativeID = value;
            }

        }

        /// <summary>
        /// ElementID
        /// </summary>
        public int ElementID
        {
            // ElementID is public and read-only; only Read changes it after construction.
            get
            {
                return m_intElementID;
            }
        }
        #endregion

        #region Private Fields.
        private int m_intID;
        private int m_intElementID;
        private int m_intAlternativeID;
		private IField m_fieldSanitaryLoadsCollection;
        #endregion

	}
}
