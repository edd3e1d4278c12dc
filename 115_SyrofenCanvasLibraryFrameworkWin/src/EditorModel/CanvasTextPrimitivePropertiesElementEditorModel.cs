/*
 * Builds the editor for a text primitive's properties: a Text field, two pick-only justification
 * lists and a rotation value in degrees. InitializeFieldDefinitions creates the four fields
 * against the element and keeps a reference to the Text field so its read-only state can be
 * changed later. The two choice delegates supply localized labels paired with integer codes 0 to
 * 2. Text editing is locked or unlocked by the isTextEditable constructor argument, which is
 * applied both when the Text field is created and again in the constructor body.
 */
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
  public class CanvasTextPrimitivePropertiesElementEditorModel : SingleElementEditorModelBase
  {
    public CanvasTextPrimitivePropertiesElementEditorModel( NumericPresentationManager numericPresentationManager, CanvasTextPrimitivePropertiesElement element, bool isTextEditable )
        : base( "CanvasTextPrimitivePropertiesElementEditorModel", numericPresentationManager, element )
    {
      // Field initialization may already have run at this point with m_isTextEditable still false,
      // so the Text field's read-only flag is set again from the argument; the null check covers a
      // Text field that has not been built yet.
      m_isTextEditable = isTextEditable;
      if (TextFieldDefinition != null)
      {
        TextFieldDefinition.ReadOnly = !isTextEditable;
      }
    }

    public bool IsTextEditable
    {
      get { return m_isTextEditable; }
    }

    protected override string[] ElementProperties
    {
      get
      {
        // Names the element properties this editor exposes, in the same order as the fields built
        // below.
        return new string[] {"Text",
                               "HorizontalJustification", 
                               "VerticalJustification", 
                               "Rotation"};
      }
    }

    protected override void InitializeFieldDefinitions()
    {
      //Text
      IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition( "Text", typeof( string ), string.Empty,
              Unit.None, ChoiceValidaterFactory.Current.None(), "TextLabel", string.Empty, string.Empty, string.Empty );
      IField field = new ObjectAttributeModel( attributeDefinition, Element, "Text" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
      ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = !IsTextEditable;
      // Kept so the constructor can change the Text field's read-only state without searching the
      // list.
      TextFieldDefinition = (FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];


      //HorizontalJustification
      attributeDefinition = new DisconnectedAttributeDefinition( "HorizontalJustification", typeof( int ), string.Empty,
              Unit.None, ChoiceValidaterFactory.Current.None(), "HorizontalJustificationLabel", string.Empty, string.Empty, 0 );
      field = new ObjectAttributeModel( attributeDefinition, Element, "HorizontalJustification" );
      // The list shows each choice's localized Key and stores its integer Value; PickOnly limits
      // input to the listed entries.
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = GetHorizontalJustificationChoices;

      //VerticalJustification
      attributeDefinition = new DisconnectedAttributeDefinition( "VerticalJustification", typeof( int ), string.Empty,
              Unit.None, ChoiceValidaterFactory.Current.None(), "VerticalJustificationLabel", string.Empty, string.Empty, 0 );
      field = new ObjectAttributeModel( attributeDefinition, Element, "VerticalJustification" );
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = GetVerticalJustificationChoices;

      //Rotation

      attributeDefinition = new DisconnectedAttributeDefinition( "Rotation", typeof( double ),
              StandardNumericFormatters.Length0.ToString().ToLowerInvariant(), Unit.AngleDegrees, ChoiceValidaterFactory.Current.None(), "RotationLabel", string.Empty, string.Empty, 0d );
      // Rotation is shown with the lower-cased Length0 formatter name, in degrees, starting from
      // 0.
      field = new ObjectAttributeModel( attributeDefinition, Element, "Rotation" );
      FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
    }

    private FieldDefinition TextFieldDefinition
    {
      get { return m_textFieldDefinition; }
      set { m_textFieldDefinition = value; }
    }

    /// <summary>
    /// Horizontal codes: 0 left, 1 center, 2 right; the list is built anew on each call, so the
    /// labels follow the current TextManager.
    /// </summary>
    private System.Collections.IList GetHorizontalJustificationChoices( IFieldDefinition fieldDefinition, int id )
    {
      System.Collections.IList retval = new System.Collections.ArrayList();
      retval.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Left"], 0 ) );
      retval.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Center"], 1 ) );
      retval.Add( new DictionaryEntryEx( TextManager.Current["HorizontalJustification_Right"], 2 ) );
      return retval;
    }

    /// <summary>
    /// Vertical codes run from the bottom up: 0 bottom, 1 middle, 2 top.
    /// </summary>
    private System.Collections.IList GetVerticalJustificationChoices( IFieldDefinition fieldDefinition, int id )
    {
      System.Collections.IList retval = new System.Collections.ArrayList();
      retval.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Bottom"], 0 ) );
      retval.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Middle"], 1 ) );
      retval.Add( new DictionaryEntryEx( TextManager.Current["VerticalJustification_Top"], 2 ) );
      return retval;
    }

    private bool m_isTextEditable;
    private FieldDefinition m_textFieldDefinition;
  }
}
