/*
 * Edits one demand entry, holding a pattern id and a demand value in plain properties and exposing
 * them as two disconnected field definitions bound to those properties by name. The pattern field
 * is a pick-only choice list filled from the data set's pattern manager. It carries an extra
 * EditPatterns command that runs the parent form's EditPattern command and drops the cached list
 * so it is rebuilt on next use.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Application.Components.Patterns;


namespace Syrofen.Water.Forms.EditorModel.DemandControlCenter
{
	public class DemandElementEditorModel : SingleElementEditorModelBase
	{

		/// <summary>
		/// Backing value for PatternID, bound by name to the field built in
		/// InitializeFieldDefinitions.
		/// </summary>
		private int m_intPatternID;

		/// <summary>
		/// Backing value for Demand, bound by name to the field built in
		/// InitializeFieldDefinitions.
		/// </summary>
		private double m_doubleDemand;

		/// <summary>
		/// Cached pattern choices; null means HandleGetPatternList rebuilds the list on its next
		/// call.
		/// </summary>
		private IList m_patterns;

		private IDomainDataSet m_domainDataSet;
		private IParentFormUIModel m_parentFormUIModel;

		private ElementIdentifierFormat m_identifierFormat;

		private IApplicationModel m_applicationModel;

		public DemandElementEditorModel(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat,  NumericPresentationManager npm, IParentFormUIModel  parentFormUIModel ) 
			: base("DemandElementEditorModel", npm, null) 
		{
			// The base receives only the model name and presentation manager; the application
			// model, data set, identifier format and parent form are stored here.
			m_applicationModel = aapplicationModel; 
			m_identifierFormat = identifierFormat;
			m_domainDataSet = domainDataSet;
			m_parentFormUIModel = parentFormUIModel;
		}


		#region properties

		public int PatternID
		{
			set	{m_intPatternID= value;}
			get {return m_intPatternID;}
		}

		public double Demand
		{
			set { m_doubleDemand= value;}
			get {return m_doubleDemand;}
		}


		#endregion

		#region methods


		#region Pattern
		protected IList HandleGetPatternList(IFieldDefinition afd, int aintId)
		{
			// Built once and reused whatever afd and aintId are: every pattern whose category is
			// not CodeDefault, plus a FixedPattern entry with value 0, labelled with the
			// identifier format given to the constructor rather than the project's.
			if (m_patterns == null) 
			{
				IField patternCategoryField = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
				IFilterContext patternFilterContext = new FilterContext(patternCategoryField,
					ComparisonOperator.NotEqualTo, (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.CodeDefault);
				FilterContextCollection filterContextCollection = new FilterContextCollection(new IFilterContext[] {patternFilterContext});
				HmIDCollection patternIds = (HmIDCollection)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
				IField labelField = DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoPatternElementManager );
				m_patterns = new ModelingElementManagerWrapper(patternIds, DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
					true, new DictionaryEntryEx( TextManager.Current[ "FixedPattern" ], 0 ,DictionaryEntryExStringType.Key), IdentifierFormat ).AvailableChoices(afd, aintId);
			}

			return m_patterns;
		}



		/// <summary>
		/// Opens the pattern editor and clears the cached pattern list.
		/// </summary>
		protected void EditPatterns()
		{
			// Requires a parent form model, since the command always goes through it; the cache is
			// then cleared so the next list shows the edited patterns.
			ParentFormUIModel.ExecuteCommand( CommandType.EditPattern );
			m_patterns = null;
		}


		#endregion pattern


		#region property arrays

		protected override string[] ElementProperties
		{
			get {
				// These names match the properties above and the names given to the attribute
				// definitions below.
				return
					new string[]
						{
						"PatternID",
						"Demand",
						};
			}
		}


		#endregion properties
		#endregion

		#region overrides

		/// <summary>
		/// Adds all DomainField and ModelingElementObject properties to FieldDefinitions collection of field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IAttributeDefinition attDef = null;
			IField field = null;

			// PatternID has no unit or formatter and starts as DBNull.Value until a choice is
			// made.
			attDef = new DisconnectedAttributeDefinition("PatternID", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "DCC_PatternIDLabel", String.Empty, String.Empty, DBNull.Value);
			field = new ObjectAttributeModel(attDef,this,"PatternID");

			// The choice list shows each entry's Key and stores its Value, allows picking only,
			// and offers EditPatterns as an extra edit command.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = new ChoicesDelegate(HandleGetPatternList);
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem("EditPatterns",new SimpleCommand(EditPatterns)));

			// Demand is a double formatted as a flow in Unit.CFS, with a default of 0.0.
			attDef = new DisconnectedAttributeDefinition("Demand", typeof(double),NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),Unit.CFS, ChoiceValidaterFactory.Current.None(), "DCC_DemandLabel", String.Empty, String.Empty, 0.0);
			field = new ObjectAttributeModel(attDef,this,"Demand");
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

		}
		#endregion

		#region Extended properties

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		private ElementIdentifierFormat IdentifierFormat
		{
			get
			{
				return m_identifierFormat;
			}
		}


		private IApplicationModel ApplicationModel
		{
			get
			{
				return m_applicationModel;
			}
		}


		private IParentFormUIModel ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel; 
			}
		}

		#endregion 
	}
}
