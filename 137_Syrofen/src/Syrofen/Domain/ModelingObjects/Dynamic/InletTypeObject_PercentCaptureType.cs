/*
 * Exposes one inlet's percent capture efficiency as a double, read and written by id through a
 * Physical edit field.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InletTypeObject_PercentCaptureType : InletTypeObject
	{
		private IEditField percentCaptureField;

		public InletTypeObject_PercentCaptureType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			// Runs after the base constructor, so the edit field is assigned before any caller can
			// read PercentCapture.
			this.AssignFields();
		}

		public double PercentCapture
		{
			get
			{
				return (double)percentCaptureField.GetValue(Id);
			}
			set
			{
				percentCaptureField.SetValue(Id, value);
			}
		}
		
		protected override void AssignFields()
		{
			this.percentCaptureField = (IEditField)((IDomainElementManager)this.Manager).DomainElementField("PercentCaptureType_PercentCaptureEfficiency", "Physical");
		}
	}
}
