/*
 * Exposes bottom width, depth and the two side slopes of a trapezoid open cross-section as double
 * properties. AssignFields fetches one IEditField per value from the domain element manager, and
 * each property passes this object's Id to that field's GetValue or SetValue, so the object stores
 * no values itself.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class GutterPhysical_OpenCrossSectionTypeObject_GutterPhysical_TrapezoidType : GutterPhysical_OpenCrossSectionTypeObject
	{
		/// <summary>
		/// Field handles, null until AssignFields binds them.
		/// </summary>
		private IEditField gutterphysical_trapezoidtype_gutterphysical_bottomwidthfield = null;
		private IEditField gutterphysical_trapezoidtype_gutterphysical_depthfield = null;
		private IEditField gutterphysical_trapezoidtype_gutterphysical_leftsideslopefield = null;
		private IEditField gutterphysical_trapezoidtype_gutterphysical_rightsideslopefield = null;
		
		public GutterPhysical_OpenCrossSectionTypeObject_GutterPhysical_TrapezoidType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// Runs the lookups again after the base constructor's call of the same override; both
			// calls assign the same four fields.
			AssignFields();
		}

        public double GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth
		{
			get
			{
				// If the stored value is null or not a boxed double, the unboxing cast throws.
				return (double)gutterphysical_trapezoidtype_gutterphysical_bottomwidthfield.GetValue(Id);
			}
			set
			{
				gutterphysical_trapezoidtype_gutterphysical_bottomwidthfield.SetValue(Id, value);
			}
		}
        public double GutterPhysical_TrapezoidType_GutterPhysical_Depth
		{
			get
			{
				return (double)gutterphysical_trapezoidtype_gutterphysical_depthfield.GetValue(Id);
			}
			set
			{
				gutterphysical_trapezoidtype_gutterphysical_depthfield.SetValue(Id, value);
			}
		}
        public double GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope
		{
			get
			{
				return (double)gutterphysical_trapezoidtype_gutterphysical_leftsideslopefield.GetValue(Id);
			}
			set
			{
				gutterphysical_trapezoidtype_gutterphysical_leftsideslopefield.SetValue(Id, value);
			}
		}
        public double GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope
		{
			get
			{
				return (double)gutterphysical_trapezoidtype_gutterphysical_rightsideslopefield.GetValue(Id);
			}
			set
			{
				gutterphysical_trapezoidtype_gutterphysical_rightsideslopefield.SetValue(Id, value);
			}
		}

        /// <summary>
        /// Manager must be an IDomainElementManager and every returned field an IEditField, else
        /// the casts throw InvalidCastException; a field returned as null is kept and fails only at
        /// first use with NullReferenceException.
        /// </summary>
        protected override void AssignFields()
		{
			gutterphysical_trapezoidtype_gutterphysical_bottomwidthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth", "Physical");
			gutterphysical_trapezoidtype_gutterphysical_leftsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope", "Physical");
			gutterphysical_trapezoidtype_gutterphysical_rightsideslopefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope", "Physical");
			gutterphysical_trapezoidtype_gutterphysical_depthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("GutterPhysical_TrapezoidType_GutterPhysical_Depth", "Physical");
		}
	}
}
