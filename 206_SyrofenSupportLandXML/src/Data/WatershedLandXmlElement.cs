/*
 * Describes a Watershed element. base.InitializeTable supplies the shared domain columns, and then
 * area, runoff and outflow columns are appended. Each instance owns two side tables, one of points
 * and one of subareas, which AddCoordinate and AddSubarea fill. They are read back by matching
 * their Watershed column against this element's name.
 */
using System;
using System.Data;

namespace Syrofen.Support.LandXML.Data
{
    public class WatershedLandXmlElement : DomainElementLandXmlElement
    {
        public WatershedLandXmlElement() : base("Watershed")
        {			
        }

        protected override void InitializeTable()
        {
			base.InitializeTable();

			AddColumn("area", typeof(double), 0.0);
			AddColumn("desc", typeof(string), string.Empty);
			AddColumn("oID", typeof(string), string.Empty);
			AddColumn("outlet", typeof(string), string.Empty);
			// Using NaN instead of 0 lets an absent value be told apart from a real zero
			// coefficient or time.
			AddColumn("rationalc", typeof(double), Double.NaN);
			AddColumn("timeofconcentration", typeof(double), Double.NaN);
			AddColumn("outflownode", typeof(string), string.Empty);
			AddColumn("outflownetwork", typeof(string), string.Empty);
			AddColumn("subareacount", typeof(int), 0);
		}

		public DataRow[] GetAdjacentCoordinants()
		{
			// "name" is not declared in this class. Only rows whose Watershed value equals it
			// exactly are returned, so points added under any other label are kept but never
			// returned here.
			string watershedLabel = (string)GetValue("name");
			return m_WatershedPoints.GetRows("Watershed", watershedLabel);
		}

		public DataRow[] GetSubareasForWaterShed()
		{
			string watershedLabel = (string)GetValue("name");
			return m_WatershedSubareas.GetRows("Watershed",watershedLabel);
		}

		/// <summary>
		/// The label comes from the caller, not from this element's name. Each call adds a new
		/// element with no duplicate check.
		/// </summary>
		public void AddCoordinate(string watershedLabel, double x, double y, double elev)
		{	
			m_WatershedPoints.AddElement();
			m_WatershedPoints.SetValue("Watershed", watershedLabel);
			m_WatershedPoints.SetValue("X", x);
			m_WatershedPoints.SetValue("Y", y);
			m_WatershedPoints.SetValue("elev", elev);
		}

		public void AddSubarea(string watershedLabel, double area, double runoffCoeff)
		{	
			m_WatershedSubareas.AddElement();
			m_WatershedSubareas.SetValue("Watershed", watershedLabel);
			m_WatershedSubareas.SetValue("area", area);
			// The runoff coefficient goes into the subarea table's "coefficient" column.
			m_WatershedSubareas.SetValue("coefficient", runoffCoeff);
		}
						
		WatershedCoordinateLandXmlElement m_WatershedPoints = new WatershedCoordinateLandXmlElement();
		WatershedSubareasLandXmlElement m_WatershedSubareas = new WatershedSubareasLandXmlElement();
    }

	internal class WatershedSubareasLandXmlElement : LandXmlDataTableElement
	{
		internal WatershedSubareasLandXmlElement() : base("subareas")
		{
		}

		protected override void InitializeTable()
		{
			AddColumn("Watershed", typeof(string), string.Empty);
			AddColumn("area", typeof(Double), 0.0);
			AddColumn("coefficient", typeof(Double), 0.0); 
		}
	}
}
