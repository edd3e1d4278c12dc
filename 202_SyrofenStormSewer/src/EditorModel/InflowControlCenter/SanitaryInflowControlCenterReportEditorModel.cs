/*
 * Builds a read-only report of sanitary inflows, with one report generator for each element in a
 * sorted list of element IDs. The constructor sorts the IDs and sets the position to 0. NewReport
 * then walks the IDs in order and moves Position to each index, so position-based members such as
 * ElementLabel return that element's data during the walk. Each generator gets an element details
 * section with ID and label, and a table section built from the element's InflowList collection in
 * the InfiltrationAndInflow group. AllowNew, AllowEdit and AllowRemove always return false, so
 * this model can only be read.
 */
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    public class SanitaryInflowControlCenterReportEditorModel : DomainElementEditorModelBase, IReportEditorModel
    {
        #region Construction
        public SanitaryInflowControlCenterReportEditorModel( HmIDCollection ids, int elementTypeID, IModelingElementManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager, IDomainProject project )
            : base( "SanitaryInflowControlCenterReportEditorModel", elementTypeID, manager, npm, channel, undoManager, project )
        {
            // The caller's collection is kept and then sorted in place, so the caller sees its own
            // list reordered. Sorting puts the report pages in ascending ID order.
            ElementIds = ids;
            ElementIds.Sort();
            Position = 0;
        }
        #endregion

        #region Public methods
        public IList ReportFieldDefinitions()
        {
            return FieldDefinitions;
        }

        public ReportGeneratorCollection NewReport()
        {
            // Capacity is the element count, because exactly one generator is added per ID.
            ReportGeneratorCollection rgc = new ReportGeneratorCollection( ElementIds.Count );
            // The title text ICC_ReportTitle gets one argument: the localized name of this model's
            // element type.
            rgc.Label = Syrofen.Support.Support.TextManager.Current[ "ICC_ReportTitle", new string [] { Syrofen.Support.Support.TextManager.Current [ Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName( ElementTypeID ) ] } ];

            for ( int i = 0; i < ElementIds.Count; i++ )
            {
                int elementID = ElementIds [ i ];
                // Kept equal to the loop index so that any position-based lookup during this pass
                // resolves to the current element.
                Position = i;
                // The invariant culture keeps generator names such as "InflowControlCenter0" and
                // "InflowControlCenter1" the same under every locale.
                IReportGenerator rg = new XtraReportGenerator( "InflowControlCenter" + i.ToString( CultureInfo.InvariantCulture ), string.Empty, 0, elementID );
                IReportSection rs = new XtraReportSection( "ElementDetailsSection", Syrofen.Support.Support.TextManager.Current [ "ElementDetailsSection" ], rg );
                rs.FieldDefinitions.Add( FieldDefinitionNamed( "ElementID" ) );
                rs.FieldDefinitions.Add( FieldDefinitionNamed( "Label" ) );
                // The section is bound to the element ID given to the generator, not to the
                // model's current position.
                rs.UsePosition = false;
                rg.ReportSections.Add( rs );

                IField field = ((IDomainElementManager)Manager).DomainElementField( "InflowList", "InfiltrationAndInflow" );
                // Built fresh for each element with ParentPosition set to i, so the table lists
                // only this element's inflows. It uses SanitaryInflowCollectionTableEditorModel,
                // while the field definition in InitializeFieldDefinitions uses
                // SanitaryInflowCollectionDataTableEditorModel.
                SanitaryInflowCollectionFieldDefinition siflfd = new SanitaryInflowCollectionFieldDefinition( field.Name, typeof( SanitaryInflowCollectionTableEditorModel ), this, NumericPresentationManager, field, field.Name, Project, new CollectionEventArgs( Project.ProjectManager.ApplicationModel ) );
                siflfd.ParentPosition = i;
                ITableReportSection trs = new XtraReportEnumeratedCollectionSection( "InflowList", Syrofen.Support.Support.TextManager.Current [ "InflowList" ], rg, siflfd );
                trs.AddPageBreak = false;
                trs.DisplayGroupHeader = true;
                trs.UseBorders = false;
                // Column widths are given in characters, and the table is not wrapped, has no
                // borders and starts no new page.
                trs.UseColumnWidthInCharacters = true;
                trs.UseGroupHeader = true;
                trs.WrapTable = false;
                trs.UsePosition = false;
                rg.ReportSections.Add( trs );

                rgc.Add( rg );
            }
            return rgc;
        }
        #endregion

        #region Public properties
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The report type key is the model name passed to the base constructor,
        /// "SanitaryInflowControlCenterReportEditorModel".
        /// </summary>
        public string ReportTypeKey
        {
            get
            {
                return Name;
            }
        }

        public string ElementLabel
        {
            get
            {
                // Reads the label of the element at the current Position, so the result changes as
                // NewReport moves Position.
                IField @field = Manager.ModelingElementField( "Label" );
                return (string)@field.GetValue( ElementIdAt( Position ) );
            }
        }

        #endregion
        #region Protected methods
        protected override void InitializeElementIds()
        {
            // Starts with an empty collection; the constructor later assigns the caller's IDs to
            // ElementIds.
            ElementIds = new HmIDCollection();
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            field = Manager.ModelingElementField( "ElementID" );
            FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 0 ) );
            field = Manager.ModelingElementField( "Label" );
            // The label definition's default comes from the label field itself, while the ID
            // definition uses 0.
            FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, ((IEditField)field).DefaultValue ) );
            field = ((IDomainElementManager)Manager).DomainElementField( "InflowList", "InfiltrationAndInflow" );
            FieldDefinitions.Add( new SanitaryInflowCollectionFieldDefinition( field.Name, typeof( SanitaryInflowCollectionDataTableEditorModel ), this, this.NumericPresentationManager, field, field.Name, Project, new CollectionEventArgs( Project.ProjectManager.ApplicationModel ) ) );
        }
        #endregion
    }
}
