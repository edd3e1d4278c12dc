
/*
 * Links a conduit that uses the pipe-catalog shape to a catalog pipe, through an int stored in a
 * domain element field for this Id.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitShapeObject_PipeCatalogConduitType : ConduitShapeObject
	{
		#region Constructors

		public ConduitShapeObject_PipeCatalogConduitType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public int PipeCatalogConduitType_CatalogPipe
		{
			get
			{
				// A null stored value is reported as 0, so callers cannot tell an unset link from
				// a stored 0. For example, null gives 0 and a stored 12 gives 12.
				if(pipecatalogconduittype_catalogpipefield.GetValue(Id) == null) return 0;
				else return (int) pipecatalogconduittype_catalogpipefield.GetValue(Id)    ;
			}
			set
			{
				pipecatalogconduittype_catalogpipefield.SetValue(Id,value);
			}
		}


		#endregion

		#region Methods


		protected override void AssignFields()
		{
			pipecatalogconduittype_catalogpipefield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.IDomainElementManager)Manager).DomainElementField("PipeCatalogConduitType_CatalogPipe", "Physical");
		} 
		#endregion

		private Syrofen.Support.Support.IEditField pipecatalogconduittype_catalogpipefield = null;

	}
}
