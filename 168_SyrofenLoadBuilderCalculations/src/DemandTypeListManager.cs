/*
 * Presents a demand result's DemandType objects as an object list. The list has four fields: name,
 * consumption (in the result's flow unit), multiplier and pattern. The manager also holds the
 * global multiplier that LoadBuildDemandResultPair.Demand applies, and a total demand worked out
 * on request.
 */
using System;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;


namespace Syrofen.LoadBuilder.Calculations
{
	public class DemandTypeListManager : ObjectListManagerBase
	{
		internal DemandTypeListManager ( LoadBuildResult pResult)
		{
			m_result = pResult;
			m_globalMultiplier = 1.0;

			// The element list receives the same DemandType objects held in the result's array, so
			// edits made through the list change the result's types. Types set on the result after
			// this point are not added.
			LoadBuildDemandResult pDemandResult = m_result as LoadBuildDemandResult ;

			if ( null != pDemandResult.DemandTypes )
			{
				System.Collections.IList pTypes = Elements();

				for ( int nIndex = 0; nIndex < pDemandResult.DemandTypes.Length; nIndex++ )
					pTypes.Add(pDemandResult.DemandTypes[nIndex]);
			}
		}

		public override Type ElementType { get { return typeof(DemandType); } }
		
		public double GlobalMultiplier
		{
			get 
			{ 
				return m_globalMultiplier; 
			}
			set 
			{ 
				m_globalMultiplier = value; 
			}
		}
		
		/// <summary>
		/// TotalDemand stays 0.0 until ComputeTotalDemand runs, and changing the multipliers does
		/// not update it.
		/// </summary>
		public double TotalDemand
		{ 
			get 
			{ 
				return m_totalDemand;
			} 
		}
		
		public override FieldCollection SupportedFields()
		{
			FieldCollection rFields = new FieldCollection();

			string strField = "DemandTypeName";
			// Each field's name matches a DemandType property, and the model reads and writes that
			// property.
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("DemandTypeName", typeof(String), null, Unit.None, null, strField, null, null, ""), this, strField ));

			strField = "Consumption";
			// Consumption is labelled with the unit of the result's FlowUnit.
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition( "Consumption", typeof(Double), "flow", Unit.FromIndex ( DemandResult.FlowUnit ), null, strField, null, null, "" ), this, strField ));

			strField = "Multiplier";
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition( "Multiplier", typeof(Double), "coefficient", Unit.UnitlessUnit, null, strField, null, null, ""), this, strField ));
			
			strField = "PatternID";
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("PatternID", typeof(Int32), null, Unit.None, null, strField, null, null, ""), this, strField ));

			return rFields;
		}
		
		/// <summary>
		/// Sums consumption times multiplier over all types, then applies the global multiplier
		/// once. Example: consumptions 10 and 5 with multipliers 1 and 2, and a global multiplier
		/// of 1.5, give (10 + 10) × 1.5 = 30.
		/// </summary>
		public void ComputeTotalDemand()
		{
			m_totalDemand = 0.0;
			for (int nIndex = 0; nIndex < DemandResult.DemandTypes.Length; nIndex++)
			{
				m_totalDemand = DemandResult.DemandTypes[nIndex].Consumption * DemandResult.DemandTypes[nIndex].Multiplier + m_totalDemand;
			}
			m_totalDemand = GlobalMultiplier * m_totalDemand;
		}

		public Unit FlowUnit
		{
			get
			{
				return Unit.FromIndex ( DemandResult.FlowUnit );
			}
		}

		public LoadBuildDemandResult DemandResult 
		{
			get { return m_result as LoadBuildDemandResult; }
		}
		protected override object NewElement ( object[] args )
		{
			Debug.Assert ( false ); // Not supported yet
			return null;
		}

		protected override void SetDefaultValues ( int index )
		{
			Debug.Assert ( false ); // Not supported yet
		}

		private LoadBuildResult m_result;
		private double m_totalDemand;
		private double m_globalMultiplier;
	}
}
