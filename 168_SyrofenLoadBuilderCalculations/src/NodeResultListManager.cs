/*
 * Presents a demand result's NodeDemandResults pairs as an object list. The list has four fields:
 * node ID, multiplied demand in the result's flow unit, demand type index and pattern ID. The list
 * is filled once, from the pairs array as it stands at construction.
 */
using System;
using System.Collections;


using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	public class NodeResultListManager : ObjectListManagerBase
	{
		internal NodeResultListManager ( LoadBuildResult pResult )
		{
			m_result = pResult;

			// The assert checks the cast only in debug builds, and the loop below reads the pairs
			// array directly.
			LoadBuildDemandResult rDemandResult = pResult as LoadBuildDemandResult;
			System.Diagnostics.Debug.Assert ( null != rDemandResult );
			// Elements share the pair objects, so a PatternID edited here changes the result's
			// pair. Pairs created after construction do not appear.
			IList rList = Elements();
			for (int nIndex = 0; nIndex < rDemandResult.NodeDemandResults.Length; nIndex++)
				rList.Add (rDemandResult.NodeDemandResults[nIndex] );
		}

		public override Type ElementType 
		{ 
			get 
			{
				return typeof(LoadBuildDemandResultPair);
			}
		}
		/// <summary>
		/// The pair's node, its multiplied demand, its demand type and its pattern, named as the
		/// pair's properties are.
		/// </summary>
		public override FieldCollection SupportedFields()
		{
			LoadBuildDemandResult rDemandResult = m_result as LoadBuildDemandResult;
			FieldCollection rFields = new FieldCollection();
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("NodeID", typeof(Int32), null, Unit.None, null, "NodeID", null, null, ""), this, "NodeID" ));
			// Demand reads the pair's Demand property, which scales LocalDemand by the type and
			// global multipliers at the moment of reading.
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("Demand", typeof(Double), "flow", Unit.FromIndex ( rDemandResult.FlowUnit ), null, "Demand", null, null, ""), this, "Demand" ));
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("DemandTypeIndex", typeof(Int32), null, Unit.None, null, "DemandTypeIndex", null, null, ""), this, "DemandTypeIndex" ));
			// Writing PatternID through this field changes only one pair. Setting
			// DemandType.PatternID instead updates every node's pair of that type.
			rFields.Add ( new ObjectListAttributeModel (new DisconnectedAttributeDefinition("PatternID", typeof(Int32), null, Unit.None, null, "PatternID", null, null, ""), this, "PatternID" ));
			return rFields;
		}

		protected override object NewElement ( object[] args )
		{
			System.Diagnostics.Debug.Assert ( false );
			return null;
		}

		protected override void SetDefaultValues ( int index )
		{
			System.Diagnostics.Debug.Assert ( false );
		}

		private LoadBuildResult m_result;
	}
}
