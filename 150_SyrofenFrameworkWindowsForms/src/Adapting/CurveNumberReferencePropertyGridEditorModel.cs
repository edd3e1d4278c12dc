/*
 * Shows the curve number reference editor in a property grid, pinned to a single library reference
 * id. The type converter attribute lets the grid expand this model into its field definitions.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class CurveNumberReferencePropertyGridEditorModel : CurveNumberReferenceEditorModel, IPropertyGridEditorModel
	{

		#region Constructors

		public CurveNumberReferencePropertyGridEditorModel(int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, int aintLibraryReferenceId, bool aboolReadOnly) : base(aintElementTypeId, amanager, anpm, achannel, aundomanager, project)
		{
			// Clearing first drops any ids the base set, so the model edits exactly this one
			// reference.
			ElementIds.Clear();
			ElementIds.Add(aintLibraryReferenceId);
		}

		#endregion

		#region IPropertyGridEditorModel Members

		/// <summary>
		/// No filtering is done: the model's own FieldDefinitions list comes back as it is, so the
		/// grid shows both fields.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}

		#endregion
	}
}
