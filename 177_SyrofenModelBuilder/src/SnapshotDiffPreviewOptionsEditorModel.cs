/*
 * Edits a single options element whose only exposed property is the modified-state colour.
 * BeginEdit snapshots the listed properties of the current element. CancelEdit writes that
 * snapshot back and EndEdit discards it, so each cancel needs a BeginEdit before it. The field
 * definitions bind one colour editor to the element's SnapshotModifiedColor attribute.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.ModelBuilder
{
  public class SnapshotDiffPreviewOptionsEditorModel : SingleElementEditorModelBase
  {
    private PropertyMap m_propertymapBefore;

    public SnapshotDiffPreviewOptionsEditorModel(object aoElement, NumericPresentationManager npm)
      : base("SnapshotDiffPreviewOptionsEditorModel", npm, aoElement)
    {
    }

    #region IUndoableEditorModel Members

    public override void BeginEdit()
    {
      // The snapshot covers only the names in ElementProperties, so any property not listed there
      // is not restored by CancelEdit.
      this.m_propertymapBefore = new PropertyMap(ElementProperties);
      this.m_propertymapBefore.GetFrom(this.ElementAt(this.Position));
    }

    public override void CancelEdit()
    {
      // Throws a NullReferenceException if called without a preceding BeginEdit or after EndEdit,
      // because the snapshot is null then.
      this.m_propertymapBefore.RestoreTo(Element);
      this.m_propertymapBefore = null;
    }

    public override void EndEdit()
    {
      this.m_propertymapBefore = null;
    }

    #endregion

    #region Properties
    public SnapshotDiffPreviewOptionsElement SnapshotDiffPreviewOptions
    {
      get
      {
        return Element as SnapshotDiffPreviewOptionsElement;
      }
    }

    #endregion

    protected override void InitializeFieldDefinitions()
    {
      IAttributeDefinition model = null;
      IField controlModel = null;
      // Describes the colour as a unitless attribute with no choice restriction and the default
      // DrawingColor as its default value.
      model = new DisconnectedAttributeDefinition(SnapshotDiffPreviewFieldNames.SnapshotModifiedColor, typeof(DrawingColor), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), SnapshotDiffPreviewLabelKeys.SnapshotModifiedColor, string.Empty, string.Empty, default(DrawingColor));
      controlModel = new ObjectAttributeModel(model, Element, model.Name);
      FieldDefinitions.Add(new ColorFieldDefinition(ColorDisplayFormat.DrawingColor, this, controlModel, controlModel.Name));
    }

    /// <summary>
    /// Must list exactly the properties the editor changes, or cancelling leaves some edits in
    /// place.
    /// </summary>
    protected override string[] ElementProperties
    {
      get
      {
        return new string[] { SnapshotDiffPreviewFieldNames.SnapshotModifiedColor };
      }
    }
  }
}
