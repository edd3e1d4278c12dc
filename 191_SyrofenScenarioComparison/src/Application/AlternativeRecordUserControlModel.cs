/*
 * Acts as the view-side model for comparing one alternative type between the two scenarios of a
 * scenario comparison. At construction it fetches the result reader for that alternative type, and
 * that reader decides which tables exist. DomainElementTypeIds lists the element type ids that
 * have stored differences, with -1 in front when system fields differ. GetNewTableEditorModel
 * turns each listed id into a table editor model, and any id below 1 means the system record
 * table. Selection, selection-set, zoom and context-menu requests from a table go to the
 * interaction objects given at construction, using the element ids of every row in that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.ScenarioComparison.Application
{
    public class AlternativeRecordUserControlModel : SyrofenUserControlModel
    {
        #region Fields

        private IDomainProject                          project;
        private IAlternativeType                        alternativeType;
        /// <summary>
        /// Optional handler; ZoomToElement checks it for null and returns false instead of calling
        /// it.
        /// </summary>
        private ZoomToElementHandler                    m_zoomToElement;
        private IScenarioComparison                     scenarioComparison;
        private ISelectionInteraction                   m_selectionInteraction;
        private ISelectionSetInteraction                m_selectionSetInteraction;
        /// <summary>
        /// Resolved once in the constructor and never reassigned; every header, field and
        /// element-id query below goes through it.
        /// </summary>
        private IScenarioComparisonAlternativeTypeReader alternativeTypeReader;

        #endregion

        #region Constructors and destructor

        public AlternativeRecordUserControlModel(string name, IApplicationModel applicationModel, IScenarioComparison scenarioComparison, IAlternativeType alternativeType, IDomainProject project, ZoomToElementHandler zoomToElement, ISelectionInteraction selectionInteraction, ISelectionSetInteraction selectionSetInteraction)
            : base(name, applicationModel)
        {
            this.project = project;
            this.scenarioComparison = scenarioComparison;
            this.alternativeType = alternativeType;
            this.m_zoomToElement = zoomToElement;
            this.m_selectionSetInteraction = selectionSetInteraction;
            this.m_selectionInteraction = selectionInteraction;

            // Must come after the assignments above, because the ScenarioComparison and
            // AlternativeType properties read those fields; the reader is keyed by the alternative
            // type's Id.
            alternativeTypeReader = this.ScenarioComparison.ComparisonResultConnection.GetAlternativeTypeReader(this.AlternativeType.Id);
        }

        #endregion

        #region Methods

        public SystemRecordPropertyComparisonUserControlModel NewSystemRecordPropertyComparisonUserControlModel(SystemRecordPropertyComparisonTableEditorModel tableEditorModel)
        {
            return new SystemRecordPropertyComparisonUserControlModel(this.ApplicationModel, this.Project, tableEditorModel);
        }

        public FieldTypeCollection SystemRecordFieldTypes()
        {
            return AlternativeTypeReader.GetSystemFields();
        }

        /// <summary>
        /// Example: if the header lists types [3, 5] and at least one system field differs, the
        /// result is [-1, 3, 5]; with no system field differences it is [3, 5]. The -1 entry is
        /// what GetDomainElementTypeLabel and GetNewTableEditorModel treat as the system record.
        /// </summary>
        public int[] DomainElementTypeIds()
        {
            HmIDCollection domainElementTypeIds = AlternativeTypeReader.Header.GetDomainElementTypeIds();
            if (SystemRecordFieldTypes().Count > 0)
            {
                domainElementTypeIds.Insert(0, -1);
            }
            return DomainElementTypeIds(domainElementTypeIds);
        }

        /// <summary>
        /// Copies the ids into an int array in the same order; an empty collection gives an empty
        /// array.
        /// </summary>
        public int[] DomainElementTypeIds(HmIDCollection domainElementTypeIds)
        {
            List<int> list = new List<int>(domainElementTypeIds.Count);
            for (int i = 0; i < domainElementTypeIds.Count; i++)
            {
                int elementTypeId = domainElementTypeIds[i];
                list.Add(elementTypeId);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Ids below 1, including the -1 system record marker, get an empty label; other ids are
        /// mapped to a standard type name and translated through TextManager.
        /// </summary>
        public string GetDomainElementTypeLabel(int domainElementTypeId)
        {
            if (domainElementTypeId < 1)
            {
                return string.Empty;
            }
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId)];
        }

        /// <summary>
        /// Ids below 1 produce the system record table for the two compared scenarios. Any other id
        /// produces an alternative table limited to the element ids the reader holds for that type,
        /// using that type's fields and the two alternative ids recorded in the result header.
        /// </summary>
        public IEditorModel GetNewTableEditorModel(int domainElementTypeId)
        {
            if (domainElementTypeId < 1)
            {
                return NewSystemRecordEditorModel(this.ScenarioComparison.ScenarioID1, this.ScenarioComparison.ScenarioID2);
            }

            return NewAlternativeTableEditorModel(
                DomainDataSet.DomainElementManager(domainElementTypeId),
                AlternativeTypeReader.Header.GetAlternativeFields(domainElementTypeId),
                AlternativeTypeReader.GetElementIDs(domainElementTypeId),
                        this.AlternativeTypeReader.Header.AlternativeID1,
                        this.AlternativeTypeReader.Header.AlternativeID2,
                        this.ScenarioComparison.ScenarioID1,
                        this.ScenarioComparison.ScenarioID2);
        }

        /// <summary>
        /// Returns true only when a handler was supplied and has been invoked with the id.
        /// </summary>
        public bool ZoomToElement(int elementID)
        {
            if (m_zoomToElement != null)
            {
                m_zoomToElement(elementID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the other selection methods below, passes the table's element type and the ids of
        /// every row of the given table, in row order, together with the project.
        /// </summary>
        public void CreateSelection(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionInteraction.CreateSelection(domainElementEditorModel.ElementTypeID, GetCurrentElementIDs(domainElementEditorModel), this.Project);
        }

        public void AddToSelection(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionInteraction.AddToSelection(domainElementEditorModel.ElementTypeID, GetCurrentElementIDs(domainElementEditorModel), this.Project);
        }

        public void RemoveFromSelection(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionInteraction.RemoveFromSelection(domainElementEditorModel.ElementTypeID, GetCurrentElementIDs(domainElementEditorModel), this.Project);
        }

        public void SelectInCurrentSelection(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionInteraction.SelectInCurrentSelection(domainElementEditorModel.ElementTypeID, GetCurrentElementIDs(domainElementEditorModel), this.Project);
        }

        /// <summary>
        /// Selection-set calls pass only the element ids and the project, without the element type
        /// id.
        /// </summary>
        public void CreateSelectionSet(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionSetInteraction.CreateDomainSelectionSet(GetCurrentElementIDs(domainElementEditorModel), Project);
        }

        public void AddToSelectionSet(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionSetInteraction.AddToDomainSelectionSet(GetCurrentElementIDs(domainElementEditorModel), Project);
        }

        public void RemoveFromSelectionSet(IDomainElementEditorModel domainElementEditorModel)
        {
            m_selectionSetInteraction.RemoveFromDomainSelectionSet(GetCurrentElementIDs(domainElementEditorModel), Project);
        }

        public void LoadSelectionSetContextMenu(ISelectionSetContextMenu contextMenu, ITableEditorModel tableModel)
        {
            contextMenu.LoadContextMenu(Project, tableModel, m_selectionSetInteraction);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The cast requires the application model to implement IProjectApplicationModel; otherwise
        /// the getter throws InvalidCastException.
        /// </summary>
        public DrawingColor DifferenceColor
        {
            get { return ((IProjectApplicationModel)this.ApplicationModel).UserOptions.DifferenceBack; }
        }

        public bool HasSelectionSets
        {
            get { return Project.SelectionSetManager.Count > 0; }
        }

        public IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }

        /// <summary>
        /// Virtual so a derived model can supply a different table model; the element type comes
        /// from the manager, and the project's numeric presentation manager, undo manager and the
        /// domain element event channel are handed to the table.
        /// </summary>
        protected virtual ITableEditorModel NewAlternativeTableEditorModel(IDomainElementManager domainElementManager, FieldTypeCollection fieldTypes, HmIDCollection elementIdsWithDiffs, int alternativeID1, int alternativeID2, int scenarioID1, int scenarioID2)
        {
            IDomainElementType domainElementType = domainElementManager.DomainElementType();

            return new AlternativeRecordTableEditorModel(
                this.ScenarioComparison,
                this.AlternativeType.Id,
                domainElementType,
                fieldTypes,
                elementIdsWithDiffs,
                domainElementManager,
                Project.NumericPresentationManager,
                Project.UndoManager,
                DomainApplicationModel.DomainElementEventChannel, 
                Project,
                ApplicationModel);
        }

        /// <summary>
        /// Both scenarios are looked up by id and cast with as, so an element that is not an
        /// IScenario arrives as null.
        /// </summary>
        protected virtual IEditorModel NewSystemRecordEditorModel(int scenarioID1, int scenarioID2)
        {
            return new SystemRecordPropertyComparisonTableEditorModel(
               DomainDataSet.ScenarioManager.Element(scenarioID1) as IScenario,
               DomainDataSet.ScenarioManager.Element(scenarioID2) as IScenario,
               ScenarioComparison,
               Project.NumericPresentationManager,
               ApplicationModel,
               AlternativeType);
        }

        protected IScenarioComparison ScenarioComparison
        {
            get { return scenarioComparison; }
        }

        protected IDomainProject Project
        {
            get { return project; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return Project.DomainDataSet; }
        }

        private IScenarioComparisonAlternativeTypeReader AlternativeTypeReader
        {
            get { return alternativeTypeReader; }
        }

        /// <summary>
        /// Reads ElementIdAt for indexes 0 to Count-1; an empty table gives an empty collection.
        /// </summary>
        private HmIDCollection GetCurrentElementIDs(IDomainElementEditorModel domainElementEditorModel)
        {
            HmIDCollection elementIds = new HmIDCollection(domainElementEditorModel.Count);
            for (int rowIndex = 0; rowIndex < domainElementEditorModel.Count; rowIndex++)
            {
                elementIds.Add(domainElementEditorModel.ElementIdAt(rowIndex));
            }
            return elementIds;
        }

        #endregion
    }
}
