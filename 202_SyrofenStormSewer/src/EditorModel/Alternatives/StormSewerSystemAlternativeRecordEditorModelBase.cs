/*
 * Abstract base for editors that show one system-alternative record. The constructor adds the
 * alternative's id to a freshly made empty element list and then sets the starting position.
 * Records can be edited, but none can be added or removed. Subclasses can hook each field's
 * read-only check through an overridable handler.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
	public abstract class StormSewerSystemAlternativeRecordEditorModelBase : SystemAlternativeRecordEditorModelBase
	{
		public StormSewerSystemAlternativeRecordEditorModelBase(string astringName, IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, IApplicationModel aapplicationmodel, int aintPosition)
			: base(astringName, amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
		{
			// The id goes in after the base constructor, so positioning then finds this one
			// element.
			ElementIds.Add(aalternative.Id);
			this.InitializePosition();
		}

		#region overrides
		public override bool AllowNew
		{
			get { return false; }
		}
		public override bool AllowEdit
		{
			get { return true; }
		}
		public override bool AllowRemove
		{
			get { return false; }
		}

		/// <summary>
		/// Starts with an empty list and no element lookup, so the constructor alone decides the
		/// contents.
		/// </summary>
		protected override void InitializeElementIds()
		{
			ElementIds = new HmIDCollection();
		}
		#endregion

		/// <summary>
		/// Routes every current field definition's read-only check to the virtual handler, so
		/// subclass overrides decide. Definitions added after this call get no delegate, and the
		/// cast throws for a definition that is not FieldDefinitionBase.
		/// </summary>
		protected void RegisterReadOnlyDelegate()
		{
			foreach(FieldDefinitionBase fd in FieldDefinitions)
			{
				fd.ReadOnlyDelegate = new ReadOnlyDelegate(this.HandleFieldDefinitionIsReadOnly);
			}			
		}

		/// <summary>
		/// By default no field is read-only for any id.
		/// </summary>
		protected virtual bool HandleFieldDefinitionIsReadOnly(IFieldDefinition afd, int aintId)
		{
			return false;
		}
	}
}
