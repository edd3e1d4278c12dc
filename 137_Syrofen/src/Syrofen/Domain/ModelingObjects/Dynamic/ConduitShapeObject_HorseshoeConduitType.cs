/*
 * A conduit shape object whose constructor passes manager, member and id to ConduitShapeObject,
 * then calls the AssignFields override, which binds no fields.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Represents a Conduit Shapes "conduit shape object".
	/// </summary>
	public class ConduitShapeObject_HorseshoeConduitType : ConduitShapeObject
	{
		#region Construction
		public ConduitShapeObject_HorseshoeConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) :
			base(manager, member, id)
		{
			AssignFields();	
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Left empty, so this shape reads no fields beyond the base class.
		/// </summary>
		protected override void AssignFields()
		{
		}
		#endregion
	}
}
