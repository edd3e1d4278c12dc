/*
 * Shows LID control elements in a list view and builds their printed report. The constructor
 * positions the model on one element id. NewReportGenerator then reads the element's
 * LIDControlType and assembles three sections: element details, the type-specific attributes and
 * the library synchronization status, all drawn from the field definitions the base class
 * registered. The grid shows only the Label column, and no results report section is produced.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.StormSewer.EditorModel.Support.SWMM
{
	/// <summary>
	/// Reuses every field definition and the type filtering of the base editor model, and adds
	/// report generation and a one-column grid layout on top.
	/// </summary>
	public class LIDControlElementListViewEditorModel : LIDControlElementEditorModel
	{
		#region CtorDtor

		/// <summary>
		/// Opens the list on the element with the given id (as StormSewerEditorModelFactory
		/// creates it for the LID control editor).
		/// </summary>
		public LIDControlElementListViewEditorModel(int id, string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, Syrofen.Framework.Application.IApplicationModel aapplicationmodel)
			: base(name, elementTypeID, manager, npm, channel, undomanager, aapplicationmodel)
		{
			// Position is assigned after the base constructor has returned, so anything the base
			// did during construction ran before the position derived from this id was set.
			this.Position = InitializePositionFromID(id);
		}

		#endregion

		#region Reporting and Printing

		/// <summary>
		/// The attributes section follows the LIDControlType value that the binding definition
		/// holds at call time; elementId is not used to look it up and is only passed on to the
		/// generator.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			// The title fills the localized ReportTitle text with the localized LIDControl name
			// and the current ElementLabel; the third argument is passed as 0.
			IReportGenerator pReportGenerator = new XtraReportGenerator(
				Name,
				TextManager.Current["ReportTitle", TextManager.Current["LIDControl"], ElementLabel],
				0,
				elementId);

			// The first section holds the identity fields, each fetched under the name
			// InitializeFieldDefinitions gave it.
			IReportSection pElementDetailsSection = new XtraReportSection(
				"ElementDetailsSection",
				TextManager.Current["ElementDetailsSection"],
				pReportGenerator);

			pElementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			pElementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			pElementDetailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));

			// Sections are appended in print order: details, attributes, then library status.
			pReportGenerator.ReportSections.Add(pElementDetailsSection);

			// Attributes Section
			IReportSection pProfileSummaryReportSection = new XtraReportSection(
				Name,
				TextManager.Current["LIDControlsCategory"],
				pReportGenerator);

         // The type definition is added before its value is read, so it heads the attributes
         // section ahead of any parameter.
         IBindingFieldDefinition pLIDControlTypeFieldDefinition = BindingFieldDefinitionNamed("LIDControlType");
         pProfileSummaryReportSection.FieldDefinitions.Add(pLIDControlTypeFieldDefinition);
         LIDControlType pLIDControlType = (LIDControlType)(pLIDControlTypeFieldDefinition.Value);

         // Like FilteredFieldDefinitions, this switch has no default branch and builds its own
         // list, so a type's report rows change only here. Types without a case here, such as
         // VegetativeSwale and PorousPavement, print only the type row.
         switch (pLIDControlType)
         {
            // Same 18 parameters in the same order as the editor's BioRetentionCell list.
            case LIDControlType.BioRetentionCell:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               break;

            case LIDControlType.lidcDrainTrench:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               break;

            case LIDControlType.GreenRoof:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementThickness"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementVoidRatio"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_ImperviousSurfaceFraction"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementPermeability"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_PavementCloggingFactor"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageVoidRatio"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageConductivity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageCloggingFactor"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilThickness"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilPorosity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_FieldCapacity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivity"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SoilConductivitySlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_WiltingPoint"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SuctionHead"));
               break;

            // InfiltrationTrench prints the storage height, the three underdrain values and the
            // delay, 5 rows after the type.
            case LIDControlType.InfiltrationTrench:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageHeight"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainCoefficient"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainExponent"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainHeights"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_UnderdrainDelay"));
               break;

            case LIDControlType.RainBarrel:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceStorageDepth"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_VegetativeCoverFraction"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SwaleSideSlope"));
               break;

            // RooftopDisconnection prints four rows after the type, ending with
            // RoofDrainFlowCapacity.
            case LIDControlType.RooftopDisconnection:
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceManningsN"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_SurfaceSlope"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_StorageDepth"));
               pProfileSummaryReportSection.FieldDefinitions.Add(FieldDefinitionNamed("LIDControl_RoofDrainFlowCapacity"));
               break;
         }

         // The section is added after the switch, so it is included even when no type case matched
         // and holds just the type row.
         pReportGenerator.ReportSections.Add(pProfileSummaryReportSection);

			// Library status is a collection section over SynchronizationDetails. The casts that
			// follow assume it implements ITableReportSection; they turn on the group header and
			// set column widths to be counted in characters.
			IReportSection pSynchronizationDetailsReportSection = new XtraReportCollectionSection(
				"LibraryStatusSection",
				TextManager.Current["LibraryStatusSection"],
				pReportGenerator,
				SynchronizationDetails);

			((ITableReportSection)pSynchronizationDetailsReportSection).DisplayGroupHeader = true;
			((ITableReportSection)pSynchronizationDetailsReportSection).UseColumnWidthInCharacters = true;

			// Appended last, so library status prints after the attributes.
			pReportGenerator.ReportSections.Add(pSynchronizationDetailsReportSection);

			// The caller receives the generator with its three sections attached; nothing is
			// rendered here.
			return pReportGenerator;
		}

		#endregion

		#region Hmss Grid Model Methods

		/// <summary>
		/// Clearing first keeps repeated initialization from stacking columns; afterwards only the
		/// Label column remains, with 25 passed as its width value.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
		}

		#endregion


      /// <summary>
      /// Returns an empty collection whatever ids are given, so LID controls add no results section
      /// to element reports.
      /// </summary>
      public override ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
      {
         return new ReportSectionCollection();
      }
	}
}
