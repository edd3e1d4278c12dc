/*
 * Edits one curve number library reference through two fields: an editable curve number shown as a
 * coefficient, and a read-only library source. The manager passed to the constructor is treated as
 * the engineering library: it supplies both field descriptors, looks up the reference and is
 * committed whenever the curve number is set. A manager that does not implement
 * IEngineeringLibrary fails with an InvalidCastException when the fields are built.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class CurveNumberReferenceEditorModel : DomainElementEditorModelBase
	{
		#region Constructors

		public CurveNumberReferenceEditorModel(int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project) : base("CurveNumberReferencedEditorModel", aintElementTypeId, amanager, anpm, achannel, aundomanager, project) { }

		#endregion

		#region Properties

		public override bool AllowEdit => true;

		public override bool AllowNew => true;

		public override bool AllowRemove => true;

		#endregion

		#region Overrides

		protected override void InitializeFieldDefinitions()
		{
			// Curve number
			IEditField editfield = (IEditField)EngineeringLibrary.EngineeringLibraryField("HmiCnLibrarySoilTypeValue");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editfield, editfield.Name, editfield.DefaultValue, NumericPresentationManager["coefficient"]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler((sender, e) => ((IEngineeringLibrary)Manager).Commit());

			// Library Source
			IField field = new EngineeringLibrarySourceField(this.GetReference);
			// GetReference is passed as a delegate, so the lookup uses whatever ElementId holds
			// when the source is read, not when the field is built.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
		}

		private IEngineeringReference GetReference()
		{
			return (IEngineeringReference)EngineeringLibrary.Element(ElementId);
		}

		private IEngineeringLibrary EngineeringLibrary => (IEngineeringLibrary)Manager;

		#endregion
	}
}
