/*
 * Lets a performance study edit its system head curve times as one collection field. The first
 * edit caches the stored collection and a table editor model built for it. Ok writes the working
 * table back only when EditStatus is Modified, and Cancel writes back the cached table. BeginEdit,
 * Ok and Cancel all clear m_editvalueold and the collection edits, so each session takes a fresh
 * snapshot.
 */
namespace Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance
{
	#region Using Directives

	using System;
	using Syrofen.Framework.Adapting;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Framework.Manager;
	using Syrofen.Water.Forms.Support.Components.Curves;

	#endregion

	public class PumpPerformanceSystemHeadCurvesCollectionFieldDefinition : CollectionDomainFieldDefinition, IPerformanceStudyFieldDefinition
	{
		public String FieldName
		{
			// FieldName is the Name given to the base class, not a separate value.
			get { return Name; }
		}

		public PumpPerformanceSystemHeadCurvesCollectionFieldDefinition(String acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, String aname)
			: base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname)
		{
		}

		#region IPerformanceStudyFieldDefinition Members

		/// <summary>
		/// Method for Setting Edit Status
		/// </summary>
		public void SetEditStatus(EditStatus status)
		{
			EditStatus = status;
		}

		/// <summary>
		/// Method for Display the number of selected items for tabular reports
		/// </summary>
		public override string GetTabularReportDisplayValue(int aintPosition)
		{
			CollectionElementTableEditorModelBase aTable = GetAttributeValue(((IDomainElementEditorModel)EditorModel).ElementIdAt(aintPosition)) as CollectionElementTableEditorModelBase;
			ICollectionFieldListManager aFieldListManager = aTable.CollectionFieldListManager;
			IField aField = aFieldListManager.Field(PerformanceStudyFieldNames.SystemHeadCurveTimes_IsSelected);
			FilterContextCollection downstreamFilterFc = new FilterContextCollection();

			// Counts only rows whose IsSelected field is true.
			downstreamFilterFc.Add(aField, ComparisonOperator.EqualTo, true);
			using (IHmIDDelayedCollection delayedList = ((ISelectableManager)aFieldListManager).SelectElementIDs(new SortContextCollection(), downstreamFilterFc))
			{
				// For example, 3 selected rows out of 10 passes "3" and "10" to the
				// PerformanceStudy_CollectionMoreItems text.
				return TextManager.Current["PerformanceStudy_CollectionMoreItems", delayedList.Count.ToString(), aFieldListManager.Count.ToString()];
			}
		}

		/// <summary>
		/// Ensures that the table inside of fieldDefinition has its data committed to its reference.
		/// </summary>
		public void Ok()
		{
			if (EditStatus == EditStatus.Modified)
			{
				SetAttributeValue(EditId, CollectionTableEditorModel);
			}

			m_editvalueold = null;

			ClearCollectionEdits();
		}

		public void BeginEdit()
		{
			m_editvalueold = null;

			ClearCollectionEdits();
		}

		public void Cancel()
		{
			if (CollectionTableEditorModelOld != null)
			{
				SetAttributeValue(EditId, CollectionTableEditorModelOld);
			}

			m_editvalueold = null;

			ClearCollectionEdits();
		}

		public ICollectionFieldListManager GetOldValue()
		{
			// Yields null when nothing is cached or the cached value is not an
			// ICollectionFieldListManager.
			return m_editvalueold as ICollectionFieldListManager;
		}

		#endregion

		protected override void CacheEditValueOld(int aid)
		{
			// Only the first call after the snapshot table is cleared caches anything. Later edits
			// in the same session therefore cannot replace the table that Cancel restores.
			if (CollectionTableEditorModelOld == null)
			{
				Object attributeValue = Attribute.GetValue(aid);
				m_editvalueold = attributeValue;
				CollectionTableEditorModelOld = NewTableEditorModelFor(attributeValue);
			}
		}
	}
}
