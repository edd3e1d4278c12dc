/*
 * Builds the grid model for subarea rows under the SCS curve-number method, placing curve number
 * and connected and unconnected impervious percentage columns after the base's area and cover
 * columns. The cover description cell gains an edit command that opens a modal curve-number
 * library picker. Choosing an entry fills the row's description with the entry's parent label and
 * its curve number with the entry's soil-type value, then commits.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain
{
  /// <summary>
  /// Represents a collection of columns (SubareaCollection) for the EditorForm Datagrid.
  /// </summary>
  public class ScsCNUnitHydrographSubareaCollectionTableEditorModel : SubareaCollectionTableEditorModelBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ScsCNUnitHydrographSubareaCollectionTableEditorModel class.   
    /// </summary>
    /// <param name="aicflm">The ICollectionFieldListManger.</param>
    /// <param name="stringName">The collection name (SubareaCollection by default).</param>
    /// <param name="anpm">The NumericPresentationManager.</param>
    public ScsCNUnitHydrographSubareaCollectionTableEditorModel(
        ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm,
        global::Syrofen.Framework.Adapting.CollectionEventArgs arguments)
      : base(aicflm, stringName, anpm, arguments)
    {
    }
    #endregion Constructors

    #region Protected members


    #region Methods

    /// <summary>
    /// Initializes the domain field definitions.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField fld = null;
      // Base definitions must come first because the cover description definition is fetched by
      // name right after.
      base.InitializeFieldDefinitions();

      // The delegate runs only when the command is invoked, so the ScsCN definition added further
      // down already exists when it is looked up.
      FieldDefinitionNamed("SubareaCollection_CoverDescription").ExtraEditCommands.Add(
        new CommandItem("edit", new SimpleCommand(delegate()
          {
            // The picker opens on the CnLibrary library and is restricted to curve-number detail
            // nodes.
            var engineeringLibrariesForm =
              new global::Syrofen.StormSewer.Forms.EngineeringLibraries.StormSewerEngineeringLibrariesForm(
                CollectionArguments.ApplicationModel, true, "CnLibrary",
                new[] { global::Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.CurveNumberDetail });

            engineeringLibrariesForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            try
            {
              // Execution waits here until the modal form closes; a cancel or a null selection
              // leaves the row untouched.
              engineeringLibrariesForm.ShowDialog(CollectionArguments.ApplicationModel.UserInterface.OwnerWindow, false);

              if (engineeringLibrariesForm.DialogResult == System.Windows.Forms.DialogResult.OK && 
                engineeringLibrariesForm.SelectedEngineeringElement != null)
              {
                IEngineeringReference selectedElement = 
                  (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;

                // With no current row (Position below 0), a new row is appended to receive the
                // values; otherwise the current row is overwritten.
                int pos = -1;
                if (Position < 0)
                {
                  pos = AddNew();
                }
                else
                {
                  pos = Position;
                }


                IPositioningFieldDefinition description =
                  (IPositioningFieldDefinition)FieldDefinitionNamed("SubareaCollection_CoverDescription");

                IPositioningFieldDefinition scsCn =
                  (IPositioningFieldDefinition)BindingFieldDefinitionNamed("SubareaCollection_ScsCN");

                // The description takes the Label of the selected entry's parent element, read
                // through the manager's modeling element field at ParentID.
                IField parentLabelfld = selectedElement.Manager.ModelingElementField("Label");
                string parentLabel = (string)parentLabelfld.GetValue(selectedElement.ParentID);
                description.SetValueAt(pos, parentLabel);

                // The curve number comes from the entry's own soil-type value, keyed by its Id.
                IField scsCnFld = selectedElement.EngineeringReferenceField("HmiCnLibrarySoilTypeValue");
                scsCn.SetValueAt(pos, scsCnFld.GetValue(selectedElement.Id));

                // Commit persists both cell edits, including any row just created by AddNew.
                Commit();
              }
            }
            finally
            {
              // The finally disposes the form whether or not the dialog or the writes throw.
              if (engineeringLibrariesForm != null && !engineeringLibrariesForm.IsDisposed)
              {
                engineeringLibrariesForm.Dispose();
              }
            }
          }))
	    );


      // Each unitized definition starts at the domain field's default value and formats numbers
      // with the presenter named by the field type.
      fld = CollectionFieldListManager.Field("SubareaCollection_RunoffCoefficient");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));

      fld = CollectionFieldListManager.Field("SubareaCollection_ScsCN");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));

      fld = CollectionFieldListManager.Field("SubareaCollection_PercentConnectedImperviousArea");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));

      fld = CollectionFieldListManager.Field("SubareaCollection_PercentUnconnectedImperviousArea");
      FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, fld, fld.Name, ((IEditField)fld).DefaultValue,
        this.NumericPresentationManager[((global::Syrofen.Domain.IDomainField)fld).FieldType.NumericFormatterName]));
    }

    /// <summary>
    /// Initializes the column definitions.
    /// </summary>
    protected override void InitializeColumnDefinitions()
    {
      // The base adds percent of total, area outside alternative mode, and cover description;
      // these three columns follow in that order, each 15 wide.
      base.InitializeColumnDefinitions();

      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_ScsCN"), 15));

      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_PercentConnectedImperviousArea"), 15));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SubareaCollection_PercentUnconnectedImperviousArea"), 15));
    }

    #endregion Methods
    #endregion Protected members
  }
}
