/*
 * Holds one demand entry's pattern id, demand, unit load and unit demand in plain properties and
 * exposes them as editable fields. Each field is an ObjectAttributeModel bound by property name to
 * this object. A DisconnectedAttributeDefinition gives each field its type, unit and label key.
 * Pattern and unit-load fields are pick lists filled from the domain data set, each with a command
 * that opens the matching editor dialog. Closing a dialog clears that list's cache, so the next
 * request rebuilds it.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.EditorModel.DemandControlCenter
{
	public class UnitDemandElementEditorModel : SingleElementEditorModelBase
	{
		private int m_intPatternID;
		private int m_intUnitLoad;
		private double m_doubleUnitDemand;
		private double m_doubleDemand;
		/// <summary>
		/// Cached pattern choices; null means they are rebuilt on the next request, which
		/// EditPatterns forces.
		/// </summary>
		private IList m_patterns = null;
        private IDomainDataSet m_domainDataSet;
        private ElementIdentifierFormat m_identifierFormat;
        /// <summary>
        /// Unit-load choice wrapper; stays null until HandleGetUnitLoads first runs.
        /// </summary>
        private ModelingElementManagerWrapper m_wrapper;
        private IApplicationModel m_applicationModel;

        /// <summary>
        /// The base gets a fixed name and null as its third argument. The application model,
        /// identifier format and data set are kept for the choice lists and dialogs.
        /// </summary>
        public UnitDemandElementEditorModel(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat, NumericPresentationManager npm) : base("DemandElementEditorModel", npm, null)
        {
            m_applicationModel = aapplicationModel;
            m_identifierFormat = identifierFormat;
            m_domainDataSet = domainDataSet;
        }

		public int PatternID
		{
			get
			{
				return m_intPatternID;
			}
			set
			{
				m_intPatternID = value;
			}
		}

		public double Demand
		{
			get
			{
				return m_doubleDemand;
			}
			set
			{
				m_doubleDemand = value;
			}
		}

		public int UnitLoad
		{
			get
			{
				return m_intUnitLoad;
			}
			set
			{
				m_intUnitLoad = value;
			}
		}

		public double UnitDemand
		{
			get
			{
				return m_doubleUnitDemand;
			}
			set
			{
				m_doubleUnitDemand = value;
			}
		}

		/// <summary>
		/// Each ObjectAttributeModel names the property of this class it binds to: PatternID,
		/// Demand, UnitLoad and UnitDemand. Choice fields show Key and store Value.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// pattern id - used "bad" conventions to maintain the 'label' with
			//  disconnectedAttributeDefinition.
			IAttributeDefinition ad = null;
			IField f = null;

			// PatternID label and Combo
            ad = new DisconnectedAttributeDefinition("PatternID", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "DCC_PatternIDLabel", string.Empty, string.Empty, DBNull.Value);
			f = new ObjectAttributeModel(ad, this, "PatternID");

			FieldDefinitions.Add(new ChoiceFieldDefinition(this, f, f.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleGetPatternList);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("Editpatterns", new SimpleCommand(new CommandDelegate(EditPatterns))));
			
			// Demand Load
            ad = new DisconnectedAttributeDefinition("Demand", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitDemand), Unit.CFS, ChoiceValidaterFactory.Current.None(), "DCC_DemandLabel", string.Empty, string.Empty, 0.0);
			f = new ObjectAttributeModel(ad, this, "Demand");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));

			// Unit Load
			ad = new DisconnectedAttributeDefinition("UnitLoad", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "DCC_UnitLoadLabel", string.Empty, string.Empty, DBNull.Value);
			f = new ObjectAttributeModel(ad, this, "UnitLoad");
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, f, f.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleGetUnitLoads);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem("EditUnitLoad", new SimpleCommand(new CommandDelegate(EditUnitLoads))));

			// the final unit demand
            ad = new DisconnectedAttributeDefinition("UnitDemand", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Demand), Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "DCC_UnitDemandLabel", string.Empty, string.Empty, 0.0);
			f = new ObjectAttributeModel(ad, this, "UnitDemand");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, f, f.Name));
		}

		protected override string[] ElementProperties
		{
			get
			{
				// Lists PatternID, Demand and UnitDemand; UnitLoad has a field but is not among
				// these.
				return  new string[] {"PatternID", "Demand", "UnitDemand"};
			}
		}

        protected IList HandleGetPatternList(IFieldDefinition afd, int aintId)
        {
            // Built once and then returned on every later call, whatever field or id is passed,
            // until EditPatterns clears it.
            if (m_patterns == null)
            {
                // Let's only pattern (abandon non-time) - UNLESS the
                // pattern is already fixed!  That is an
                // exception that is valid.
                IField t = DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
                // Keeps only patterns whose PatternCategory is not 0.
                IFilterContext fc1 = new FilterContext(t, ComparisonOperator.NotEqualTo, 0);
                FilterContextCollection fcc = new FilterContextCollection(new IFilterContext[] { fc1 });

                HmIDCollection c = (HmIDCollection)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(), fcc);

                IField idField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoPatternElementManager);
                
                // The wrapper adds an entry labelled with the FixedPattern text and value 0, so
                // picking it stores pattern id 0 alongside the filtered patterns.
                ModelingElementManagerWrapper memw = new ModelingElementManagerWrapper(c, DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), true, new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0, DictionaryEntryExStringType.Key), IdentifierFormat);

                m_patterns = memw.AvailableChoices(afd, aintId);
            }
            
            return m_patterns;
        }

        private IList HandleGetUnitLoads(IFieldDefinition afd, int id)
        {
            if (UnitDemandWrapper == null)
            {
                // Created once from the data set's unit demand load manager, with list caching on;
                // EditUnitLoads resets it.
                UnitDemandWrapper = new ModelingElementManagerWrapper(DomainDataSet.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager), true, IdentifierFormat);
                UnitDemandWrapper.CacheList = true;
            }

            return UnitDemandWrapper.AvailableChoices(afd, id);
        }

        private void EditUnitLoads()
        {
            GraphicalApplicationModel gam = (GraphicalApplicationModel)ApplicationModel;
            Syrofen.Water.Forms.Application.Components.UnitDemandEditorFormModel editor = ((Syrofen.Water.Forms.Application.WaterEditorFormModelFactory)gam.EditorFormModelFactory).NewUnitDemandEditorFormModel();
            Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm nonDimEditor = new Syrofen.Water.Forms.Forms.Components.UnitDemandEditorForm(editor);
            FormLibrary.ShowDialog(nonDimEditor, ApplicationModel.UserInterface.OwnerWindow, true);

            // Clears the cached unit-load list so changes made in the dialog appear on the next
            // request.
            UnitDemandWrapper.Reset();		
        }

        protected void EditPatterns()
		{
			GraphicalApplicationModel gam = (GraphicalApplicationModel) ApplicationModel;
            PatternEditorFormModel editor = ((WaterEditorFormModelFactory)gam.EditorFormModelFactory).NewPatternEditorFormModel();
			PatternEditorForm npeditor = new PatternEditorForm(editor);

			FormLibrary.ShowDialog(npeditor, ApplicationModel.UserInterface.OwnerWindow, true);
			// Dropping the cache makes HandleGetPatternList query patterns again after the edit.
			m_patterns = null;
		}

        private ModelingElementManagerWrapper UnitDemandWrapper
        {
            get
            {
                return m_wrapper;
            }
            set
            {
                m_wrapper = value;
            }
        }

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

        /// <summary>
        /// Returns the model given to the constructor; both dialogs use it for the editor form
        /// factory and the owner window.
        /// </summary>
        private IApplicationModel ApplicationModel
        {
            get
            {
                return m_applicationModel;
            }
        }
	}
}
