/*
 * Edits one sanitary load whose five values are held on this object itself rather than on a domain
 * element: the load definition type, a pattern id, a base flow, a unit load id and a unit load
 * count. InitializeFieldDefinitions binds each value to a property of this object and adds a
 * choice or unitized field definition for it. Three choice lists are built on demand: fixed load
 * types, patterns from the pattern manager excluding the unit load category, and unit sanitary
 * loads. The pattern and unit load fields also carry edit commands that open an editor and then
 * raise an ItemsChanged event with RefreshCollection.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.Forms.Support;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter
{
    public class SanitaryLoadElementEditorModel : InflowElementEditorModelBase
    {
        private int m_intLoadDefinition;
        private int m_intPatternID;
        private double m_doubleBaseFlow;
        private int m_intUnitLoadID;
        private double m_doubleUnitLoadCount;

        /// <summary>
        /// The field definitions are built once the base constructor has stored the application
        /// model; without one, InitializeFieldDefinitions returns early and no definitions are
        /// added.
        /// </summary>
        public SanitaryLoadElementEditorModel(IApplicationModel aapplicationModel, IDomainDataSet domainDataSet, ElementIdentifierFormat identifierFormat, NumericPresentationManager npm, bool supportsPatternLoad)
            : base(aapplicationModel, domainDataSet, identifierFormat, npm, supportsPatternLoad)
        {
            InitializeFieldDefinitions();
        }

        public int LoadDefinition
        {
            get { return m_intLoadDefinition; }
            set { m_intLoadDefinition = value; }
        }

        public int PatternID
        {
            get { return m_intPatternID; }
            set { m_intPatternID = value; }
        }

        public double BaseFlow
        {
            get { return m_doubleBaseFlow; }
            set { m_doubleBaseFlow = value; }
        }

        public int UnitLoadID
        {
            get { return m_intUnitLoadID; }
            set { m_intUnitLoadID = value; }
        }

        public double UnitLoadCount
        {
            get { return m_doubleUnitLoadCount; }
            set { m_doubleUnitLoadCount = value; }
        }


        protected override void InitializeFieldDefinitions()
        {
            // With no application model, neither the base definitions nor these are built, and
            // FieldDefinitions keeps whatever it held before.
            if (ApplicationModel == null)
            {
                return;
            }
            // The base runs first and the list is then cleared, so only the five definitions below
            // remain; any other effects of the base method still apply.
            base.InitializeFieldDefinitions();
            FieldDefinitions.Clear();

            IAttributeDefinition attrDefAttributeDefinition;
            IField field;
            
            // Bound to this object's LoadDefinition property, so edits land in m_intLoadDefinition
            // and not in a domain element.
            attrDefAttributeDefinition = new DisconnectedAttributeDefinition("LoadDefinition", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "LoadDefinition", string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDefAttributeDefinition, this, "LoadDefinition");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));

            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoicesDelegate = HandleInflowType;

            // Pattern choice: the choices come from HandlePatternIDList, and the extra command
            // opens the pattern editor through EditPatterns.
            attrDefAttributeDefinition = new DisconnectedAttributeDefinition("PatternID", typeof(int),
                string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                "SanitaryPatternLoadType_PatternID",
                string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDefAttributeDefinition, this, "PatternID");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoicesDelegate = HandlePatternIDList;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["EditPatterns"], new SimpleCommand(EditPatterns))
                );
                
            // Base flow is declared in CFS and displayed through the FlowNonLengthBased formatter
            // taken from the numeric presentation manager.
            attrDefAttributeDefinition = new DisconnectedAttributeDefinition("BaseFlow", typeof(double),
                "flow", Unit.CFS, ChoiceValidaterFactory.Current.None(),
                "SanitaryPatternLoadType_SanitaryBaseFlow",
                string.Empty, string.Empty, 0.0);
            field = new ObjectAttributeModel(attrDefAttributeDefinition, this, "BaseFlow");
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowNonLengthBased)]));

            // Unit load choice: the choices come from HandleUnitLoadList, and the extra command
            // opens the unit load dialog through EditUnitLoads.
            attrDefAttributeDefinition = new DisconnectedAttributeDefinition("UnitLoadID", typeof(int),
                string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                "SanitaryUnitLoadType_UnitSanitaryLoadId",
                string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDefAttributeDefinition, this, "UnitLoadID");
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceDisplayMember = "Key";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoiceValueMember = "Value";
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).PickOnly = true;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ChoicesDelegate = HandleUnitLoadList;
            (FieldDefinitions[FieldDefinitions.Count - 1] as ChoiceFieldDefinition).ExtraEditCommands.Add(
                new CommandItem(TextManager.Current["EditUnitLoads"], new SimpleCommand(EditUnitLoads))
                );

            // The loading unit count is unitless and displayed with the "coefficient" formatter.
            attrDefAttributeDefinition = new DisconnectedAttributeDefinition("UnitLoadCount", typeof(double),
                "coefficient", Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(),
                "SanitaryUnitLoadType_LoadingUnitNumber",
                string.Empty, string.Empty, 0);
            field = new ObjectAttributeModel(attrDefAttributeDefinition, this, "UnitLoadCount");
            FieldDefinitions.Add(new UnitizedFieldDefinition(this, field, field.Name, NumericPresentationManager["coefficient"]));
        }

        /// <summary>
        /// Lists the same five property names bound in InitializeFieldDefinitions, in the same
        /// order.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[] { "LoadDefinition", 
                                      "PatternID", 
                                      "BaseFlow",
                                      "UnitLoadID",
                                      "UnitLoadCount"
                                    };
            }
        }

        /// <summary>
        /// The values 0, 1 and 2 are what LoadDefinition stores: 0 for the hydrograph type, 1 for
        /// the unit load type and 2 for the pattern load type. For example, picking the pattern
        /// load text sets LoadDefinition to 2.
        /// </summary>
        protected override IList HandleInflowType(IFieldDefinition fd, int id)
        {
            IList lstChoices = new System.Collections.ArrayList(3);
            lstChoices.Add(new DictionaryEntryEx(TextManager.Current["loaddefinition_sanitaryhydrographtype"], 0));
            lstChoices.Add(new DictionaryEntryEx(TextManager.Current["loaddefinition_sanitaryunitloadtype"], 1));
            lstChoices.Add(new DictionaryEntryEx(TextManager.Current["loaddefinition_sanitarypatternloadtype"], 2));
            return lstChoices;
        }

        /// <summary>
        /// Opens the pattern editor restricted to the UnitLoad and FixedLoad categories, which are
        /// passed as the keys of a hashtable with null values. The -1 is passed to the action as it
        /// stands.
        /// </summary>
        private void EditPatterns()
        {
            System.Collections.IDictionary lstCategories = new System.Collections.Hashtable();
            lstCategories.Add(PatternCategoryEnum.UnitLoad, null);
            lstCategories.Add(PatternCategoryEnum.FixedLoad, null);
            (ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenPatternEditorAction(lstCategories,
                                                                                                     -1)).Execute();

            // The event carries an empty list, and RefreshCollection signals that the collection
            // should be reloaded after the editor closes.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.RefreshCollection,
                                                     new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Shows the unit sanitary load editor as a modal dialog owned by the application window,
        /// then raises the same refresh event as EditPatterns.
        /// </summary>
        private void EditUnitLoads()
        {
            UnitSanitaryLoadEditorFormModel EditorModel = new UnitSanitaryLoadEditorFormModel(ApplicationModel, -1);

            UnitSanitaryLoadEditorForm UnitSanitaryLoadsForm = new UnitSanitaryLoadEditorForm(EditorModel);
            FormLibrary.ShowDialog(UnitSanitaryLoadsForm,
                    ApplicationModel.UserInterface.OwnerWindow, true);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.RefreshCollection,
                                                     new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Selects the ids of every pattern whose PatternCategory is not UnitLoad, with no sort. It
        /// then wraps them in a ModelingElementManagerWrapper with an extra entry valued 0 and
        /// labelled with the FixedLoadPattern text, and returns that wrapper's available choices.
        /// </summary>
        private IList HandlePatternIDList(IFieldDefinition fd, int id)
        {
            // The support element field named "PatternCategory" is looked up with 50; the filter
            // compares against this field.
            IField field = DomainDataSet.FieldManager.SupportElementField("PatternCategory", 50);

            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(field, ComparisonOperator.NotEqualTo, (int)PatternCategoryEnum.UnitLoad);

            HmIDCollection ids = (HmIDCollection)DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(
                           new SortContextCollection(), filters);

            // Takes the identifier format from the current project's options, while
            // HandleUnitLoadList uses the IdentifierFormat passed to this model.
            ModelingElementManagerWrapper manager = new ModelingElementManagerWrapper(ids, DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
                    true, new DictionaryEntryEx(TextManager.Current["FixedLoadPattern"], 0), ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat);
            IList lstChoices = manager.AvailableChoices(fd, id);
            return lstChoices;
        }

        /// <summary>
        /// Offers every unit sanitary load element with no filter and no extra entry, and takes its
        /// choices from GetChoices instead of AvailableChoices.
        /// </summary>
        private IList HandleUnitLoadList(IFieldDefinition fd, int id)
        {
            IList lstChoices;

            // Reaches the domain data set through the current project instead of this model's
            // DomainDataSet property.
            ModelingElementManagerWrapper manager = new ModelingElementManagerWrapper(((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.UnitSanitaryLoadElementManager), true,
                null, IdentifierFormat);
            lstChoices = manager.GetChoices(fd, id, null);
            return lstChoices;
        }
    }
}
