/*
 * Saves and restores one element's inflow collection for one alternative as a binary record. Write
 * selects the alternative on the collection field, fetches the element's row list, and streams the
 * alternative id, element id and row count. It then streams each row's inflow type followed by
 * that type's data. Read consumes the same layout in the same order, adds a row per record and
 * stores the filled list back on the field. Flows are set to cubic feet per second and hydrograph
 * times to hours on both sides, so the stream stays in fixed units.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowCollectionStorageElement : StorageElementBase
	{
		#region Private Variables
		/// <summary>
		/// Storage record id returned by Id; it is separate from the modeling element id kept next
		/// to it.
		/// </summary>
		private int m_intID;
		private int m_intElementID;
		private int m_intAlternativeID;
		private IField m_fieldInflowCollection;
		#endregion

		#region Constructors
		public InflowCollectionStorageElement(
			int id,
			int alternativeID,
			int elementID,
			IField inflowCollectionFIeld)
		{
			m_intID = id;
			m_intElementID = elementID;
			m_intAlternativeID = alternativeID;
			m_fieldInflowCollection = inflowCollectionFIeld;
		}

		/// <summary>
		/// Leaves the element and alternative ids at zero; Read fills both from the stream, so they
		/// are meaningful only after Read.
		/// </summary>
		public InflowCollectionStorageElement(int id, IField inflowCollectionField)
		{
			m_intID = id;
			m_fieldInflowCollection = inflowCollectionField;
		}
		#endregion
		
		#region Write
		public override void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream binaryWriteStream = (IStorageBinaryWriteStream)astream;
			binaryWriteStream.Write(AlternativeID);
			binaryWriteStream.Write(ElementID);

			((IAlternativeField)InflowCollectionField).ActiveAlternativeID = AlternativeID;
			ICollectionFieldListManager collectionListManager = (ICollectionFieldListManager)InflowCollectionField.GetValue(ElementID);
			binaryWriteStream.Write(collectionListManager.Count);
			
			//Get field collection and add in subkey to dictionary
			IDictionary<string, IField> lookUpFieldDictionary = new Dictionary<string, IField>();
			FieldCollection fieldCollection = collectionListManager.SupportedFields();
			for (int i = 0; i < fieldCollection.Count; i++)
			{
				lookUpFieldDictionary.Add(fieldCollection[i].Name, fieldCollection[i]);
			}
			
			//Used fields
			IField inflowTypeField = collectionListManager.Field("InflowType");
			IField fixedLoadTypeField = collectionListManager.Field("FixedLoadType_FixedLoad");
			((IUnitizedField)fixedLoadTypeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			IField hydrographLoadTypeField = collectionListManager.Field("HydrographLoadList");
			IField inflowPatternField = null;
			IField inflowPatternBaseInflowField = null;
			if (lookUpFieldDictionary.ContainsKey("InflowPatternType_InflowPattern"))
			{
				inflowPatternField = collectionListManager.Field("InflowPatternType_InflowPattern");
				inflowPatternBaseInflowField = collectionListManager.Field("InflowPatternType_BaseInflow");
				((IUnitizedField)inflowPatternBaseInflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			}

			// Each row is an int inflow type followed by hydrograph points, one double load, or an
			// int pattern id plus a double base inflow; other types write nothing more. Example: a
			// fixed-load row of 2.5 cfs writes its type as an int, then 2.5.
			for (int i = 0; i < collectionListManager.Count; i++)
			{
				InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(i);
				binaryWriteStream.Write((int)inflowType);
				switch (inflowType)
				{
					case InflowTypeEnum.HydrographLoadType: 
						this.WriteHydrograph(i, hydrographLoadTypeField, binaryWriteStream);
						break;
					case InflowTypeEnum.FixedLoadType: 
						double fixedLoad = (double)fixedLoadTypeField.GetValue(i);
						binaryWriteStream.Write(fixedLoad);
						break;
					case InflowTypeEnum.InflowPatternType:
						object pattern = inflowPatternField.GetValue(i);
						// A pattern value that is not a boxed int, including null, is written as
						// 0, which Read turns back into null.
						if (pattern != null && pattern is int ) //Means pattern is not user defined
							binaryWriteStream.Write((int)pattern);
						else
							binaryWriteStream.Write(0);
						double baseint = (double)inflowPatternBaseInflowField.GetValue(i);
						binaryWriteStream.Write(baseint);
						break;
					default:
						break;
				}
			}
		}
		#endregion

		#region Read
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageBinaryReadStream binaryReadStrea = (IStorageBinaryReadStream)astream;
			// Header values are read in the order Write emitted them: alternative id, then element
			// id, then the row count further down.
			AlternativeID = binaryReadStrea.ReadInt();
			m_intElementID = binaryReadStrea.ReadInt();
			((IAlternativeField)InflowCollectionField).ActiveAlternativeID = AlternativeID;
			// The list manager is the element's existing one for that alternative, and stream
			// records are added to it through Add.
			ICollectionFieldListManager manager = (ICollectionFieldListManager)InflowCollectionField.GetValue(ElementID);

			//Set up fields to use with creation of model set data

			//Get field collection and add in subkey to dictionary
			IDictionary<string, IField> lookUpFieldDictionary = new Dictionary<string, IField>();
			FieldCollection fieldCollection = manager.SupportedFields();
			for (int i = 0; i < fieldCollection.Count; i++)
			{
				lookUpFieldDictionary.Add(fieldCollection[i].Name, fieldCollection[i]);
			}

			#region Used fields
			IField inflowTypeField = manager.Field("InflowType");
			IField fixedLoadTypeField = manager.Field("FixedLoadType_FixedLoad");
			((IUnitizedField)fixedLoadTypeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			IField inflowPatternField = null;
			IField inflowPatternBaseInflowField = null;
			if (lookUpFieldDictionary.ContainsKey("InflowPatternType_InflowPattern"))
			{
				inflowPatternField = manager.Field("InflowPatternType_InflowPattern");
				inflowPatternBaseInflowField = manager.Field("InflowPatternType_BaseInflow");
				((IUnitizedField)inflowPatternBaseInflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			}
			IField hydrographItemIDField = manager.Field("HydrographLoadType_HydrographIndex"); 
			#endregion

			int count = binaryReadStrea.ReadInt();
			for (int i = 0; i < count; i++)
			{
				// Each record gets a fresh row from Add, and every SetValue below writes through
				// that returned index.
				int index = manager.Add();
				InflowTypeEnum inflowType = (InflowTypeEnum)binaryReadStrea.ReadInt();
				((IEditField)inflowTypeField).SetValue(index, inflowType);
				switch (inflowType)
				{
					case InflowTypeEnum.HydrographLoadType:
						this.ReadHydrograph(index, hydrographItemIDField, binaryReadStrea);
						break;
					case InflowTypeEnum.FixedLoadType: 
						double fixedLoad = binaryReadStrea.ReadDouble();
						((IEditField)fixedLoadTypeField).SetValue(index, fixedLoad);
						break;
					case InflowTypeEnum.InflowPatternType:
						int itemID = binaryReadStrea.ReadInt();
						double baseInflow = binaryReadStrea.ReadDouble();
						// An id of 0 marks that no pattern was stored and restores null, mirroring
						// Write.
						if (itemID == 0)
							((IEditField)inflowPatternField).SetValue(index, null);
						else
							((IEditField)inflowPatternField).SetValue(index, itemID);
						((IEditField)inflowPatternBaseInflowField).SetValue(index, baseInflow);
						break;
					default:
						break;
				}
			}

			((IEditField)InflowCollectionField).SetValue(ElementID, manager);
		}
		#endregion
		
		#region Properties
		public override int Id
		{
			get { return m_intID; }
		}
		public override string Name
		{
			get { return "InflowCollectionStorageElement"; }
			set {}
		}
		public override int Version
		{
			// Stays 1, and Read does not consult aiVersion, so this record has one layout.
			get { return 1; }
		}
		public int ElementID
		{
			get { return m_intElementID; }
		}
		#endregion

		#region Private Methods
		#region Write
		private void WriteHydrograph(
			int index, 
			IField hydrographField, 
			IStorageBinaryWriteStream writer)
        {
            // Only an alternative-aware field is switched to this record's alternative before its
            // value is read for the row index.
            if (hydrographField is IAlternativeField)
            {
                ((IAlternativeField)hydrographField).ActiveAlternativeID = this.AlternativeID;
            }
            
            ICollectionFieldListManager hydrographManager = (ICollectionFieldListManager)hydrographField.GetValue(index);
            
            // The point count is written even when it is zero, so Read always finds a count; each
            // point then follows as a time in hours and a flow in cfs.
            writer.Write(hydrographManager.Count);
            if (hydrographManager.Count > 0)
            {
                IField timeField = hydrographManager.Field("HydrographLoadList_HydrographTime");
                ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IField flowField = hydrographManager.Field("HydrographLoadList_HydrographFlow");
                ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                for (int hydroGraphIndex = 0; hydroGraphIndex < hydrographManager.Count; hydroGraphIndex++)
                {
                    double time = (double)timeField.GetValue(hydroGraphIndex);
                    double flow = (double)flowField.GetValue(hydroGraphIndex);
                    writer.Write(time);
                    writer.Write(flow);
                }
            }
        }
		#endregion

		#region Read
		private void ReadHydrograph(
			int index, 
			IField itemIDField, 
			IStorageBinaryReadStream reader)
		{
			// The hydrograph item id comes from the new row's HydrographLoadType_HydrographIndex
			// value and selects which hydrograph field GetHydrographFieldFor returns for this
			// element.
			int itemID = (int)itemIDField.GetValue(index);
			IField hydrographField = ((Domain.StormSewer.IInflowListCollectionField)this.InflowCollectionField).GetHydrographFieldFor(this.ElementID, itemID);
			((IAlternativeField)hydrographField).ActiveAlternativeID = AlternativeID;
			ICollectionFieldListManager newManager =  (ICollectionFieldListManager)(hydrographField.GetValue(ElementID));
			
			IEditField timeField = (IEditField)newManager.Field("InflowHydrographList_HydrographTime");
			((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			IEditField flowField = (IEditField)newManager.Field("InflowHydrographList_HydrographFlow");
			((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			int count = reader.ReadInt();
			for (int hydroGraphIndex = 0; hydroGraphIndex < count; hydroGraphIndex++)
			{
				// Each point read gets a fresh row in the hydrograph list, filled with time and
				// flow in the units set above, and the list is then stored back for the element.
				int newItemIndex = newManager.Add();
				double time = reader.ReadDouble();
				double flow = reader.ReadDouble();
				timeField.SetValue(newItemIndex, time);
				flowField.SetValue(newItemIndex, flow);
			}

			((IEditField)hydrographField).SetValue(ElementID, newManager);
		}
		#endregion
		#endregion

		#region Private Properties
		private IField InflowCollectionField
		{
			get { return m_fieldInflowCollection; }
		}
		private int AlternativeID
		{
			get { return m_intAlternativeID; }
			set { m_intAlternativeID = value; }
		}
		#endregion
	}
}
