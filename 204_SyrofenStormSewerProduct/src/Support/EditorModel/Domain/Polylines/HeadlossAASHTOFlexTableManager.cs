/*
 * Creates and restores AASHTO headloss flex tables in the element list. NewElement adds a table
 * row and a definition row to the FlexTableManagerCache and wraps them in a
 * HeadlossAASHTOFlexTableManagerElement. InitializeNewElement, given that element's position,
 * names it and installs 30 default columns. NewElementListManagerElement rebuilds an element from
 * an existing cache row and copies the stored DomainElementTypeID into it. Both creation paths
 * pass headloss table type 0, so every element made here offers the full column list.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
	public class HeadlossAASHTOFlexTableManager : FlexTableManager
	{
        /// <summary>
        /// The rows this manager adds and later reads live in the FlexTableManagerCache passed
        /// here.
        /// </summary>
        public HeadlossAASHTOFlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache)
			: base(domainDataSet, flexTableManagerCache, false, true, new System.Version(0, 0, 0, 0)) { }

		/// <summary>
		/// Headloss table type 0 and no parent element are passed to the element, so a new table
		/// gets the full 30-field column list.
		/// </summary>
		protected override IElementListManagerElement NewElement()
		{
			FlexTableManagerCache.FlexTableElementRow row = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(string.Empty, 2, 0, true);

			//Set a default width and height, because the rows NotNull default setting are -1 so the table doesn't save
			//this to the database and the constructor FlexTableManagerElement depends on the database width and height for initial values,
			//minimizing the -1 setting to hold -1 values in memory.
			FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(row, 400, 300, -1, -1, 0, 0, string.Empty); return new HeadlossAASHTOFlexTableManagerElement(0, DomainDataSet, this, row, null);
		}

		protected override void InitializeNewElement(int position)
		{
			// Inside the check the element is cast to HeadlossAASHTOFlexTableManagerElement, the
			// type NewElement returns.
			IElementListManagerElement newElement = ElementAt(position);

			if (newElement is FlexTableManagerElement)
			{
				HeadlossAASHTOFlexTableManagerElement flexTableManagerElement = (HeadlossAASHTOFlexTableManagerElement)newElement;

				// The label is derived from the localized untitled-table text through
				// CalcNextUntitledName.
				flexTableManagerElement.Label = CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"]);

				// The defaults below are the same 30 fields, in the same order, as the type 0 list
				// in HeadlossAASHTOFlexTableManagerElement.GetAvailableFields. Keep the two lists
				// in step when changing either.
				FlexTableColumnDefinitionCollection flexColumnDefinitionCollection = new FlexTableColumnDefinitionCollection(1);
				IField fieldToAdd = null;

                // Label is a modeling element field for element type id 203, the same id the
                // shaping method field below uses.
                fieldToAdd = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 203);
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// Result fields are looked up by field name, engine name and result set name, and
				// every one here uses IxsalioProductEngine. These first four come from
				// GVFGravityStructureDownstreamResults.
				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduit", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitFlow", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocity", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// The outlet RENDATIA and EGL come before the loss breakdown, and the inlet values come
				// last, after the adjusted headloss.
				fieldToAdd = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// The contraction, bend and expansion groups follow in turn. Each group lists its
				// inputs first and its loss last.
				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ContractionLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ContractionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossControllingPipe", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeAngle", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossConduitFlow", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));
				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeVelocity", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeVelocityHead", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossControllingPipe", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeFlow", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeVelocity", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// The non-piped flow pair comes next, then the shaping method and its correction
				// factor.
				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// The one input column in the list: a domain element field found by ids 40 and 203
				// rather than by engine and result set.
				fieldToAdd = DomainDataSet.FieldManager.DomainElementField("AashtoShapingMethod", 40, 203);
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_StructureShapingCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// Unadjusted and then adjusted headloss close the breakdown, just before the inlet
				// values.
				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_UnadjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_AdjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				fieldToAdd = DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults");
				flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));

				// Installs the default columns. This happens only for flex table elements.
				flexTableManagerElement.SetSelectedFields(flexColumnDefinitionCollection);
			}
			else
			{
				// Any other element only receives a name, from the untitled-folder text.
				newElement.Label = CalcNextUntitledName(TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"]);
			}
		}
        /// <summary>
        /// Rebuilds an element from an existing cache row, again with headloss table type 0 and no
        /// parent. The first definition row's DomainElementTypeID is then applied through
        /// SetTableType. The row must therefore have at least one definition row, which NewElement
        /// always adds.
        /// </summary>
        protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
        {
            ElementListManagerElementBase managerElement = new HeadlossAASHTOFlexTableManagerElement(0, DomainDataSet, this, row, null);
            ((FlexTableManagerElement)managerElement).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);

            return managerElement;
        }
	}
}
