/*
 * Builds a form editor model around one options element, read through MeshGenOptions as
 * MeshGenerationOptions, that exposes upstream and downstream node pickers, link spacing, two enum
 * drop-downs, a checkbox and several hydraulic sizes and coefficients as fields bound by property
 * name. InitializeFieldDefinitions creates every field, and each one's ValueSet is routed to one
 * handler that raises an items-modified notification, so listeners refresh after any edit. The
 * node pickers ask GetNodes for their choices. GetNodes reads the current project through the
 * application model and may reset and commit a selection that is no longer active.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.Support.Network;

namespace Syrofen.StormSewerProduct.EditorModel.Components
{
	/// <summary>
	/// Single-element editor whose base receives the model name, the numeric presentation manager
	/// and the edited element; fields are added later in InitializeFieldDefinitions.
	/// </summary>
	public class Create1D2DLinksEditorModel : SingleElementEditorModelBase
	{
		private IDictionary m_ownerTypeIdToOwnerTypeLabelMap;
		/// <summary>
		/// Application model from which CurrentProject is resolved on every access, so GetNodes
		/// always sees the project that is current at that moment.
		/// </summary>
		IDomainApplicationModel m_AppModel;
		/// <summary>
		/// Parent form model handed in by the creator and only returned through ParentFormUIModel.
		/// </summary>
		StormSewerParentFormUIModelBase m_parentFormUIModel;

		public Create1D2DLinksEditorModel(IDomainApplicationModel appModel, NumericPresentationManager npm, object element, StormSewerParentFormUIModelBase parentFormUIModel)
			: base("Create1D2DLinksEditorModel", npm, element)
		{
			m_AppModel = appModel;
			m_parentFormUIModel = parentFormUIModel;
		}

		/// <summary>
		/// Direct cast of Element, so it throws InvalidCastException if the element is not
		/// MeshGenerationOptions; the shapefile browse handler writes chosen paths through it.
		/// </summary>
		public MeshGenerationOptions MeshGenOptions
		{
			get
			{
				return (MeshGenerationOptions)Element;
			}
		}

		/// <summary>
		/// Every block adds a definition and then configures it through FieldDefinitions[Count -
		/// 1], so each configuration line must directly follow its Add; putting another Add in
		/// between would configure the wrong definition.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField localField = null;

			// Node pickers are int-typed with default 0; PickOnly limits input to the list, which
			// shows each entry's Key as its label and stores its Value as the node id.
			localField = new ObjectAttributeModel(New1DNodeSelectDefinition("UpstreamNodeID"), Element, "UpstreamNodeID");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, localField, localField.Name));

			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);
		
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetNodes);

			localField = new ObjectAttributeModel(New1DNodeSelectDefinition("DownstreamNodeID"), Element, "DownstreamNodeID");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, localField, localField.Name));

			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);
			
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetNodes);

			// Whole-number formatter is fetched once from the presentation manager and reused
			// below for every other whole-number distance field; the default spacing here is 100
			// feet.
			localField = new ObjectAttributeModel(NewUnitizedDefinition("DistBetweenLinks", StandardNumericFormatters.WholeNumber, Unit.Feet, 100.0), Element, "DistBetweenLinks");
			NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WholeNumber)];
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			// Choices come from GetLinkElevationTypes, which builds the list from the enum type,
			// so the stored int is an enum value.
			localField = new ObjectAttributeModel(NewDropDownDefinition("LinkElevationType"), Element, "LinkElevationType");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, localField, localField.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetLinkElevationTypes);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewDropDownDefinition("LinkConnectionType"), Element, "LinkConnectionType");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, localField, localField.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetLinkConnectionTypes);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			// Checkbox is built through the generic FieldDefinition factory instead of a choice or
			// unitized definition, starting from the false default of NewCheckboxDefinition.
			localField = new ObjectAttributeModel(NewCheckboxDefinition("IsUsingMeshDeltaX"), Element, "IsUsingMeshDeltaX");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, localField, localField.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewUnitizedDefinition("DistBetweenMeshLinks", StandardNumericFormatters.WholeNumber, Unit.Feet, 300.0), Element, "DistBetweenMeshLinks");
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			// Unitless roughness shown with four decimals and a default of 0.03, so it needs its
			// own formatter rather than the whole-number one.
			localField = new ObjectAttributeModel(NewUnitizedDefinition("ManningsN", StandardNumericFormatters.FourDecimalPlaces, Unit.UnitlessUnit, 0.03), Element, "ManningsN");
			NumericFormatter manningsN_formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FourDecimalPlaces)];
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, manningsN_formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewUnitizedDefinition("RectWidth", StandardNumericFormatters.WholeNumber, Unit.Feet, 10.0), Element, "RectWidth");
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewUnitizedDefinition("RectLength", StandardNumericFormatters.WholeNumber, Unit.Feet, 5.0), Element, "RectLength");
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			// Weir coefficient uses the WeirCoefficientUs unit, two decimals and a default of 3.0.
			localField = new ObjectAttributeModel(NewUnitizedDefinition("WeirCoeff", StandardNumericFormatters.TwoDecimalPlaces, Unit.WeirCoefficientUs, 3.0), Element, "WeirCoeff");
			NumericFormatter weirCoeffFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaces)];
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, weirCoeffFormatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewUnitizedDefinition("WeirWidth", StandardNumericFormatters.WholeNumber, Unit.Feet, 10.0), Element, "WeirWidth");
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			// Orifice coefficient reuses the weir coefficient unit and the same two-decimal
			// formatter lookup, again with a default of 3.0.
			localField = new ObjectAttributeModel(NewUnitizedDefinition("OrificeCoeff", StandardNumericFormatters.TwoDecimalPlaces, Unit.WeirCoefficientUs, 3.0), Element, "OrificeCoeff");
			NumericFormatter orificeCoeffFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TwoDecimalPlaces)];
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, orificeCoeffFormatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

			localField = new ObjectAttributeModel(NewUnitizedDefinition("OrificeWidth", StandardNumericFormatters.WholeNumber, Unit.Feet, 10.0), Element, "OrificeWidth");
			FieldDefinitions.Add(new UnitizedFieldDefinition(this, localField, localField.Name, formatter)); 
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(CreateLinksEditorModel_ValueSet);

		}

		/// <summary>
		/// Returns a new array of the bound property names on each access.
		/// </summary>
		override protected string[] ElementProperties
		{
			get
			{
				return new string[]
				       {
				       		"UpstreamNodeID",
				       	    "DownstreamNodeID",
							"DistBetweenLinks",
							"LinkElevationType",
							"LinkConnectionType",
							"RectWidth",
							"RectLength",
							"WeirCoeff",
							"WeirWidth",
							"OrificeCoeff",
							"OrificeWidth"							
				       };
			}
		}
		public StormSewerParentFormUIModelBase ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel;
			}
		}

		private IDictionary OwnerTypeIdToOwnerTypeLabelMap
		{
			get
			{
				return m_ownerTypeIdToOwnerTypeLabelMap;
			}
			set
			{
				m_ownerTypeIdToOwnerTypeLabelMap = value;
			}
		}

		/// <summary>
		/// Both list builders ignore fd and id and return the factory's choice list for their enum
		/// type.
		/// </summary>
		private IList GetLinkElevationTypes(IFieldDefinition fd, int id)
		{
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(MeshTo1DLinkElevationTypeEnum));
		}

		private IList GetLinkConnectionTypes(IFieldDefinition fd, int id)
		{
			return ChoiceFieldDefinitionFactory.NewFactoryChoiceList(typeof(MeshTo1DLinkTypeEnum));
		}

		/// <summary>
		/// The stored value is treated as a node id. If it is positive and exists and the node is
		/// active in the active-topology alternative, choices come from a wrapper over that node's
		/// element manager. An inactive node is cleared to 0 and committed. A zero, negative or
		/// unknown id, or a cleared one, gets a single "none" entry. Example: value 57 on an
		/// inactive node sets the field to 0, commits, and returns [none → 0].
		/// </summary>
		private IList GetNodes(IFieldDefinition fd, int id)
		{
			// Convert.ToInt32 turns a null value into 0, so an unset field takes the "none"
			// branch.
			int selectedNodeIndex = Convert.ToInt32(((IBindingFieldDefinition)fd).Value);

			if( selectedNodeIndex > 0 && CurrentProject.DomainDataSet.Exists(selectedNodeIndex))
			{
				// Reads the active-topology flag field for alternative id 1; its value is then
				// read for the selected node.
				IField activeChoiceField = CurrentProject.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, 1);
				if(Convert.ToBoolean(activeChoiceField.GetValue(selectedNodeIndex)))
				{
					IDomainElementManager dem = CurrentProject.DomainDataSet.DomainElementManager(CurrentProject.DomainDataSet.DomainElementTypeID(selectedNodeIndex));
					// Wrapper is built over a one-id collection with the project's element
					// identifier format, and the choice list is delegated to it.
					ModelingElementManagerWrapper mews = new ModelingElementManagerWrapper(new HmIDCollection(new int[] { selectedNodeIndex }), dem, true, null, CurrentProject.Options.ElementIdentifierFormat);
					return mews.AvailableChoices(fd, id);
				}
				else {
					((IBindingFieldDefinition)fd).Value = 0;
					Commit();
				}
			}

			// Value 0 in this entry matches the node definitions' default of 0, so an unset or
			// cleared field selects "none".
			IList choice = new ArrayList(1);
			choice.Add(new DictionaryEntryEx(TextManager.Current["none"],0));
			
			return choice;
		}

		/// <summary>
		/// Opens a .shp file dialog. On OK it stores the chosen path in the option property named
		/// by attributeName, and only the two listed names are handled, so any other name is
		/// ignored. The dialog is disposed after either result.
		/// </summary>
		private void BrowseSHPFileButtonOnClick(string attributeName)
		{
			OpenFileWrapper shpFileDlg = new OpenFileWrapper();
			shpFileDlg.AddExtension = true;
			shpFileDlg.CheckFileExists = true;
			shpFileDlg.CheckPathExists = true;
			shpFileDlg.Filter = TextManager.Current["shpFiles"] + " (*.shp)|*.shp";
			shpFileDlg.RestoreDirectory = true;
			shpFileDlg.Title = TextManager.Current["meshBoundsPolygonBrowseDialogTitle"];

			if (shpFileDlg.ShowPrompt(null, false) == DialogResult.OK)
			{
				if (attributeName == "InactiveArea_PolygonShpFile")
				{
					MeshGenOptions.InactiveArea_PolygonShpFile = shpFileDlg.FileProxy.ToString();
				}
				else if (attributeName == "MeshBoundsArea_PolygonShpFile")
				{
					MeshGenOptions.MeshBoundsArea_PolygonShpFile = shpFileDlg.FileProxy.ToString();
				}
			}

			shpFileDlg.Dispose();
			shpFileDlg = null;
		}

		/// <summary>
		/// Every field's ValueSet ends here and raises ItemsModified with an empty list, so
		/// listeners are notified without being told which item changed.
		/// </summary>
		private void CreateLinksEditorModel_ValueSet(object sender, EventArgs e)
		{
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayListEx()));
		}

		#region Attribute Definitions
		/// <summary>
		/// Disconnected definitions describe fields that are not tied to a domain data set column;
		/// checkboxes are bool with default false.
		/// </summary>
		private IAttributeDefinition NewCheckboxDefinition(string booleanFieldName)
		{
			return new DisconnectedAttributeDefinition(booleanFieldName, typeof(bool), null, Unit.None, null, booleanFieldName, null, null, false);
		}

		private IAttributeDefinition NewDropDownDefinition(string enumTypeFieldName)
		{
			// Enum drop-downs store an int, default 0, with no unit and a validator from
			// ChoiceValidaterFactory.Current.None().
			return new DisconnectedAttributeDefinition(enumTypeFieldName, typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), enumTypeFieldName, string.Empty, string.Empty, 0);
		}
		
		/// <summary>
		/// Unitized fields are doubles that carry the formatter's name, the given unit and the
		/// caller's default, such as 300 feet for mesh link spacing.
		/// </summary>
		private IAttributeDefinition NewUnitizedDefinition(string unitizedFieldName, StandardNumericFormatters numericFormatter, Unit fieldUnit, double defaultValue)
		{
			return new DisconnectedAttributeDefinition(unitizedFieldName, typeof(double), NumericFormatterLibrary.GetNumericFormatterName(numericFormatter), fieldUnit, ChoiceValidaterFactory.Current.None(), unitizedFieldName, string.Empty, null, defaultValue);
		}

		private IAttributeDefinition New1DNodeSelectDefinition(string fieldName)
		{
			return new DisconnectedAttributeDefinition(fieldName, typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), fieldName, string.Empty, string.Empty, 0);
		}
		#endregion

		/// <summary>
		/// The `as` cast yields null when the current project is not an IDomainProject.
		/// </summary>
		private Syrofen.Framework.Application.IDomainProject CurrentProject
		{
			get
			{
				return m_AppModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject;
			}
		}
	}

}
