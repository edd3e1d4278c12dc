using System.Collections;

using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Adapting.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.EditorModel;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines
{
	public class ConduitDOTTableEditorModel : StormSewerElementEditorModelBase, ITableEditorModel
	{
		#region Fields (1) 

		HmIDCollection m_adjustedIDs;
		#endregion Fields 

		#region Constructors (1) 

		public ConduitDOTTableEditorModel(IModelingElementManager manager, NumericPresentationManager npm,
			DomainElementEventChannel achannel, UndoManager aundoManager, IDomainProject project, IApplicationModel aapplicationModel, IGraphicalParentFormUIModel parentFormUIModel)
			: base("ConduitDOTTableEditorModel", 3, manager, npm, achannel, aundoManager, project, aapplicationModel, parentFormUIModel, true) { }

		#endregion Constructors 

		#region Methods (19) 

		// Public Methods (6) 

		/// <summary>
		/// Synchronizes AdjustIDs with the new element ids collection
		/// </summary>
		/// <param name="ids"></param>
		public override void UpdateElementIDs(HmIDCollection ids)
		{
			// The adjusted map is rebuilt before the rebind is raised, so that the grid's requests
			// for rows index the new doubled ids.
			InitializeAdjustedElementIDs(ids);
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Returns false for fields that should not be selectable for an element.
		/// Properties here tend to have side effects.
		/// </summary>
		/// <param name="fd"></param>
		/// <returns></returns>
		public override bool IsSelectable(IFieldDefinition fd)
		{
			// The combined upstream/downstream columns are excluded. Each of them draws two
			// different sources onto alternating rows, so they cannot be picked like an ordinary
			// single-valued field.
			switch (fd.Name)
			{
				case "ConduitInvertUpstreamDownstream":
				case "InvertUpstreamDownstream":
				case "BaseOffsetUpstreamDownstream":
				case "LandaVioionUpstreamDownstream":
				case "RENDATIAUpstreamDownstream":
				case "DepthUpstreamDownstream":
				case "GroundElevationUpstreamDownstream":
				case "EGLUpstreamDownstream":
				case "SectionDischargeCapacity":
				case "NodeUpstreamDownstream":
				case "XUpstreamDownstream":
				case "YUpstreamDownstream":
					return false;
			}

			return true;
		}

		#region Flags (3) 

		/// <summary>
		/// Returns false always. This control is intentionally non-editable.
		/// </summary>
		public override bool AllowNew
		{
			get { return false; }
		}

		/// <summary>
		/// Returns false always. This control is intentionally non-editable.
		/// </summary>
		public override bool AllowEdit
		{
			get { return false; }
		}

		/// <summary>
		/// Returns false always.  This control is intentionally non-editable.
		/// </summary>
		public override bool AllowRemove
		{
			get { return false; }
		}
		#endregion Flags 
		/// <summary>
		/// Count is number of rows x 2, two rows per conduit element
		/// </summary>
		public override int Count
		{
			get
			{
				// Every conduit is shown on two rows, for example 4 conduits give 8 rows. Row
				// lookups go through ElementIdAt and the doubled id map, not the base positions.
				return base.Count * 2;
			}
		}

		/// <summary>
		/// The element ids adjusted for the duplicated nodes
		/// </summary>
		public HmIDCollection AdjustedElementIDs
		{
			get
			{
				return m_adjustedIDs;
			}
		}

		/// <summary>
		/// No element results fields are shown
		/// </summary>
		/// <param name="columnWidths"></param>
		/// <returns></returns>
		protected override FieldCollection ElementResultsFields(out int[] columnWidths)
		{
			// This table shows no separate element results columns. Results appear only through
			// the combined and multi-row definitions.
			columnWidths = new int[0];
			return new FieldCollection();
		}

		/// <summary>
		/// addresses possible updates of the element ids collection, which is filtered at the mngr/back.. causes update of the fd.elementids and get value indexing, etc
		/// </summary>
		/// <param name="asender"></param>
		/// <param name="e"></param>
		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			base.HandleElementsChanged(asender, e);
			// A change event without attribute ids cannot be matched against the geometry field,
			// so only the base handling applies.
			if (e.AttributeIds == null)
			{
				return;
			}

			// Only the first changed element is examined to decide whether this is a node change.
			// A batch whose first id is a conduit type skips the geometry check for the whole
			// batch.
			if (e.ElementIds.Count > 0 && e.AttributeIds.Count > 0)
			{
				int id = e.ElementIds[0];
				int topologyType = Manager.DomainDataSet.DomainElementTypeID(id);
				// Element types 3 and 10 are excluded from the geometry check. A rebind is raised
				// only for changes to other element types, which would be nodes whose coordinates
				// feed the X and Y rows.
				var topologyTypes = new HmIDCollection(new[] { 3, 10 });
				if (!topologyTypes.Contains(topologyType))
				{
					//check if the X or Y change, currently there is no way to differentiate so we just have to check if the node moved
					IField attChanged = Manager.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", "BaseNode");
					// The geometry attribute covers both X and Y, so any geometry change on a node
					// forces a full rebind of the coordinate rows.
					if (e.AttributeIds.Contains(attChanged.Id))
					{
						OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
					}
				}
			}
		}
		/// <summary>
		/// Converts the position to an actual element id. -1 is returned if position exceeds element ids count
		/// </summary>
		/// <param name="aposition"></param>
		/// <returns></returns>
		public override int ElementIdAt(int aposition)
		{
			// The map is rebuilt when it is missing or shorter than Count, which is twice the
			// element count. That covers element ids that changed without going through
			// UpdateElementIDs or sort and filter.
			if (m_adjustedIDs == null || m_adjustedIDs.Count < Count)
			{
				InitializeAdjustedElementIDs();
			}

			// A position of -1, or one past the end of the doubled map, has no element and yields
			// -1 rather than an out-of-range index.
			if (aposition != -1 && AdjustedElementIDs != null && aposition < AdjustedElementIDs.Count)
			{
				return AdjustedElementIDs[aposition];
			}

			return -1;
		}

		protected override void InitializeFieldDefinitions()
		{
			IField attribute = null;
			InitializeStandardFieldDefinitions(FieldCollection);

			attribute = ModelingElementField("ElementID");
			FieldDefinitions.Add(new MultiRowDomainFieldDefinition(this, attribute, attribute.Name, 0));

			//label and notes
			attribute = Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new MultiRowDomainFieldDefinition(this, attribute, attribute.Name, (attribute as IEditField).DefaultValue));
			attribute = Manager.ModelingElementField("Notes");
			FieldDefinitions.Add(new MultiRowDomainFieldDefinition(this, attribute, attribute.Name, (attribute as IEditField).DefaultValue));
			IFieldDefinition notesFd = FieldDefinitionNamed("Notes");
			if (notesFd != null)
			{
				notesFd.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditNotes"], new SimpleCommand(EditNotes)));
			}
			IntializeSupportedResultFieldDefinitions(((IDomainElementManager)Manager).SupportedResultFields());

			InitializeUserDataExtensionFieldDefinitions();

			//set the graphical active fd prior to the others
			FieldDefinitions.Add(NewFieldDefinition(EditableDomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")));


			//these 2 are used multiple times
			IField top1 = DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			IField top2 = DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");


			//upstream downstream node labels
			attribute = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
			FieldDefinitions.Add(new ComboNodeLabelDomainFieldDefinition(this, attribute,
				"NodeUpstreamDownstream",
				TextManager.Current["NodeUpstreamDownstream"],
				string.Empty,
				top1,
				top2));

			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(HandleNodeUpstreamDownstream);
			//upstream downstream
			//these are caches, the second one being the least disruptive
			IResultTimeVariantField RENDATIAIn = Manager.DomainDataSet.FieldManager.ResultField("BoundingDepthResults_DepthIn", "IxsalioProductEngine", "BoundingDepthResults") as IResultTimeVariantField;
			IResultTimeVariantField RENDATIAOut = Manager.DomainDataSet.FieldManager.ResultField("BoundingDepthResults_DepthOut", "IxsalioProductEngine", "BoundingDepthResults") as IResultTimeVariantField;

			// Depth in is shown on the upstream row and depth out on the downstream row, each
			// resolved through the start or stop node.
			FieldDefinitions.Add(new ComboUnitizedResultTimeVariantFieldDefinition(this, RENDATIAIn, RENDATIAOut, "DepthUpstreamDownstream",
				TextManager.Current["DepthUpstreamDownstream"],
				Manager.DomainDataSet.ScenarioManager,
				NumericPresentationManager[((IDomainField)RENDATIAIn).FieldType.NumericFormatterName], top1, top2));




			//these are fields retrieved from the node class
			IField invB = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "GravityNode");
			//to avoid calculating the upstram and downstream for all nodes
			FieldDefinitions.Add(new ComboUnitizedDomainFieldDefinition(this, invB, invB, "InvertUpstreamDownstream",
				TextManager.Current["InvertUpstreamDownstream"],
				0.00,
				NumericPresentationManager[((IDomainField)invB).FieldType.NumericFormatterName], top1, top2));

			// The ground elevation column uses the invert field's numeric formatter, so both
			// elevation columns display with the same format.
			IField gndB = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "BaseNode");
			//to avoid calculating the upstram and downstream for all nodes
			FieldDefinitions.Add(new ComboUnitizedDomainFieldDefinition(this, gndB, gndB, "GroundElevationUpstreamDownstream",
				TextManager.Current["GroundElevationUpstreamDownstream"],
				0.00,
				NumericPresentationManager[((IDomainField)invB).FieldType.NumericFormatterName], top1, top2));


			//these are fields retrieved from the node class
			IResultTimeVariantField EGLOut = Manager.DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "IxsalioProductEngine", "BoundingEnergyGradeLineResults") as IResultTimeVariantField;
			IResultTimeVariantField EGLIn = Manager.DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "IxsalioProductEngine", "BoundingEnergyGradeLineResults") as IResultTimeVariantField;

			// The energy grade out field is passed first, so it fills the upstream row and the in
			// field fills the downstream row. This order is the reverse of the depth column.
			FieldDefinitions.Add(new ComboUnitizedResultTimeVariantFieldDefinition(this, EGLOut, EGLIn, "EGLUpstreamDownstream",
				TextManager.Current["EGLUpstreamDownstream"],
				Manager.DomainDataSet.ScenarioManager,
				NumericPresentationManager[((IDomainField)EGLOut).FieldType.NumericFormatterName], top1, top2));


			//these do not cause a need for updating the combo boxes, and they are cached
			IResultTimeVariantField HGLB = Manager.DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults") as IResultTimeVariantField;
			IResultTimeVariantField HGLA = Manager.DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults") as IResultTimeVariantField;

			// No node fields are passed here, so the hydraulic grade in and out values are taken
			// from the conduit's own results rather than through its end nodes.
			FieldDefinitions.Add(new ComboUnitizedResultTimeVariantFieldDefinition(this, HGLB, HGLA, "RENDATIAUpstreamDownstream",
				TextManager.Current["RENDATIAUpstreamDownstream"],
				Manager.DomainDataSet.ScenarioManager,
				NumericPresentationManager[((IDomainField)EGLOut).FieldType.NumericFormatterName], null, null));

			IField XField = Manager.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", "BaseNode");
			FieldDefinitions.Add(new ComboUnitizedXGeometryFieldDefinition(this, XField, "XUpstreamDownstream",
				TextManager.Current["XUpstreamDownstream"],
				0.00,
				NumericPresentationManager["coordinate"], top1, top2));

			// Both coordinate columns read the same node geometry field. The X and Y definition
			// types pick the component.
			FieldDefinitions.Add(new ComboUnitizedYGeometryFieldDefinition(this, XField, "YUpstreamDownstream",
				TextManager.Current["YUpstreamDownstream"],
				0.00,
				NumericPresentationManager["coordinate"], top1, top2));

			IResultTimeVariantField qBasic = Manager.DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults") as IResultTimeVariantField;
			//capacity
			IResultNonTimeVariantField qFull = Manager.DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedEngine", "GravityDerivedCapacityResults") as IResultNonTimeVariantField;

			// Flow is shown on the first row of each pair and full-flow capacity on the second,
			// both with the flow formatter. Capacity is a non-time-variant result.
			FieldDefinitions.Add(new ComboUnitizedResultTimeVariantFieldDefinition(this, qBasic, qFull, "SectionDischargeCapacity",
				TextManager.Current["SectionDischargeCapacity"],
				 Manager.DomainDataSet.ScenarioManager,
						NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], null, null));


			//section size

			IField shapeFd = Manager.ModelingElementField("ElementID");
			IField invUp = DomainElementField("Physical_UpstreamInvert", "Physical");
			IField invDown = DomainElementField("Physical_DownstreamInvert", "Physical");
			// The conduit's own upstream and downstream inverts are used here, with the element id
			// field standing in for the node fields so the values come from the conduit itself.
			FieldDefinitions.Add(new ComboUnitizedDomainFieldDefinition(this, invUp, invDown, "ConduitInvertUpstreamDownstream",
				TextManager.Current["ConduitInvertUpstreamDownstream"],
				0.00,
				NumericPresentationManager[(invUp as IDomainField).FieldType.NumericFormatterName], shapeFd, shapeFd));

			//done so the scenario manager is updated.
			attribute = EditableDomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(attribute.Name, this, attribute,
								Project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager),
				Project.Options.ElementIdentifierFormat));
			(FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(HandleSectionSizes);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;  //requested by users for this control to be readonly
			// Setting values is switched off on every domain field definition, which keeps it
			// consistent with the AllowNew, AllowEdit and AllowRemove flags that are always false.
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				if (FieldDefinitions[i] is DomainFieldDefinition)
				{
					((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
				}
			}
		}
		/// <summary>
		/// Adds the multi-row field definitions for the supported result fields
		/// </summary>
		/// <param name="aresultFieldCollection"></param>
		protected override void IntializeSupportedResultFieldDefinitions(FieldCollection aresultFieldCollection)
		{
			foreach (IResultField resultField in aresultFieldCollection)
			{
				IFieldDefinition newFieldDefinition = null;
				// Result types that are not listed, such as DateTime, produce no column and are
				// skipped silently.
				switch (resultField.FieldDataType)
				{
					case FieldDataType.Integer:
					case FieldDataType.Real:
					case FieldDataType.Boolean:
						newFieldDefinition = new MultiRowResultNonTimeVariantFieldDefinition(this, resultField, Manager.DomainDataSet.ScenarioManager);
						break;

					case FieldDataType.UnitizedDouble:
						// Single-precision results are split by whether they vary over time. Only
						// the time-variant ones use the time-variant definition.
						if (resultField is IResultTimeVariantField)
						{
							newFieldDefinition = new MultiRowUnitizedResultTimeVariantFieldDefinition(this,
								resultField as IResultTimeVariantField,
								Manager.DomainDataSet.ScenarioManager,
								NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]);
						}
						else
						{
							newFieldDefinition = new MultiRowUnitizedResultNonTimeVariantFieldDefinition(this, resultField as IResultNonTimeVariantField, Manager.DomainDataSet.ScenarioManager,
								NumericPresentationManager[resultField.ResultRecordType.FieldType(resultField.Name).NumericFormatterName]);
						}

						break;

					case FieldDataType.Enumerated:
						newFieldDefinition = FieldDefinitionFactory.NewResultsFieldDefinition(resultField, this, DomainElementManager);
						break;
				}

				if (newFieldDefinition != null)
				{
					FieldDefinitions.Add(newFieldDefinition);
					ResultFieldDefinitions.Add(newFieldDefinition);
				}
			}
		}
		/// <summary>
		/// Creates the multi-row field definition matching the data type of the attribute.
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns></returns>
		protected override IFieldDefinition NewFieldDefinition(IEditField attribute, params object[] aobjectParams)
		{
			if (attribute == null)
			{
				return null;
			}

			IFieldDefinition newFieldDefinition = null;
			switch (attribute.FieldDataType)
			{
				case FieldDataType.Integer:
				case FieldDataType.Real:
				case FieldDataType.Boolean:
					newFieldDefinition = new MultiRowDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue);
					break;
				case FieldDataType.UnitizedDouble:
					IFieldType fieldType = (attribute as IDomainField).FieldType;
					newFieldDefinition = new MultiRowUnitizedDomainFieldDefinition(this, 
                                                                                                   attribute, 
                                                                                                   attribute.Name, 
                                                                                                   attribute.DefaultValue,
																		NumericPresentationManager[fieldType.NumericFormatterName]);
					break;
				case FieldDataType.Referenced:
					//we pass the typeFd for caching purposes and to avoid multiple recalcs
					if (attribute.Name == "HMITopologyStartNodeID" || attribute.Name == "HMITopologyStopNodeID")
					{
						if (attribute.Name == "HMITopologyStartNodeID")
						{
							this.FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, Manager, true, Project));
						}
						if (attribute.Name == "HMITopologyStopNodeID")
						{
							this.FieldDefinitions.Add(new StartStopNodeLabelFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue, Manager, false, Project));
						}
					}
					
					break;
				case FieldDataType.Enumerated://enumerated
					newFieldDefinition = new MultiRowChoiceDomainFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue);
					(newFieldDefinition as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
					(newFieldDefinition as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
					(newFieldDefinition as ChoiceDomainFieldDefinition).Choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)attribute, true);
					break;
				case FieldDataType.DateTime:
					newFieldDefinition = new MultiRowDomainDateTimeFieldDefinition(this, attribute, attribute.Name, attribute.DefaultValue);
					break;
				// An unsupported data type returns null, and no column is created for that
				// attribute.
				default:
					return null;
			}
			return newFieldDefinition;
		}

		/// <summary>
		/// Identical to HMIManager version except the adjusted element ids are initialized as well
		/// </summary>
		/// <param name="sortContexts"></param>
		/// <param name="filterContexts"></param>
		/// <returns></returns>
		protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			IHmIDDelayedCollection newElementIds = base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
			// The adjusted map must be rebuilt from the newly sorted and filtered ids. Otherwise
			// positions would still point at elements in the old order.
			InitializeAdjustedElementIDs((HmIDCollection)newElementIds);
			return newElementIds;
		}

		#endregion Methods 
		#region Properties (1) 

		/// <summary>
		/// This control does not track Has Calculations Messages so it
		/// returns an empty field name
		/// </summary>
		protected override string HasCalculationMessagesNowFieldName
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion Properties 
		#region Methods (9) 

		// Private Methods (9) 

		private void EditNotes()
		{
			Syrofen.Framework.Dialogs.NotesFieldEditorFormModel notesFieldEditorFormModel = new Syrofen.Framework.Dialogs.NotesFieldEditorFormModel(ApplicationModel, this);
			NotesFieldEditorForm notesFieldEditorForm = new NotesFieldEditorForm(notesFieldEditorFormModel);
			FormLibrary.ShowDialog(notesFieldEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Function for initializing the position to element ids map
		/// </summary>
		void InitializeAdjustedElementIDs()
		{
			InitializeAdjustedElementIDs(this.ElementIds);
		}

		/// <summary>
		/// Clears and sets the postion to element ids array to the contents of the specified ids
		/// It makes a copy rather depending on the passed collection to remain in scope.
		/// </summary>
		/// <param name="ids"></param>
		void InitializeAdjustedElementIDs(HmIDCollection ids)
		{
			// Each conduit takes two consecutive positions, upstream then downstream, so the ids
			// are stored twice in a row. For ids {5, 9} the map is {5, 5, 9, 9}, and position 3
			// resolves to element 9. Count is already base count × 2, which sizes the capacity.
			m_adjustedIDs = new HmIDCollection(Count);
			for (int i = 0; i < ids.Count; i++)
			{
				AdjustedElementIDs.Add(ids[i]);

				AdjustedElementIDs.Add(ids[i]);
			}
		}

		IList HandleNodeUpstreamDownstream(IFieldDefinition fd, int id)
		{
			
			ComboNodeLabelDomainFieldDefinition myFd = (ComboNodeLabelDomainFieldDefinition)fd;
			// Even positions are the upstream row and odd positions the downstream row. This
			// matches the doubled id map, so the start node is read for row 0 of each pair and the
			// stop node for row 1.
			bool up = (myFd.Position % 2 == 0);
			IField fieldForNodeType = null;
			if (up)
			{
				fieldForNodeType = DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			}
			else
			{
				fieldForNodeType = DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			}

			// The row's node is looked up by its id, so the label choice list contains exactly one
			// node, drawn from whichever manager owns that node's type.
			int nodeId = (int)fieldForNodeType.GetValue(id);
			int nodeType = Manager.DomainDataSet.DomainElementTypeID(nodeId);
			IModelingElementManager nmngr = Manager.DomainDataSet.DomainElementManager(nodeType);
			IField nLabel = nmngr.ModelingElementField("Label");
			ModelingElementManagerWrapper wrap = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { nodeId }), nmngr, true, null, Project.Options.ElementIdentifierFormat);
			wrap.LabelField = nLabel;
			return wrap.AvailableChoices(fd, id);
		}

		protected IList HandleSectionSizes(IFieldDefinition fd, int id)
		{
			ISupportElementManager mngr = Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
			IField catalogConduitShape = mngr.SupportElementField("CatalogConduitShape");
			IField catalogConduitMaterial = mngr.SupportElementField("CatalogConduit_Material");



			IDomainFieldDefinition conduitShapeFd = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
			int conduitShapeValue = (int)conduitShapeFd.GetValue(id);
			int selectedShape;
			IField sortField = null;
			// The conduit shape (ConduitShapeEnum) is mapped to the numeric shape code the catalog uses; note that code
			// 5 is not used. Circular sections are sorted by diameter and every other listed shape
			// by rise. An unlisted shape gives -1, with no shape filter and no sort.
			switch ((ConduitShapeEnum)conduitShapeValue)
			{
				case ConduitShapeEnum.CircularConduitType:
					selectedShape = 0;
					sortField = mngr.SupportElementField("CatalogConduitDiameter");
					break;
				case ConduitShapeEnum.Arch:
					selectedShape = 1;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				case ConduitShapeEnum.EllipseConduitType:
					selectedShape = 2;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				case ConduitShapeEnum.BoxConduitType:
					selectedShape = 3;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				case ConduitShapeEnum.RectangularChannelType:
					selectedShape = 4;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				case ConduitShapeEnum.SemiCircularConduitType:
					selectedShape = 6;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				case ConduitShapeEnum.HorseshoeConduitType:
					selectedShape = 7;
					sortField = mngr.SupportElementField("CatalogConduitRise");
					break;
				default:
					selectedShape = -1;
					sortField = null;
					break;
			}

			//check the material
			IDomainFieldDefinition materialFd = (IDomainFieldDefinition)FieldDefinitionNamed("Physical_Material");
			string selectedMaterial = (string)materialFd.GetValue(id);

			var filterContexts = new FilterContextCollection();

			if (selectedShape != -1)
			{
				filterContexts.Add(catalogConduitShape, ComparisonOperator.EqualTo, selectedShape);
			}

			// A material of "None" or an empty string adds no material filter, so every material
			// of the shape is listed.
			if (selectedMaterial != TextManager.Current["hfm.None"] && selectedMaterial != "")
			{
				filterContexts.Add(catalogConduitMaterial, ComparisonOperator.EqualTo, selectedMaterial);
			}

			var sortContexts = new SortContextCollection();

			if (sortField != null)
			{
				sortContexts.Add(sortField, SortOrder.Ascending);
			}

			HmIDCollection sortedIds = (HmIDCollection)mngr.SelectElementIDs(sortContexts, filterContexts);
			// When a sort field exists, the catalog's ascending order is kept as it is. Without
			// one, the wrapper is given true as its third argument and PreserveOrder is left
			// false.
			var wrap = new ModelingElementManagerWrapper(sortedIds, mngr, (sortField == null), null, Project.Options.ElementIdentifierFormat);
			wrap.PreserveOrder = sortField != null;
			return wrap.AvailableChoices(fd, id);
		}



		#endregion Methods 
	}
}
