/*
 * Defines which columns an AASHTO headloss flex table may show, chosen by a headloss table type
 * fixed when the element is built. Type 0 offers 30 columns: Label, the downstream conduit with
 * its flow, velocity and velocity head, and the outlet grades. It then adds the full contraction,
 * bend and expansion breakdown, the non-piped flow and shaping corrections, both headloss totals
 * and the inlet grades. Any other type offers a 14-column summary that keeps the loss totals but
 * drops the coefficients and pipe values behind them. HeadlossAASHTOFlexTableManager creates these
 * elements with type 0 and seeds its defaults from the same 30 fields.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
	/// <summary>
	/// Unlike ConduitDOTFlexTableManagerElement, this class does not override the table type or
	/// field restoration members, so those come from FlexTableManagerElement.
	/// </summary>
	public class HeadlossAASHTOFlexTableManagerElement:FlexTableManagerElement
	{
		private object m_tag;
		private IProject m_project;
		/// <summary>
		/// 0 selects the full column list and any other value the summary list. It is set only by
		/// the constructor and read only through HeadlossTableType.
		/// </summary>
		private int m_intHeadlossTableType;

		#region Constructors and Destructors
        /// <summary>
        /// The type is stored after the base constructor runs and is not changed afterwards.
        /// </summary>
        public HeadlossAASHTOFlexTableManagerElement(int headlossTableType, IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement)
            : base(domainDataSet, manager, flexTableElementRow, parentElement, true)
        {
            m_intHeadlossTableType = headlossTableType;
        }
		#endregion

		#region Public Methods
		/// <summary>
		/// tableTypeID is not consulted; the list depends only on HeadlossTableType. The fields are
		/// fetched anew from the field manager on each call.
		/// </summary>
		public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
		{
			FieldCollection fieldCollection = new FieldCollection();
#pragma warning disable 618
			FlexTableColumnDefinitionCollection flexColumnDefinitionCollection = new FlexTableColumnDefinitionCollection(100);
#pragma warning restore 618

            // Both lists start with Label, for element type id 203.
            fieldCollection.Add(DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 203));

            if (HeadlossTableType == 0)
            {
                // Full list: the same 30 fields, in the same order, that
                // HeadlossAASHTOFlexTableManager.InitializeNewElement installs as defaults.
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduit", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitFlow", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocity", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults"));

                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ContractionLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ContractionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossControllingPipe", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeAngle", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossConduitFlow", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeVelocity", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossPipeVelocityHead", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossControllingPipe", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeFlow", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeVelocity", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLossCoefficient", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                // The only domain element field in the list, found by ids 40 and 203. All the
                // others are result fields from IxsalioProductEngine.
                fieldCollection.Add(DomainDataSet.FieldManager.DomainElementField("AashtoShapingMethod", 40, 203));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_StructureShapingCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_UnadjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_AdjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
            }
            else
            {
                // Summary list, 14 columns counting Label. It keeps the downstream conduit, the
                // outlet and inlet grades, the three loss totals, both correction factors, the
                // shaping method and both headloss totals.
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFGravityStructureDownstreamResults_DownstreamConduit", "IxsalioProductEngine", "GVFGravityStructureDownstreamResults"));

                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ContractionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_BendLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_ExpansionLoss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.DomainElementField("AashtoShapingMethod", 40, 203));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_StructureShapingCorrectionFactor", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_UnadjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("GVFAashtoHeadlossResults_AdjustedHeadloss", "IxsalioProductEngine", "GVFAashtoHeadlossResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults"));
                fieldCollection.Add(DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults"));
            }

            // Each field becomes a 15-wide column headed by its own label, in list order. No data
            // type is filtered out here, unlike in ConduitDOTFlexTableManagerElement.
            for (int i = 0; i < fieldCollection.Count; i++)
            {
                IField fieldToAdd = fieldCollection[i];

                flexColumnDefinitionCollection.Add(new FlexTableColumnDefinition(fieldToAdd, 15, fieldToAdd.Label));
            }

            return flexColumnDefinitionCollection;
        }
		#endregion
		#region Properties
		/// <summary>
		/// This serves as custom data to live with the element.
		/// </summary>
		public object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public IProject Project
		{
			get { return m_project; }
			set { m_project = value; }
		}
		#endregion

        /// <summary>
        /// Private, read-only view of the stored type; only GetAvailableFields reads it.
        /// </summary>
        private int HeadlossTableType
        {
            get
            {
                return m_intHeadlossTableType;
            }
        }
	}
}
