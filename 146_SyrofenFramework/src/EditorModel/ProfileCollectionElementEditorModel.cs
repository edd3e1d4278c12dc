/*
 * Read-only table listing the IDs of an HmIDCollection in two columns, element ID and label. The
 * constructor first registers three field definitions: Label, ElementID and
 * SelectionSetElementIDs, which holds the raw IDs and is not shown as a column. It then adds the
 * columns, which look those fields up by name. The label and ID definitions read each row's ID
 * back from SelectionSetElementIDs, and ResetEditorModel swaps a new collection into both that
 * holder and the base model. Removal stays off until ResetAllowRemove(true) is called.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
    public class ProfileCollectionElementEditorModel : HmIDCollectionReadOnlyTableEditorModelBase
    {
        /// <summary>
        /// Stays false until the constructor body sets it. While it is false the Initialize
        /// overrides add nothing, so no definitions are registered before the field delegate is
        /// assigned.
        /// </summary>
        private bool m_initialized;
        private FieldDelegate m_domainElementFieldDelegate;
        private bool m_boolAllowRemove;

        public ProfileCollectionElementEditorModel(HmIDCollection ahmIdCollection, FieldDelegate adomainElementFieldDelegate, string aname)
            : base(ahmIdCollection, aname)
        {
            m_domainElementFieldDelegate = adomainElementFieldDelegate;
            // Must be set before the two Initialize calls below, which otherwise do nothing. Field
            // definitions must be added before columns, because columns resolve their fields by
            // name.
            Initialized = true;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();   
        }

        public override void ResetEditorModel(object amanager)
        {
            // The argument must be an HmIDCollection. The ID holder is reset first so that rows
            // read IDs from the new collection, and then the base model is reset.
            HmIDCollection hmiListOfID = (HmIDCollection)amanager;
            ((HmIDReadOnlyFieldDefinition)FieldDefinitionNamed("SelectionSetElementIDs")).ResetCollection(hmiListOfID);
            base.ResetEditorModel(hmiListOfID);
        }
        public void ResetAllowRemove(bool aboolAllowRemove)
        {
            m_boolAllowRemove = aboolAllowRemove;
        }

        #region ITableEditorModel Members

        public override bool SupportsSorting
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
                return m_boolAllowRemove;
            }
        }

        #endregion ITableEditorModel Members

        #region IBatchEditorModel Members

        /// <summary>
        /// The batch-edit hooks do nothing; this model takes no edits to commit or roll back.
        /// </summary>
        public override void EndEdit()
        {

        }

        public override void CancelEdit()
        {

        }

        public override void BeginEdit()
        {

        }

        #endregion IBatchEditorModel Members

        #region HmtBaseTableEditorModel Methods
        protected override void InitializeFieldDefinitions()
        {
            if (this.Initialized)
            { 
                ProfileLabelFieldDefinition fdDomainElementLabel = new ProfileLabelFieldDefinition(this, DomainElementFieldDelegate, "Label");
                FieldDefinitions.Add(fdDomainElementLabel);

                ProfileIDFieldDefinition fdDomainElementID = new ProfileIDFieldDefinition(this);
                FieldDefinitions.Add(fdDomainElementID);
                // Holds the raw element IDs. Both other definitions find it by the name
                // "SelectionSetElementIDs", so that name must match theirs.
                HmIDReadOnlyFieldDefinition fdSelectionSetElementIDs = new HmIDReadOnlyFieldDefinition(HmIDCollection, "SelectionSetElementIDs", string.Empty, string.Empty);
                FieldDefinitions.Add(fdSelectionSetElementIDs);
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (this.Initialized)
            { 
                // Columns are 15 and 25 wide; ElementID is left-aligned and the label column uses
                // the default alignment.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 15, ColumnDefinitionHorizontalAlignment.Left));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
            }
        }
        #endregion HmtBaseTableEditorModel Methods

        #region Propeties
        private bool Initialized
        {
            get { return m_initialized; }
            set { m_initialized = value; }
        }

        private FieldDelegate DomainElementFieldDelegate
        {
            get { return m_domainElementFieldDelegate; }
        }
        #endregion Properties
    }
}
