/*
 * Edits how a pond maker's storage is estimated and lists the estimated-storage graphs that can be
 * drawn from calculated results. The storage method dropdown and the curvilinear stretch field are
 * set up together, and the stretch field can be edited only when the method is Custom. Method
 * labels come from the field's enumerated members, read once and kept. For graphs,
 * GetGraphTypeList opens the numerical engine's result connection when needed and groups the
 * result rows by calculation type. GraphModelFor then asks the factory for the graph the user
 * picks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
	public class PondMakerEstimatedStorageEditorModel : PondMakerEditorModelBase, IGraphableComponent
	{
        /// <summary>
        /// Filled lazily by EnumToLabelMap and then reused for the lifetime of this model.
        /// </summary>
        Dictionary<int, string> m_EnumToLabelMap = null;

        bool m_boolOverrideID = false;
        int m_intOverrideElementID = 0;
        bool m_boolUseScenarioIdForHasResults = false;

        #region constructor
        public PondMakerEstimatedStorageEditorModel(IPondMakerFactory pondMakerFactory, int elementId, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("PondMakerEstimatedStorageEditorModel", pondMakerFactory, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
        {
			Position = ElementIds.IndexOf(elementId);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Throws KeyNotFoundException if the value is not one of the field's enumerated members,
        /// because the dictionary indexer is used directly.
        /// </summary>
        public string GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum estimatedStorageMethod)
        {
            return EnumToLabelMap[(int)estimatedStorageMethod];
        }

        public PondMakerEstimatedStorageMethodEnum GetCurrentEstimatedStorageMethod()
        {
            IDomainFieldDefinition fd = (IDomainFieldDefinition)FieldDefinitionNamed("PondMaker_EstimatedStorageMethod");
            return (PondMakerEstimatedStorageMethodEnum)fd.GetValue(ElementId);
        }

        /// <summary>
        /// Commits right after writing, so each change of method takes effect at once and is not
        /// held until a later commit.
        /// </summary>
        public void SetCurrentEstimatedStorageMethod(PondMakerEstimatedStorageMethodEnum estimatedStorageMethod)
        {
            IDomainFieldDefinition fd = (IDomainFieldDefinition)FieldDefinitionNamed("PondMaker_EstimatedStorageMethod");
            fd.SetValue(ElementId, (int)estimatedStorageMethod);
            Commit();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The order matters: each cast of FieldDefinitions[FieldDefinitions.Count - 1] changes the
        /// definition that was just added, so the read-only delegate attaches to the stretch field.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // initialize the storage method dropdown
            IEnumeratedField @field = (IEnumeratedField)PondMakerManager.SupportElementField("PondMaker_EstimatedStorageMethod");
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field));

            // initialize the custom storage field
            IField juncField = PondMakerManager.SupportElementField("CurvilinearType_CurvilinearStretch");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, juncField, juncField.Name, ((IEditField)juncField).DefaultValue, NumericPresentationManager[((IDomainField)juncField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(HandleCurvilinearStretchReadOnly);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Maps each member's EnumerationValue to its Label. If two members share a value, the
        /// later one overwrites the earlier one.
        /// </summary>
        Dictionary<int, string> EnumToLabelMap
        {
            get
            {
                if (m_EnumToLabelMap == null)
                {
                    // initialize the storage method dropdown
                    IEnumeratedField @field = (IEnumeratedField)PondMakerManager.SupportElementField("PondMaker_EstimatedStorageMethod");
                    IEnumeratedMember[] members = @field.GetEnumeratedMembers();
                    m_EnumToLabelMap = new Dictionary<int, string>(members.Length);
                    for (int i = 0; i < members.Length; ++i)
                        m_EnumToLabelMap[members[i].EnumerationValue] = members[i].Label;
                }
                return m_EnumToLabelMap;
            }
        }

        /// <summary>
        /// Reads the method for the row id passed in, not for ElementId. The stretch field is
        /// editable only when that method is Custom; every other method makes it read-only.
        /// </summary>
        bool HandleCurvilinearStretchReadOnly(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition estimatedStorageMethod = (IDomainFieldDefinition)FieldDefinitionNamed("PondMaker_EstimatedStorageMethod");

            PondMakerEstimatedStorageMethodEnum methodEnum = (PondMakerEstimatedStorageMethodEnum)estimatedStorageMethod.GetValue(id);
            if (methodEnum == PondMakerEstimatedStorageMethodEnum.Custom)
                return false;
            return true;
        }

        #endregion

        #region IGraphableComponent Members

        /// <summary>
        /// Returns the graph choices as entries whose value is the graph row id. When no choices
        /// exist, it returns a single "none" entry with value -1.
        /// </summary>
        public IList GetGraphTypeList(int id)
        {
            INumericalEngine pondPackNumericalEngine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // The results must be reachable before HasResults is asked, so a connection that is
            // not active is opened first.
            if( ! pondPackNumericalEngine.ResultDataConnection.IsActive(id))
            {
                pondPackNumericalEngine.ResultDataConnection.Open(id);
            }

            IList options = new ArrayList();
            if (pondPackNumericalEngine.ResultDataConnection.HasResults(id))
            {
                IResultNonTimeVariantField list = (IResultNonTimeVariantField)Manager.DomainDataSet.FieldManager.ResultField("EstimatedStorageGraphList", "PondPackNumericalEngine", "PeakFlowEstimatedStorageResults");
                // Gets the per-element collection of estimated-storage graph rows. The loop below
                // reads each row's fields by its row index i.
                ICollectionFieldListManager collection = (ICollectionFieldListManager)list.GetValue(id, id);

                #region fields and options
                IField labelField = collection.Field("EstimatedStorageGraphList_Label");
                IField idField = collection.Field("EstimatedStorageGraphList_ID");
                IField tagField = collection.Field("EstimatedStorageGraphList_Tag");
                IField methodField = collection.Field("EstimateStorageCalculationType");
                IList methodOptions = new ArrayList();
                #endregion

                #region populate options
                for (int i = 0; i < collection.Count; ++i)
                {
                    PondMakerEstimatedStorageMethodEnum method = (PondMakerEstimatedStorageMethodEnum)methodField.GetValue(i);
                    // Custom, StraightTrapezoid, Circular and Pyramidal rows are the main choices.
                    // EmbankmentCompute rows are kept apart as a fallback, and any other
                    // calculation type is skipped.
                    switch (method)
                    {
                        case PondMakerEstimatedStorageMethodEnum.Custom:
                        case PondMakerEstimatedStorageMethodEnum.StraightTrapezoid:
                        case PondMakerEstimatedStorageMethodEnum.Circular:
                        case PondMakerEstimatedStorageMethodEnum.Pyramidal:
                            options.Add(new DictionaryEntryEx(TextManager.Current["PeakEstimateLabel", (string)labelField.GetValue(i), (string)tagField.GetValue(i)], (int)idField.GetValue(i), DictionaryEntryExStringType.DisplayString));
                            break;
                        case PondMakerEstimatedStorageMethodEnum.EmbankmentCompute:
                            methodOptions.Add(new DictionaryEntryEx(TextManager.Current["PeakEstimateLabel", (string)labelField.GetValue(i), (string)tagField.GetValue(i)], (int)idField.GetValue(i), DictionaryEntryExStringType.DisplayString));
                            break;
                        default:
                            break;
                    }
                }

                // The embankment rows are shown only when no main rows exist. Rows [Circular,
                // EmbankmentCompute] give just the Circular entry, while rows [EmbankmentCompute]
                // alone give the embankment entry.
                if (options.Count == 0)
                {
                    options = methodOptions;
                }

                if (options.Count == 0)
                {
                    options.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.DisplayString));
                }

                #endregion
            }
            else
            {
                options.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.DisplayString));
            }

            return options;
        }

        public IList GetGraphTypeList()
        {
            return GetGraphTypeList(ElementId);
        }

		/// <summary>
		/// Passes id and the chosen list index straight to the factory, which builds the graph
		/// model.
		/// </summary>
		public IGraphModel GraphModelFor(int id, int index)
		{
			return PondMakerFactory.NewEstimatedStorageGraphModel(id, index);
		}

		
		public IGraphModel GraphModelFor(int index)
		{
			return GraphModelFor(ElementId, index);
		}

        /// <summary>
        /// Always picks the first entry of the graph list, whatever id is given.
        /// </summary>
        public int DefaultSelection(int id)
        {
            return 0;
        }

        public int DefaultSelection()
        {
            return DefaultSelection(ElementId);
        }

        public bool OverrideID
        {
            get { return m_boolOverrideID; }
            set { m_boolOverrideID = value; }
        }

        public int OverrideElementID
        {
            get { return m_intOverrideElementID; }
            set { m_intOverrideElementID = value; }
        }

        public bool UseScenarioIdForHasResults
        {
            get { return m_boolUseScenarioIdForHasResults; }
            set { m_boolUseScenarioIdForHasResults = value; }
        }
        #endregion
	}

}
