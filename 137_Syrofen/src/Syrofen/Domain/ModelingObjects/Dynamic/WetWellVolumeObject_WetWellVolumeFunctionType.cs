/*
 * Volume-function wet well variant exposing a coefficient, a constant and an exponent as editable
 * doubles. AssignFields binds three IEditField objects from the domain element manager, each by
 * its own name with "Physical" as the second argument, and each property forwards this object's Id
 * to its field's GetValue or SetValue.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class WetWellVolumeObject_WetWellVolumeFunctionType : WetWellVolumeObject
	{
		private IEditField wetwellvolumefunctiontype_wetwellcoefficientfield = null;
		private IEditField wetwellvolumefunctiontype_wetwellconstantfield = null;
		private IEditField wetwellvolumefunctiontype_wetwellexponentfield = null;
		
		public WetWellVolumeObject_WetWellVolumeFunctionType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// The base constructor has already reached this override, so this second call rebinds
			// the same three fields.
			AssignFields();
		}

        public double WetWellVolumeFunctionType_WetWellCoefficient
		{
			get
			{
				return (double)wetwellvolumefunctiontype_wetwellcoefficientfield.GetValue(Id);
			}
			set
			{
				wetwellvolumefunctiontype_wetwellcoefficientfield.SetValue(Id, value);
			}
		}
        public double WetWellVolumeFunctionType_WetWellConstant
		{
			get
			{
				return (double)wetwellvolumefunctiontype_wetwellconstantfield.GetValue(Id);
			}
			set
			{
				wetwellvolumefunctiontype_wetwellconstantfield.SetValue(Id, value);
			}
		}
        public double WetWellVolumeFunctionType_WetWellExponent
		{
			get
			{
				return (double)wetwellvolumefunctiontype_wetwellexponentfield.GetValue(Id);
			}
			set
			{
				wetwellvolumefunctiontype_wetwellexponentfield.SetValue(Id, value);
			}
		}

        /// <summary>
        /// Each cast throws InvalidCastException if Manager is not an IDomainElementManager or a
        /// returned field is not an IEditField; binding order has no effect.
        /// </summary>
        protected override void AssignFields()
		{
			wetwellvolumefunctiontype_wetwellcoefficientfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("WetWellVolumeFunctionType_WetWellCoefficient", "Physical");
			wetwellvolumefunctiontype_wetwellexponentfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("WetWellVolumeFunctionType_WetWellExponent", "Physical");
			wetwellvolumefunctiontype_wetwellconstantfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("WetWellVolumeFunctionType_WetWellConstant", "Physical");
		}
	}
}
