/*
 * Depth-area wet well variant holding a curve list and its count. AssignFields binds the curve as
 * an IEditField and the count as a plain IField, so the curve property can be set while
 * WetWellDepthAreaCurveCount is read-only here and reports whatever the count field holds for this
 * Id.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class WetWellVolumeObject_WetWellDepthAreaType : WetWellVolumeObject
	{
		private IField wetwelldepthareacurvecountfield = null;
		private IEditField wetwelldepthareacurvefield = null;
		
		public WetWellVolumeObject_WetWellDepthAreaType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        public Syrofen.Domain.ICollectionFieldListManager WetWellDepthAreaCurve
		{
			get
			{
				return (ICollectionFieldListManager)wetwelldepthareacurvefield.GetValue(Id);
			}
			set
			{
				wetwelldepthareacurvefield.SetValue(Id, value);
			}
		}
        public int WetWellDepthAreaCurveCount
		{
			get
			{
				return (int)wetwelldepthareacurvecountfield.GetValue(Id);
			}
		}

        protected override void AssignFields()
		{
			wetwelldepthareacurvefield = (IEditField)((IDomainElementManager)Manager).DomainElementField("WetWellDepthAreaCurve", "Physical");
			wetwelldepthareacurvecountfield = ((IDomainElementManager)Manager).DomainElementField("WetWellDepthAreaCurveCount", "Physical");
		}
	}
}
