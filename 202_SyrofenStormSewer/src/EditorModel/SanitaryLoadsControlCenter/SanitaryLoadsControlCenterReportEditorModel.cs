/*
 * Builds printable sanitary load reports for a set of elements. Each element gets one report
 * generator with two sections: an element detail section showing ElementID and Label, and an
 * enumerated collection section that renders the element's sanitary loads through a
 * SanitaryLoadsCollectionTableEditorModel. The sanitary loads field comes from the element's
 * domain field, or, when the model was built for an alternative, from the sanitary loading
 * alternative with the given id. The model is read-only. NewReport moves Position through the
 * elements as it goes, and ElementLabel reads at Position.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter
{
    public class SanitaryLoadsControlCenterReportEditorModel : DomainElementEditorModelBase
    {
        private IApplicationModel m_applicationModel = null;
        private bool m_boolIsAlternative = false;
        private int m_intAlternativeID;
        
        /// <summary>
        /// Stores the alternative flags and the application model before calling
        /// InitializeFieldDefinitions, which reads all three; setting them afterwards would pick
        /// the wrong sanitary loads field or skip the definitions entirely.
        /// </summary>
        public SanitaryLoadsControlCenterReportEditorModel(HmIDCollection ids, int elementTypeID,
                IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel,
                    UndoManager undoManager, IDomainProject project, IApplicationModel aapplicationModel, bool isAlternative, int alternativeID)
            : base("SanitaryInflowControlCenterReportEditorModel", elementTypeID, manager, npm, channel, undoManager, project)
        {

            m_boolIsAlternative = isAlternative;
            m_intAlternativeID = alternativeID;

            // Sorting sets the report order to ascending id order, and Position starts at the
            // first element.
            ElementIds = ids;
            ElementIds.Sort();
            Position = 0;

            m_applicationModel = aapplicationModel;

            InitializeFieldDefinitions();
        }

        /// <summary>
        /// Returns the live FieldDefinitions list, not a copy.
        /// </summary>
        public IList ReportFieldDefinitions()
        {
            return FieldDefinitions;
        }

        public ReportGeneratorCollection NewReport()
        {
            // The collection is sized for one generator per element, and its label fills the
            // report title text with the localized element type name.
            ReportGeneratorCollection reportGeneratorCollection =
                        new ReportGeneratorCollection(ElementIds.Count);
            reportGeneratorCollection.Label = TextManager.Current["SanitaryLoadsReportTitle", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID)]];

            for (int i = 0; i < ElementIds.Count; i++)
            {
                int eid = ElementIds[i];
                // Keeps Position on the element being reported. After the loop, Position stays at
                // the last index, so ElementLabel then reads the last element.
                Position = i;

                // The index suffix makes each generator name unique and independent of culture;
                // for example, i = 3 gives "SanitaryLoadsReportTitle3".
                IReportGenerator ReportGenerator = new XtraReportGenerator("SanitaryLoadsReportTitle" + i.ToString(CultureInfo.InvariantCulture), string.Empty, 0, eid);
                IReportSection elementReportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], ReportGenerator);
                //add field definitions we want to include to the section
                elementReportSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
                elementReportSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
                elementReportSection.UsePosition = false;
                ReportGenerator.ReportSections.Add(elementReportSection);

                //find enumerated collection field
                IField sanitaryLoadsCollectionField = null;

                // Repeats the field choice made in InitializeFieldDefinitions, so the report and
                // the field definitions read the same sanitary loads field.
                if (!IsAlternative)
                {
                    sanitaryLoadsCollectionField = ((IDomainElementManager)Manager).DomainElementField("SanitaryLoads", "SanitaryLoading");
                }
                else
                {
                    sanitaryLoadsCollectionField = Manager.DomainDataSet.FieldManager.AlternativeField("SanitaryLoads", (int)AlternativeType.SanitaryLoadingAlternative,
                                                             ((IDomainElementManager)Manager).DomainElementType().Id, AlternativeID);
                }
                //add single child field def for child model wrapper which holds the enumerated collection field
                SanitaryLoadsCollectionFieldDefinition sanitaryLoadsCollectionFieldDefinition = new SanitaryLoadsCollectionFieldDefinition(
                sanitaryLoadsCollectionField.Name, typeof(SanitaryLoadsCollectionTableEditorModel), this, NumericPresentationManager,
                sanitaryLoadsCollectionField, sanitaryLoadsCollectionField.Name, Project, new CollectionEventArgs(Project.ProjectManager.ApplicationModel));

                //remember which element we are for later
                sanitaryLoadsCollectionFieldDefinition.ParentPosition = i;

                // Since ParentPosition is i, GetValueAt(i) yields the child table model for this
                // element's sanitary loads, and that model becomes the data source for the section
                // below.
                ITableEditorModel childEditorModel =
                    (ITableEditorModel)sanitaryLoadsCollectionFieldDefinition.GetValueAt(i);

                ITableReportSection enumeratededCollectionReportSection =
                    new XtraReportEnumeratedCollectionSection("SanitaryLoads", TextManager.Current["SanitaryLoads"],
                                                              ReportGenerator, childEditorModel);
                // The section is laid out with a group header, no borders, no wrapping, no page
                // break and widths measured in characters.
                enumeratededCollectionReportSection.AddPageBreak = false;
                enumeratededCollectionReportSection.DisplayGroupHeader = true;
                enumeratededCollectionReportSection.UseBorders = false;
                enumeratededCollectionReportSection.UseColumnWidthInCharacters = true;
                enumeratededCollectionReportSection.UseGroupHeader = true;
                enumeratededCollectionReportSection.WrapTable = false;
                enumeratededCollectionReportSection.UsePosition = false;
                ReportGenerator.ReportSections.Add(enumeratededCollectionReportSection);
                reportGeneratorCollection.Add(ReportGenerator);
            }
            return reportGeneratorCollection;
        }

        /// <summary>
        /// All three Allow properties return false, so the report model never adds, edits or
        /// removes elements.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// Uses the name the base class holds as the key for this report type.
        /// </summary>
        public string ReportTypeKey
        {
            get { return Name; }
        }

        /// <summary>
        /// Reads the Label field for the element at the current Position, which NewReport moves as
        /// it runs.
        /// </summary>
        public string ElementLabel
        {
            get
            {
                IField LabelField = Manager.ModelingElementField("Label");
                return (string)LabelField.GetValue(ElementIdAt(Position));
            }
        }

        /// <summary>
        /// Starts with an empty collection; the constructor then assigns the caller's ids over it.
        /// </summary>
        protected override void InitializeElementIds()
        {
            ElementIds = new HmIDCollection();
        }

        protected override void InitializeFieldDefinitions()
        {
            // Without an application model, no definitions are added.
            if (ApplicationModel == null)
            {
                return;
            }

            // ElementID is added with 0, while Label uses the edit field's DefaultValue; this
            // requires the Label field to implement IEditField.
            IField field = Manager.ModelingElementField("ElementID");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));

            if (!IsAlternative)
            {
                field = ((IDomainElementManager)Manager).DomainElementField("SanitaryLoads", "SanitaryLoading");
            }
            else
            {
                field = Manager.DomainDataSet.FieldManager.AlternativeField("SanitaryLoads", (int)AlternativeType.SanitaryLoadingAlternative, ((IDomainElementManager)Manager).DomainElementType().Id, AlternativeID);
            }
            // The third definition wraps the sanitary loads collection so that it can yield a
            // child table model for each element.
            FieldDefinitions.Add(new SanitaryLoadsCollectionFieldDefinition(field.Name, typeof(SanitaryLoadsCollectionTableEditorModel), this, NumericPresentationManager,
                field, field.Name, Project, new CollectionEventArgs(Project.ProjectManager.ApplicationModel)));                

        }

        #region MEMBER VARIABLES
        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        private bool IsAlternative
        {
            get { return m_boolIsAlternative; }
        }

        private int AlternativeID
        {
            get { return m_intAlternativeID; }
        }
        #endregion
    }
}
