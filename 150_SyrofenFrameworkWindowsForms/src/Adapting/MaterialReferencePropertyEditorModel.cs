/*
 * Two property grid models, each narrowing its editor model base to a single library reference.
 * The constructors pass every other argument to the base and then replace the base's element ids
 * with the one given id. The field list they give the grid is the base's full list, with nothing
 * filtered out.
 */
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// One material library reference in the engineering library dialog's property grid.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class MaterialReferencePropertyEditorModel : MaterialReferenceElementEditorModel, IPropertyGridEditorModel
	{
		public MaterialReferencePropertyEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, int aintLibraryReferenceId, bool isReadOnly)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, isReadOnly)
		{
			// The grid shows only the one chosen library entry.
			ElementIds.Clear();
			ElementIds.Add(aintLibraryReferenceId);
		}

		/// <summary>
		/// Returns the base's FieldDefinitions list itself, so the grid sees every field and any
		/// later change to that list.
		/// </summary>
		public IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
	}

	/// <summary>
	/// One minor loss library reference in the engineering library dialog's property grid.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class MinorLossReferencePropertyEditorModel : MinorLossReferenceElementEditorModel, IPropertyGridEditorModel
	{
		public MinorLossReferencePropertyEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project, int aintLibraryReferenceId, bool isReadOnly)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, project, isReadOnly)
		{
			// Clearing first leaves the given reference as the only id, whatever the base
			// constructor put in the list.
			ElementIds.Clear();
			ElementIds.Add(aintLibraryReferenceId);
		}

		public IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
	}
}
