/*
 * Shows hydrograph sets as a list with a single Label column. The base constructor first builds
 * the field definitions and both table models. This constructor then replaces the columns and sets
 * Position from the given id. New elements get an untitled label built from localized base text,
 * and every item uses image 0.
 */
#region using directives

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SWMMRTKUnitHydrographListViewEditorModel : SWMMRTKUnitHydrographEditorModel
	{
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the SWMMRTKUnitHydrographListViewEditorModel class.
        /// </summary>
        public SWMMRTKUnitHydrographListViewEditorModel(
            int id, IModelingElementManager amanager, 
			NumericPresentationManager anpm,
			SupportElementEventChannel achannel,
			UndoManager aundomanager,
			IApplicationModel applicationModel)
			: base(amanager, anpm, achannel, aundomanager, applicationModel)
		{
            // Must come after the base constructor, because the Label column looks up a field
            // definition that the base added.
            InitializeColumnDefinitions();

            Position = InitializePositionFromID(id);  
        }
        #endregion

        #region Abstract method implementation

        /// <summary>
		/// Creates the default list column.
		/// </summary>
        protected override void InitializeColumnDefinitions()
        {
			// Clearing keeps only the Label column, which is 25 characters wide.
			ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
        }

		protected override string NextElementLabel()
		{
			// Passing Manager lets the library check the labels already in use.
			return (UntitledNameLibrary.NewElementLabel(TextManager.Current["SWMMRTKUnitHydrographLabel"], Manager));
		}

		#endregion

		#region Non-domain specific methods
		public override int GetIndexOfImageAt(int aposition)
		{
			// All items use the same image, the image at index 0.
			return 0;
		}

		#endregion

    }
}
