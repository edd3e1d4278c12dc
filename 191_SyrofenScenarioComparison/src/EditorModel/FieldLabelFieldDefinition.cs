/*
 * Column definition for a comparison report that shows, in each row, the label of the field type
 * at that row's position. Row i reads field type i of the list given at construction, and
 * subclasses reuse that list to show other details of the same row.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel
{
   public class FieldLabelFieldDefinition: FieldDefinition  
   {
		#region Private Data Members
		private   IEditorModel        editorModel;
      private FieldTypeCollection fieldTypeList;
		#endregion

 		#region Public Constructors
      public FieldLabelFieldDefinition(IElementEditorModel editorModel, IAttributeDefinition field, FieldTypeCollection fieldTypeList)
         :base(field)
		{
         this.editorModel = editorModel;
         this.fieldTypeList = fieldTypeList;
		}
		#endregion

		#region Public Methods 
      public override object GetValueAt (int aposition)
      {
         return this.fieldTypeList[aposition].Label;
      }
		#endregion

		#region Protected Properties
		protected IEditorModel FieldDefinitionEditorModel
		{
		   get { return editorModel; }
		}
      protected FieldTypeCollection FieldTypeList
      {
         get {return fieldTypeList;}
      }
     	/// <summary>
     	/// Requires the editor model to be an ElementEditorModelBase; any other model makes this
     	/// cast throw.
     	/// </summary>
     	protected NumericPresentationManager NumericPresentationManager
		{
			get {return ((ElementEditorModelBase)FieldDefinitionEditorModel).NumericPresentationManager;}
		}
		#endregion	
   }
}
