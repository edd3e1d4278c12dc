using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water.Support
{
	/// <summary>
	/// Keeps each element's list of pipe break group rows matched to the groups that exist in the
	/// PipeBreakGroup manager.
	/// </summary>
	public class PipeGroupCollectionField : SupportElementCollectionFieldBase
	{
		IField m_fieldCount;
		ISupportElementManager m_managerPipeGroup;

		public PipeGroupCollectionField(
			IDomainDataSet domainDataSet, 
			IFieldType attributeType, 
			Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker) 
			: base(domainDataSet, attributeType, supportElementManagerDataBroker)
		{
			// The count field is named after this field with "Count" appended.
			m_fieldCount = domainDataSet.FieldManager.SupportElementField(attributeType.Name + "Count", ((ISupportElementFieldType)attributeType).SupportElementType.Name);
			m_managerPipeGroup = domainDataSet.SupportElementManager("PipeBreakGroup");
		}

		public override object GetValue(int elementID)
		{
			// A stored count of 0 means the list has never been filled, so every group gets a new
			// active row.
			int count = (int)PipeGroupCollectionCountField.GetValue(elementID);

			ICollectionFieldListManager cflm = (ICollectionFieldListManager)base.GetValue(elementID);
			if (count == 0)
			{
				InitializeCollection(cflm);
			}
			else
			{
				UpdateCollection(cflm);
			}

			return cflm;
		}

		private void InitializeCollection(ICollectionFieldListManager cflm)
		{
			// Create IsActive and Pipe Break Group ID Fields
			IEditField fieldIsActive = cflm.Field("PipeGroupCollection_IsActive") as IEditField;
			ReferenceField fieldPBGID = new ReferenceField(cflm.Field("PipeGroupCollection_PipeBreakGroupID") as IEditField);

			HmIDCollection pipeBreakGroupIDs = PipeBreakGroupManager.ElementIDs();
			for (int ii = 0; ii < pipeBreakGroupIDs.Count; ++ii)
			{
				// New rows start active.
				int rowIndex = cflm.Add();

				fieldIsActive.SetValue(rowIndex, true);
				fieldPBGID.SetValue(rowIndex, pipeBreakGroupIDs[ii]);
			}
		}

		/// <summary>
		/// If a Pipe Break Group is added, it must be added to the alternative list. Same with deleting it.
		/// This function loads Data Tables for both so that it is in sync with .2.2, 
		///   a requirement for upgrading from .2.2 to current data type.
		/// </summary>
		/// <param name="cflm"></param>
		private void UpdateCollection(ICollectionFieldListManager cflm)
		{
			// Create IsActive and Pipe Break Group ID Fields
			IEditField fieldIsActive = cflm.Field("PipeGroupCollection_IsActive") as IEditField;
			ReferenceField fieldPBGID = new ReferenceField(cflm.Field("PipeGroupCollection_PipeBreakGroupID") as IEditField);

			#region IDs currently in manager 
			// Get a fresh set of IDs - will have to iterate through multiple times.
			HmIDCollection pipeBreakGroupIDs = PipeBreakGroupManager.ElementIDs();

			// Build a map (hash table)under the idea that hash tables are quick to search
			IDictionary<int, bool> pbgIdsInManager = new Dictionary<int, bool>(pipeBreakGroupIDs.Count);

			for (int ii = 0; ii < pipeBreakGroupIDs.Count; ++ii)
			{
				pbgIdsInManager.Add(
					pipeBreakGroupIDs[ii],
					true);
			}
			#endregion

			#region IDs currently in field
			// Same thing as above, but for the rows with in the field.

			// Build the hash table to best represent how many rows we may have
			IDictionary<int, bool> pbgIdsInFieldDict = new Dictionary<int, bool>(pipeBreakGroupIDs.Count);

			// Rows that doesn't have a PBGID in the manager will have to be deleted.
			List<int> rowsToDelete = new List<int>(cflm.Count);
			for (int ii = 0; ii < cflm.Count; ++ii)
			{
				// A row whose ID appears twice would throw at the Add below.
				int pbgID = (int)fieldPBGID.GetValue(ii);

				if (!pbgIdsInManager.ContainsKey(pbgID))
				{
					// PBG ID has been deleted.
					rowsToDelete.Add(ii);
				}
				else
				{
					// First time we have seen this.
					pbgIdsInFieldDict.Add(
						pbgID,
						true);
				}
			}
			#endregion

			// Delete rows (a safe operation since we are going from bottom to top)
			rowsToDelete.Sort();
			// Deleting from the highest index down keeps the remaining indices valid.
			for (int ii = rowsToDelete.Count - 1; ii > -1; --ii)
			{
				cflm.Delete(rowsToDelete[ii]);
			}

			// Add rows for pipe break groups in the manager that are not yet in the field
			for (int ii = 0; ii < pipeBreakGroupIDs.Count; ++ii)
			{
				// Only groups missing from the field are added, as active rows.
				if (!pbgIdsInFieldDict.ContainsKey(pipeBreakGroupIDs[ii]))
				{
					int rowIndex = cflm.Add();

					fieldIsActive.SetValue(rowIndex, true);
					fieldPBGID.SetValue(rowIndex, pipeBreakGroupIDs[ii]);
					pbgIdsInFieldDict.Add(pipeBreakGroupIDs[ii], true);
				}
			}
			
		}

		IField PipeGroupCollectionCountField
		{
			get
			{
				return m_fieldCount;
			}
		}

		ISupportElementManager PipeBreakGroupManager
		{
			get
			{
				return m_managerPipeGroup;
			}
		}
	}

}
