/*
 * Extends the annotation properties editor with a Boolean AlignTextWithPipes field and ties the
 * other fields' editability to it. While AlignTextWithPipes is true, justification, rotation,
 * leader line and leader arrow are all read-only. While it is false, the leader arrow is editable
 * only when ShowLeaderLine is true.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
  public class CanvasLinkAnnotationPropertiesElementEditorModel : CanvasAnnotationPropertiesElementEditorModel
  {
    public CanvasLinkAnnotationPropertiesElementEditorModel( NumericPresentationManager anpm, object aoElement )
      : base( anpm, aoElement )
    { }

    protected override void InitializeFieldDefinitions()
    {
      // The base fields must exist first, because the name lookups below find them to attach
      // HandleReadOnly.
      base.InitializeFieldDefinitions();

      //AlignTextWithPipes
      IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition( "AlignTextWithPipes", typeof( bool ), string.Empty,
              Unit.None, ChoiceValidaterFactory.Current.None(), "AlignTextWithPipesLabel", string.Empty, string.Empty, true );
      IField field = new ObjectAttributeModel( attributeDefinition, Element, "AlignTextWithPipes" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );

      ( (FieldDefinition)BindingFieldDefinitionNamed( "HorizontalJustification" ) ).ReadOnlyDelegate = HandleReadOnly;
      ( (FieldDefinition)BindingFieldDefinitionNamed( "VerticalJustification" ) ).ReadOnlyDelegate = HandleReadOnly;
      ( (FieldDefinition)BindingFieldDefinitionNamed( "Rotation" ) ).ReadOnlyDelegate = HandleReadOnly;
      ( (FieldDefinition)BindingFieldDefinitionNamed( "ShowLeaderLine" ) ).ReadOnlyDelegate = HandleReadOnly;
    }

    protected override string[] ElementProperties
    {
      get
      {
        // Extends the base list with AlignTextWithPipes as the seventh property.
        return new string[] { "HorizontalJustification", "VerticalJustification", "Rotation", "ShowLeaderLine",
                              "ShowLeaderArrow", "SetAsDefaults", "AlignTextWithPipes" };
      }
    }

    /// <summary>
    /// Example: with alignment on, the arrow is read-only whatever the leader line says; with
    /// alignment off and ShowLeaderLine true, it is editable; with both off, it is read-only.
    /// </summary>
    protected override bool HandleShowLeaderArrowReadOnly( IFieldDefinition fd, int id )
    {
      IBindingFieldDefinition showLeaderLine = BindingFieldDefinitionNamed( "ShowLeaderLine" );
      IBindingFieldDefinition alignTextWithPipes = BindingFieldDefinitionNamed( "AlignTextWithPipes" );
      if ( (bool)alignTextWithPipes.Value )
      {
        return true;
      }
      if ( (bool)showLeaderLine.Value )
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Shared read-only test for the four base fields: they lock whenever AlignTextWithPipes is
    /// true.
    /// </summary>
    private bool HandleReadOnly( IFieldDefinition fd, int id )
    {
      IBindingFieldDefinition alignTextWithPipes = BindingFieldDefinitionNamed( "AlignTextWithPipes" );
      return (bool)alignTextWithPipes.Value;
    }
  }
}
