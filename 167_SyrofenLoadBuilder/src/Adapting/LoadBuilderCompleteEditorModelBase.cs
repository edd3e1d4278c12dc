/*
 * Holds the editor state for where a load build writes its results, and builds the fields that
 * edit that state. The constructor copies the label and the target alternative settings from the
 * load-build method. It then builds the field definitions at once. Three of the fields offer
 * alternatives from the manager chosen by the subclass's GetAlternativeTypeID as choice lists,
 * with a "None" entry of value 0. The subclass must also implement Export and set the status
 * manager exposed here.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.LoadBuilder.Adapting
{
	public abstract class LoadBuilderCompleteEditorModelBase : LoadBuildMethodModelBase
	{
		int m_intOverrideExistingAlternativeId;
		int m_intAppendExistingAlternativeId;
		string m_stringNewAlternativeLabel = String.Empty;
		int m_intNewAlternativeId;
		ExportType m_typeExport;
		/// <summary>
		/// Stays null until a subclass sets it, so StatusManager returns null before an export.
		/// </summary>
		protected StatusManager m_managerStatus;

		public LoadBuilderCompleteEditorModelBase(string astringName, IDisconnectedElementManager amanager, LoadBuildMethodBase loadBuild, InputDataContext acontext, NumericPresentationManager anpm)
			: base(loadBuild, astringName, amanager, anpm, acontext)
		{
			LoadBuilderMethodLabel = loadBuild.Label;
			ExportType = loadBuild.TargetAlternativeType;
			NewAlternativeLabel = loadBuild.TargetAlternativeLabel;
			NewAlternativeId = loadBuild.TargetAlternativeParentID;
			// The override and append targets both start at the method's target alternative id.
			OverrideExistingAlternativeId = AppendExistingAlternativeId = loadBuild.TargetAlternativeID;
			// GetAlternativeTypeID is called here from within the base constructor, before any
			// derived constructor body runs, so overrides must not rely on state set there.
			InitializeFieldDefinitionsImpl();
		}	

		#region ILoadBuilderMethodModel Members

		public override LoadBuilderMethods LoadBuilderMethodType
		{
			get { return LoadBuilderMethod.LoadBuilderMethod; }
		}

		#endregion

		#region IModelingElementModel Members

		public override int ElementTypeID
		{
			get { return 0; }
		}

		#endregion

		#region ILabeled Members

		public string LoadBuilderMethodLabel
		{
			get
			{
				// The method label is stored as the base model's own label, so both read and write
				// go through the base class.
				return base.Label;

			}
			set
			{
				SetLabel(value);
			}
		}		

		#endregion

		#region ILoadBuildMethodModel Members

		public ExportType ExportType
		{
			get
			{
				return m_typeExport;
			}
			set
			{
				m_typeExport = value;
			}
		}

		public int OverrideExistingAlternativeId
		{
			get
			{
				return m_intOverrideExistingAlternativeId;
			}
			set
			{
				m_intOverrideExistingAlternativeId = value;
			}
		}

		public int AppendExistingAlternativeId
		{
			get
			{
				return m_intAppendExistingAlternativeId;
			}
			set
			{
				m_intAppendExistingAlternativeId = value;
			}
		}

		public string NewAlternativeLabel
		{
			get
			{
				return m_stringNewAlternativeLabel;
			}
			set
			{
				m_stringNewAlternativeLabel = value;
			}
		}

		public int NewAlternativeId
		{
			get
			{
				return m_intNewAlternativeId;
			}
			set
			{
				m_intNewAlternativeId = value;
			}
		}

		#endregion

		#region ILoadBuildResultsModel Members

		public StatusManager StatusManager
		{
			get
			{
				// Null until a subclass assigns m_managerStatus.
				return m_managerStatus;
			}
		}

		public abstract bool Export(LoadBuildResult aresults, IProgressIndicator aindicator, string productLabel);

		protected abstract int GetAlternativeTypeID();
		#endregion

		#region InitalizeFieldDefinitions
		/// <summary>
		/// Initializes the default values.
		/// </summary>
		protected override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Initializes the field defintions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
		}

		/// <summary>
		/// Initializes the field defintions.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl()
		{
			// While the base reports that it is initializing, the definitions are left as they
			// are.
			if (Initializing)
				return;

			// Clearing first keeps a rebuild from adding every field twice.
			FieldDefinitions.Clear();

			int intTypeID = GetAlternativeTypeID();

			IAlternativeManager alternativemanager = Context.ActiveDomainDataSet.AlternativeManager(intTypeID);
			IModelingElementManager elementManager = alternativemanager;
			
			IField labelfield = elementManager.ModelingElementField("Label");
			string stringTitle = String.Empty;
			// The unassigned entry shows the localized "None" text and stores 0 as its value.
			DictionaryEntryEx entryUnassigned = new DictionaryEntryEx(TextManager.Current["None"], 0, DictionaryEntryExStringType.Key);
			// Each of the three choice fields gets its own wrapper over the same alternative
			// manager, with list caching turned off.
			ModelingElementManagerWrapper wrapperOverride = new ModelingElementManagerWrapper(elementManager, true, entryUnassigned, ElementIdentifierFormat.LabelOnly);
			wrapperOverride.CacheList = false;
			ModelingElementManagerWrapper wrapperAppend = new ModelingElementManagerWrapper(elementManager, true, entryUnassigned, ElementIdentifierFormat.LabelOnly);
			wrapperAppend.CacheList = false;
			ModelingElementManagerWrapper wrapperNew = new ModelingElementManagerWrapper(elementManager, true, entryUnassigned, ElementIdentifierFormat.LabelOnly);
			wrapperNew.CacheList = false;

			// Plain string field that edits the method label.
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.LoadBuilderMethodLabel, typeof(string), "label"),
				this,  
				LoadBuilderFieldNames.LoadBuilderMethodLabel)));

			IField fieldoverride = new ObjectAttributeModel(new DisconnectedAttributeDefinition(
				LoadBuilderFieldNames.OverrideExistingAlternativeId, typeof(int),
				"alternative", Unit.None,
				null, LoadBuilderFieldNames.OverrideExistingAlternativeId,
				string.Empty, string.Empty, string.Empty),
				this,
				LoadBuilderFieldNames.OverrideExistingAlternativeId);
			// The choice definition is the last one added, so index Count - 1 reaches it to set
			// its members. Key shows the entry text and Value stores the alternative id, as with
			// the "None" entry.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldoverride.Name, this, fieldoverride, wrapperOverride.NewChoicesDelegate(), true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			IField fieldappend = new ObjectAttributeModel(new DisconnectedAttributeDefinition(
				LoadBuilderFieldNames.AppendExistingAlternativeId, typeof(int),
                "alternative", Unit.None,
				null, LoadBuilderFieldNames.AppendExistingAlternativeId,
				string.Empty, string.Empty, string.Empty),
				this,
				LoadBuilderFieldNames.AppendExistingAlternativeId);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldappend.Name, this, fieldappend, wrapperAppend.NewChoicesDelegate(), true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			// Plain string field for the label of a new alternative.
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NewAlternativeLabel, typeof(string), "label"),
				this,
				LoadBuilderFieldNames.NewAlternativeLabel)));

			// Unlike the other two alternative fields, this one passes the current
			// NewAlternativeId as the definition's final argument.
			IField fieldnew = new ObjectAttributeModel(new DisconnectedAttributeDefinition(
				LoadBuilderFieldNames.NewAlternativeId, typeof(int),
				"alternative", Unit.None,
				null, LoadBuilderFieldNames.NewAlternativeId,
				string.Empty, string.Empty, NewAlternativeId),
				this,
				LoadBuilderFieldNames.NewAlternativeId);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(fieldnew.Name, this, fieldnew, wrapperNew.NewChoicesDelegate(), true));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value"; 
		}
		#endregion
	}
}
