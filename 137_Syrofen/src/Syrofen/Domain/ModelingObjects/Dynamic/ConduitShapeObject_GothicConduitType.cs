/*
 * A conduit shape object that passes manager, member and id to ConduitShapeObject and then calls
 * AssignFields, which binds nothing here.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Represents a Conduit Shapes "conduit shape object".
	/// </summary>
	public class ConduitShapeObject_GothicConduitType : ConduitShapeObject
	{
		#region Construction
		public ConduitShapeObject_GothicConduitType(IDomainElementManager manager, IEnumeratedMember member, int id) :
			base(manager, member, id)
		{
			AssignFields();	
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Left empty, so this shape adds no fields of its own.
		/// </summary>
		protected override void AssignFields()
		{
		}
		#endregion
	}
}
