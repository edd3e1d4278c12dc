/*
 * Builds the network inventory report for a storm sewer project. It produces one report section
 * that lists each storm sewer element type and, beneath conduits and inlet links, one row per
 * subtype carrying the count of matching elements. NewReportGenerator creates the generator and
 * section, then appends element-type entries in a fixed order, calling AddSubconduitFields and
 * AddSubcatchbasinFields straight after the conduit and inlet link entries. Both helpers count
 * elements through GetDomainSubcount, which filters on the active topology flag plus one field
 * value, and name each row through GetSubelementLabel, which looks that value up in the field's
 * choice list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel
{
	/// <summary>
	/// Storm sewer flavour of the project inventory editor model; all element data is read through
	/// the base class's DomainDataSet, and everything here only adds field definitions to a report
	/// section.
	/// </summary>
	public class StormSewerProjectInventoryReportEditorModel : ProjectInventoryEditorModel
	{
		/// <summary>
		/// Initializes a storm sewer project inventory report.
		/// </summary>
		public StormSewerProjectInventoryReportEditorModel(IDomainProject project)
            : base(project)
		{

		}

		/// <summary>
		/// Rebuilds the whole generator on each call, so the subtype counts reflect the data set at
		/// the moment the report is requested; elementId is passed through to the generator
		/// unchanged.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			ProjectInventoryDomainElementFieldDefinition domainInventoryField = null;

			// The generator and the section each get a fixed name key and a localized title looked
			// up under the same key.
			IReportGenerator reportGenerator = new XtraReportGenerator("NetworkInventory", TextManager.Current["NetworkInventory"], 0, elementId);
			IReportSection section = new XtraReportSection("DomainElementInventorySection", TextManager.Current["DomainElementInventorySection"], reportGenerator);



			//Conduits
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit);
			// Field definitions are appended in display order, so the subtype rows added next land
			// directly after the conduit entry rather than at the end of the list.
			section.FieldDefinitions.Add(domainInventoryField);
			AddSubconduitFields(section);

			//Gutters
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Gutter);
			section.FieldDefinitions.Add(domainInventoryField);

			//HGLs
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Rendatia);
			section.FieldDefinitions.Add(domainInventoryField);

			//Inlets
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Inlet);
			section.FieldDefinitions.Add(domainInventoryField);

			//Inlet Links
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.InletLink);
			section.FieldDefinitions.Add(domainInventoryField);
			// Called here so the inlet type and catalog inlet rows follow the inlet link entry; it
			// may add nothing if the inlet type field is not part of the active product.
			AddSubcatchbasinFields(section);

			//Nodes
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Node);
			section.FieldDefinitions.Add(domainInventoryField);

			//Outfall
			domainInventoryField = new ProjectInventoryDomainElementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Outfall);
			section.FieldDefinitions.Add(domainInventoryField);

			// The section is attached only after every definition has been appended.
			reportGenerator.ReportSections.Add(section);

			return reportGenerator;
		}

		/// <summary>
		/// Appends one row per listed conduit shape, each holding the count of conduits with that
		/// shape; shapes missing from this list get no row even if elements use them.
		/// </summary>
		protected void AddSubconduitFields(IReportSection domainInventory)
		{
			ProjectInventorySubelementFieldDefinition subelementFieldDefinition = null;

			IField conduitShapeField = base.DomainDataSet.FieldManager.DomainElementField("ConduitShape", 4, (int)StormSewerDomainElementType.Conduit);
			// The choice list is built once and reused to turn every shape value below into its
			// display text.
			IList fieldChoices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(conduitShapeField as IEnumeratedField, true);

			// Counts conduits whose ConduitShape field equals the circular value; the label gets a
			// two-space dash prefix so it reads as a child of the conduit entry, while the enum
			// name serves as the row key.
			int subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.CircularConduitType); 
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit, 
				ConduitShapeEnum.CircularConduitType.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.CircularConduitType), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.BoxConduitType);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.BoxConduitType.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.BoxConduitType), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.RectangularTopClass1);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.RectangularTopClass1.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.RectangularTopClass1), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.RectangularTopClass2);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.RectangularTopClass2.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.RectangularTopClass2), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.IrregularChannel);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.IrregularChannel.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.IrregularChannel), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.TrapezoidalConduitType);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.TrapezoidalConduitType.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.TrapezoidalConduitType), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.EllipseConduitType);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.EllipseConduitType.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.EllipseConduitType), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.PipeArchConduitType);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.PipeArchConduitType.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.PipeArchConduitType), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.Conduit, "ConduitShape",
				"Physical", (int)ConduitShapeEnum.Rough);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.Conduit,
				ConduitShapeEnum.Rough.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)ConduitShapeEnum.Rough), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

		}

		/// <summary>
		/// Linear search of a choice list for the entry whose Value equals value; returns that
		/// entry's Key as text. For example, if an entry holds Value 2 and Key "Box", passing 2
		/// returns "Box", while a value held by no entry returns an empty string, leaving a row
		/// label of just the prefix.
		/// </summary>
		protected string GetSubelementLabel(IList choices, int value)
		{
			for (int i = 0; i < choices.Count; i++)
			{
				// Each element must be a DictionaryEntryEx whose Value unboxes to int, otherwise
				// the casts throw; on duplicate values the first entry wins.
				DictionaryEntryEx entry = (DictionaryEntryEx)choices[i];

				if((int)entry.Value == value)
				{
					return entry.Key.ToString();
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Counts elements of one domain element type whose named input field equals value,
		/// combined with the active topology filter; alternativeName is passed along to locate the
		/// field.
		/// </summary>
		protected int GetDomainSubcount(int domainElementTypeID, string fieldName, string alternativeName, object value)
		{
			IDomainElementManager domainManager = base.DomainDataSet.DomainElementManager(domainElementTypeID);

			IField valueField = domainManager.DomainElementField(fieldName, alternativeName);
			// Every count is restricted through this flag field, whose filter below requires it to
			// equal true.
			IField isActiveTopologyField = domainManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

			FilterContextCollection filterCollection = new FilterContextCollection();
			filterCollection.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);
			// The value is compared with EqualTo, so callers must pass a boxed value of the type
			// the field holds, such as an int for enumerated fields.
			filterCollection.Add(valueField, ComparisonOperator.EqualTo, value);

			HmIDCollection selectedIDs = (HmIDCollection)domainManager.SelectElementIDs(new SortContextCollection(), filterCollection);
			// The count is read before the ID collection is disposed, because the collection is
			// released straight afterwards.
			int count = selectedIDs.Count;
			DisposeLibrary.SafeDispose(ref selectedIDs);
			return count;
		}

		/// <summary>
		/// Same counting as the overload above, but the compared field is a result field found by
		/// numerical engine and result record type name instead of an input field.
		/// </summary>
		protected int GetDomainSubcount(int domainElementTypeID, string fieldName, string resultRecordTypeName, string numericalEngineTypeName, object value)
		{
			IDomainElementManager domainManager = base.DomainDataSet.DomainElementManager(domainElementTypeID);

			IField valueField = domainManager.ResultField(fieldName, numericalEngineTypeName, resultRecordTypeName);
			IField isActiveTopologyField = domainManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

			FilterContextCollection filterCollection = new FilterContextCollection();
			filterCollection.Add(isActiveTopologyField, ComparisonOperator.EqualTo, true);
			filterCollection.Add(valueField, ComparisonOperator.EqualTo, value);

			HmIDCollection selectedIDs = (HmIDCollection)domainManager.SelectElementIDs(new SortContextCollection(), filterCollection);
			int count = 0;

			// The try/finally disposes the ID collection even if reading Count throws.
			try
			{
				count = selectedIDs.Count;
			}
			finally
			{
				DisposeLibrary.SafeDispose(ref selectedIDs);
			}

			return count;
		}

		/// <summary>
		/// Appends inlet type rows for inlet links, then one row per distinct catalog inlet
		/// referenced by inlet links, each with its link count.
		/// </summary>
		protected void AddSubcatchbasinFields(IReportSection domainInventory)
		{
			ProjectInventorySubelementFieldDefinition subelementFieldDefinition = null;

			IField inletTypeField = base.DomainDataSet.FieldManager.DomainElementField("InletType", 4, (int)StormSewerDomainElementType.InletLink);
			// If the active product does not include the inlet type field, the method returns
			// before adding anything, so neither the type rows nor the catalog inlet rows appear.
			if (!IsFieldSupportedByCurrentProduct(inletTypeField)) { return; }

			IList fieldChoices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(inletTypeField as IEnumeratedField, true);

			int subcount = GetDomainSubcount((int)StormSewerDomainElementType.InletLink, "InletType",
				"Physical", (int)InletType.MaximumCapacity);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.InletLink, 
				InletType.MaximumCapacity.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)InletType.MaximumCapacity), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.InletLink, "InletType",
				"Physical", (int)InletType.PercentCapture);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.InletLink,
				InletType.PercentCapture.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)InletType.PercentCapture), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			subcount = GetDomainSubcount((int)StormSewerDomainElementType.InletLink, "InletType",
				"Physical", (int)InletType.Hec22Inlet);
			subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.InletLink,
				InletType.Hec22Inlet.ToString(), "  -" + GetSubelementLabel(fieldChoices, (int)InletType.Hec22Inlet), subcount);
			domainInventory.FieldDefinitions.Add(subelementFieldDefinition);

			IField inletLinkInletIDField = base.DomainDataSet.FieldManager.DomainElementField("CatalogInletType_InletID", 4, (int)StormSewerDomainElementType.InletLink);
			// Collects the distinct catalog inlet IDs stored on inlet links; the cast requires the
			// field to return an int array.
			int[] inletLinks = (int[])((IDomainField)inletLinkInletIDField).GetUniqueValues();

			IField inletLabelField = base.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, 103);
			IField inletTypeFieldForInlets = base.DomainDataSet.FieldManager.SupportElementField("InletType", 103);
			// Inlet label and inlet type are read from the support element side, with their own
			// choice list for the type names.
			IList fieldInletTypeChoices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList(inletTypeFieldForInlets as IEnumeratedField, true);

			// For each distinct ID, counts the inlet links pointing at it. For example, unique
			// values {0, 17}: ID 0 keeps the not-applicable defaults and no row is added, while ID
			// 17 yields a row labelled "--" plus inlet 17's label plus its type name in brackets.
			for(int i = 0; i < inletLinks.Length; i++)
			{
				subcount = GetDomainSubcount((int)StormSewerDomainElementType.InletLink, "CatalogInletType_InletID",
				"Physical", inletLinks[i]);

				string inletLabel = TextManager.Current["notApplicable"];
				// Only positive IDs are used to read the support element label; any other value
				// keeps the localized not-applicable text.
				if(inletLinks[i] > 0)
				{
					inletLabel = (string)inletLabelField.GetValue(inletLinks[i]);
				}

				int inletTypeValue = -1;
				if (inletLinks[i] > 0)
				{
					inletTypeValue = (int)inletTypeFieldForInlets.GetValue(inletLinks[i]);
				}

				string inletType = TextManager.Current["notApplicable"];

				// A row is added only when a type value of zero or more was read, so IDs of zero
				// or below never produce a row; these rows use the inlet label as their key rather
				// than an enum name.
				if (inletTypeValue > -1)
				{
					inletType = " (" + GetSubelementLabel(fieldInletTypeChoices, inletTypeValue) + ")";
					subelementFieldDefinition = new ProjectInventorySubelementFieldDefinition(base.DomainDataSet, (int)StormSewerDomainElementType.InletLink,
					inletLabel, "--" + inletLabel + inletType, subcount);
					domainInventory.FieldDefinitions.Add(subelementFieldDefinition);
				}
			}
			
		}

		/// <summary>
		/// Decides whether a field belongs to the active product by checking its field type's
		/// product filter list.
		/// </summary>
		private bool IsFieldSupportedByCurrentProduct(IField inletTypeField)
		{
			IList<string> productNames = ((IDomainField)inletTypeField).FieldType.GetFilteringByProduct();
			string activeProductFilter = this.Project.DomainDataSet.DomainDataSetType().ActiveProductFilter;
			// Exact string match against the active product filter of the data set type; an empty
			// list means the field is treated as unsupported.
			return productNames.IndexOf(activeProductFilter) >= 0;
		}
	}
}
