/*
 * Declares a storm sewer collection table editor model whose field and column initialization
 * overrides are both empty, so this class registers no field definitions and no columns of its
 * own. Its constructor passes the field list manager, name and numeric presentation manager
 * straight to StormSewerCollectionElementTableEditorModelBase, and all remaining behaviour is
 * inherited from that base.
 */
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	# region -- class GVFConduitProfileCollectionTableEditorModel --

	/// <summary>
	/// GVFConduitProfileCollectionTableEditorModel model implementation.
	/// </summary>
	public class GVFConduitProfileCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region Constructors

		/// <summary>
		/// GVFConduitProfileCollectionTableEditorModel constructor
		/// </summary>
		public GVFConduitProfileCollectionTableEditorModel( ICollectionFieldListManager aicflm,
			string stringName, NumericPresentationManager anpm )
			: base( aicflm, stringName, anpm )
		{
		}
		# endregion Constructors

		# region Overrides

		# region InitializeFieldDefinitions

		/// <summary>
		/// Adds no field definitions; unlike the other models here, it neither clears nor fills the
		/// list.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
		}
		# endregion InitializeFieldDefinitions

		#region InitializeColumnDefinitions
		
		/// <summary>
		/// Adds no column definitions, so this class contributes no columns.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
		}
		# endregion InitializeColumnDefinitions
		
		# endregion overrides
	}
	#endregion GVFConduitProfileCollectionTableEditorModel
}
