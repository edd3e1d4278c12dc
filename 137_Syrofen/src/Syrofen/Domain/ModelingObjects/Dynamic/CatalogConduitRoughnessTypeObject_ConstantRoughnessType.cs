/*
 * Exposes the constant roughness type's four values, ManningsN, KuttersN, DarcyWeisbachE and
 * HazenWilliamsC, as double properties. Each property reads and writes one field at this object's
 * Id.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogConduitRoughnessTypeObject_ConstantRoughnessType : CatalogConduitRoughnessTypeObject
	{
		IEditField constantroughnesstype_darcyweisbachefield;
		IEditField constantroughnesstype_hazenwilliamscfield;
		IEditField constantroughnesstype_kuttersnfield;
		IEditField constantroughnesstype_manningsnfield;

		/// <summary>
		/// Calls AssignFields a second time, after the base constructor's call. Each call fetches
		/// the same four fields, so any work added to the override runs twice per object.
		/// </summary>
		public CatalogConduitRoughnessTypeObject_ConstantRoughnessType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

		public double ConstantRoughnessType_DarcyWeisbachE
		{
			get
			{
				// Both accessors use the field cached by AssignFields and the Id fixed at
				// construction; neither resolves the field again.
				return (double)constantroughnesstype_darcyweisbachefield.GetValue(Id);
			}
			set
			{
				constantroughnesstype_darcyweisbachefield.SetValue(Id, value);
			}
		}

		public double ConstantRoughnessType_HazenWilliamsC
		{
			get
			{
				return (double)constantroughnesstype_hazenwilliamscfield.GetValue(Id);
			}
			set
			{
				constantroughnesstype_hazenwilliamscfield.SetValue(Id, value);
			}
		}

		public double ConstantRoughnessType_KuttersN
		{
			get
			{
				return (double)constantroughnesstype_kuttersnfield.GetValue(Id);
			}
			set
			{
				constantroughnesstype_kuttersnfield.SetValue(Id, value);
			}
		}

		public double ConstantRoughnessType_ManningsN
		{
			get
			{
				return (double)constantroughnesstype_manningsnfield.GetValue(Id);
			}
			set
			{
				constantroughnesstype_manningsnfield.SetValue(Id, value);
			}
		}

		protected override void AssignFields()
		{
			// Fields are resolved in a different order than they are declared, which is harmless
			// because each assignment is independent of the others.
			constantroughnesstype_manningsnfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ConstantRoughnessType_ManningsN");
			constantroughnesstype_kuttersnfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ConstantRoughnessType_KuttersN");
			constantroughnesstype_darcyweisbachefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
			constantroughnesstype_hazenwilliamscfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("ConstantRoughnessType_HazenWilliamsC");
		}
	}
}
