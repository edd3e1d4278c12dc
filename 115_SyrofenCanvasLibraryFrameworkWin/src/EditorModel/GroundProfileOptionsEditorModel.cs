/*
 * Edits the single ElevationDataType setting of ground profile options through a pick-only list.
 * InitializeFieldDefinitions binds the field to the element's ElevationDataType property with
 * Automatic as the default. The choices delegate supplies two enum values with localized labels.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
  public class GroundProfileOptionsEditorModel : SingleElementEditorModelBase
  {
    public GroundProfileOptionsEditorModel(NumericPresentationManager anpm, object aoElement)
      : base("GroundProfileOptionsEditorModel", anpm, aoElement)
    { }

    protected override void InitializeFieldDefinitions()
    {
      IAttributeDefinition attributeDefinition = null;
      IField field = null;

      attributeDefinition = new DisconnectedAttributeDefinition( "ElevationDataType", typeof( ElevationDataType ), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "GroundProfileOptions_ElevationDataType", string.Empty, string.Empty, ElevationDataType.Automatic );
      field = new ObjectAttributeModel( attributeDefinition, Element, "ElevationDataType" );
      // Each entry's Key text is displayed while its Value, an ElevationDataType, is stored;
      // PickOnly prevents values outside the list.
      FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember = "Value";
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly = true;
      ( (ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = HandleElevationDataType;
    }

    protected override string[] ElementProperties
    {
      get {
        // Exposes just ElevationDataType, matching the one field built above.
        return new string[] {"ElevationDataType"};
      }
    }

    /// <summary>
    /// Returns ElevationDataType field choices.
    /// </summary>
    private IList HandleElevationDataType( IFieldDefinition fd, int id )
    {
      // Rebuilt on every call, with Automatic listed first and then GroundElevationDepthCurve;
      // only these two members are offered.
      System.Collections.IList retval = new System.Collections.ArrayList();
      retval.Add( new DictionaryEntryEx( TextManager.Current["ElevationDataType_Automatic"], ElevationDataType.Automatic ) );
      retval.Add( new DictionaryEntryEx( TextManager.Current["ElevationDataType_GroundElevationDepthCurve"], ElevationDataType.GroundElevationDepthCurve ) );
      return retval;
    }
  }
}
