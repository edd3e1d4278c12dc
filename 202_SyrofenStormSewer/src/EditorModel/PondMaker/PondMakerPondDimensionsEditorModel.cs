/*
 * Abstract base for property-grid editor models that show a pond maker's dimension fields and
 * offer graphs of them. Its field definitions come from the field names a pond maker to pond data
 * copier reports, each mapped by data type. The graph choices and default selection depend on two
 * things: whether PondPackNumericalEngine has results for the active scenario (or
 * OverrideElementID when OverrideID is set), and the element's VolumeType. Subclasses build the
 * actual graph through GraphModelFor(id, index).
 */
#region Imports

using System;
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Calculations.StormSewer.Domain;

#endregion Imports

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    [DefaultProperty("Label")]
    [TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
    public abstract class PondMakerPondDimensionsEditorModel : PondMakerEditorModelBase, IPropertyGridEditorModel
    {
        // The constructor 204's product model calls, in the form of the other pond maker editor models'.
        protected PondMakerPondDimensionsEditorModel(IPondMakerFactory pondMakerFactory, int elementId, IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationModel)
            : base("PondMakerPondDimensionsEditorModel", pondMakerFactory, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel)
        {
            // Selects the edited element by its index in ElementIds.
            Position = ElementIds.IndexOf(elementId);
        }

        #region IPropertyGridEditorModel Members

		/// <summary>
		/// Returns a new empty list each time. Overrides can supply a filtered set.
		/// </summary>
		public virtual IList FilteredFieldDefinitions()
		{
			return new ArrayList();
		}

        public int DefaultSelection()
        {
            return DefaultSelection(base.ElementId);
        }

        /// <summary>
        /// The returned index points into the list from GetGraphTypeList. With no results, or for
        /// None and PondStorageOnly, the list has one entry, so the index is 0. Otherwise the list
        /// is area then volume, and 1 selects the elevation–volume graph.
        /// </summary>
        public virtual int DefaultSelection(int id)
        {
            int scenarioID = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;

            // When OverrideID is set, OverrideElementID is used as the scenario id in place of the
            // active scenario.
            if (OverrideID)
            {
                scenarioID = OverrideElementID;
            }

            INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            if (!engine.ResultDataConnection.HasResults(scenarioID))
            {
                return 0;
            }

            IDomainFieldDefinition definition = FieldDefinitionNamed("VolumeType") as IDomainFieldDefinition;
            VolumeType volumeType = (VolumeType)definition.GetValue(id);
            if (volumeType == VolumeType.None || volumeType == VolumeType.PondStorageOnly)
            {
                return 0;
            }

            return 1;
        }

        public IList GetGraphTypeList()
        {
            return GetGraphTypeList(base.ElementId);
        }

        /// <summary>
        /// Each entry pairs localized text with a graph type value, where -1 means no graph. An id
        /// of 0 falls back to this model's element.
        /// </summary>
        public virtual IList GetGraphTypeList(int id)
        {
            int scenarioID = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;

            if (OverrideID)
            {
                scenarioID = OverrideElementID;
            }

            if (id == 0)
            {
                id = base.ElementId;
            }

            INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            // The result connection is opened here before results are checked; DefaultSelection
            // does not open it.
            if (!engine.ResultDataConnection.IsActive(scenarioID))
            {
                engine.ResultDataConnection.Open(scenarioID);
            }

            IList list = new ArrayList();
            if (engine.ResultDataConnection.HasResults(scenarioID))
            {
                IDomainFieldDefinition definition = FieldDefinitionNamed("VolumeType") as IDomainFieldDefinition;
                VolumeType volumeType = (VolumeType)definition.GetValue(id);
                switch (volumeType) 
                {
                    case(VolumeType.None):
                        list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1));
                        break;
                    case(VolumeType.PondStorageOnly):
                        list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsVolume"], (int)GraphTypes.kPondElevationVsVolume));
                         break;
                    default:
                        list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsAreaSurface"], (int)GraphTypes.kPondElevationVsArea));
                        list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsVolume"], (int)GraphTypes.kPondElevationVsVolume));
                        break;
                }
            }
            else
            {
                list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1));
            }
            return list;
        }

        #endregion

        #region Methods
        #region Public

        public abstract IGraphModel GraphModelFor(int id, int index);

        public IGraphModel GraphModelFor(Int32 index)
        {
            return GraphModelFor(base.ElementId, index);
        }

        #region OverrideElementID

        private int m_intOverrideElementID = 0;

        public int OverrideElementID
        {
            get
            {
                return m_intOverrideElementID;
            }
            set
            {
                m_intOverrideElementID = value;
            }
        }

        #endregion OverrideElementID

        #region OverrideID

        private bool m_boolOverrideID = false;

        public bool OverrideID
        {
            get
            {
                return m_boolOverrideID;
            }
            set
            {
                m_boolOverrideID = value;
            }
        }

        #endregion OverrideID

        #region UseScenarioIdForHasResults
        
        bool m_boolUseScenarioIdForHasResults = false;

        public bool UseScenarioIdForHasResults
        {
            get
            {
                return m_boolUseScenarioIdForHasResults;
            }
            set
            {
                m_boolUseScenarioIdForHasResults = value;
            }
        }
                
        #endregion
        #endregion
        #region Protected

        /// <summary>
        /// With no factory, this returns before the base initialization, so no field definitions
        /// are added at all.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (PondMakerFactory == null)
            {
                return;
            }
             
            base.InitializeFieldDefinitions();
            ISupportElementManager pondMakerManager = (ISupportElementManager)Manager;

            IPondMakerToPondDataCopier dataCopier = PondMakerFactory.NewPondMakerToPondDataCopier(Project.DomainDataSet); 
            // The copier's field names decide which pond maker fields appear in the grid.
            string[] fieldNames = dataCopier.GetFieldNamesToCopy(); 
               
            for (int i = 0; i < fieldNames.Length; ++i)
            {
                IFieldDefinition fieldDefinition = NewFieldDefinition((IEditField) pondMakerManager.SupportElementField(fieldNames[i]));

                // Definitions come back null for missing, referenced or unhandled field types, and
                // those are skipped.
                if (fieldDefinition != null)
                {
                    FieldDefinitions.Add(fieldDefinition);
                }
            }                                         

        }

        /// <summary>
        /// Maps a field's data type to a definition. Plain types get a domain field definition;
        /// unitized doubles also get the formatter named by their field type. Enumerated fields
        /// become choice fields and date-times get a date-time definition. Referenced fields are
        /// traced and yield null.
        /// </summary>
        protected virtual IFieldDefinition NewFieldDefinition(IEditField afieldEdit)
        {
            if (afieldEdit == null)
                return null;

            IFieldDefinition fieldDefinition = null;

            switch (afieldEdit.FieldDataType)
            {
                case FieldDataType.Boolean:
                case FieldDataType.Integer:
                case FieldDataType.Real:
                case FieldDataType.Text:
                    fieldDefinition = new DomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;

                case FieldDataType.UnitizedDouble:
                    IFieldType parametersFieldType = ((IDomainField)afieldEdit).FieldType;
                    fieldDefinition = new UnitizedDomainFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue, NumericPresentationManager[parametersFieldType.NumericFormatterName]);
                    break;

                case FieldDataType.Referenced:
                    TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "NewFieldDefinition", "Ignoring Referenced field type.");
                    break;

                case FieldDataType.Enumerated:
                    fieldDefinition = ChoiceFieldDefinitionFactory.New(afieldEdit.Name, this, afieldEdit as IEnumeratedField);
                    break;

                case FieldDataType.DateTime:
                    fieldDefinition = new DomainDateTimeFieldDefinition(this, afieldEdit, afieldEdit.Name, afieldEdit.DefaultValue);
                    break;

                default:
                    return null;  
            }

            return fieldDefinition;
        }
        #endregion // Protected
        #endregion // Methods
    }
}
