/*
 * Works out a dynamic link's start and stop inverts, taking each end's value either from the
 * link's own invert field or from the node attached at that end. GetUpstreamInvert and
 * GetDownstreamInvert first call EstablishStartState or EstablishStopState, which read that end's
 * "set invert to node" flag and record which end is being asked for. GetInvert then uses that
 * shared state, so the establish call must always come first. The constructor registers four
 * physical fields in FieldCache and keeps their indexes for the property getters.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.NumericalMethods;


namespace Syrofen.Calculations.Support
{
	public class CalculatedDynLinkResult : CalculatedSlopeResult
	{
		/// <summary>
		/// Indexes into FieldCache, assigned once in the constructor and read back through the
		/// protected properties below.
		/// </summary>
		private readonly int SET_INVERT_TO_START_FLD;
		private readonly int SET_INVERT_TO_STOP_FLD;
		private readonly int START_INVERT_FLD;
		private readonly int STOP_INVERT_FLD;


		// PRIVATE
		
		// internal state variables
		bool m_boolSetInvertToNode = false;
		/// <summary>
		/// Last invert read by GetLinkElevation; it is valid only while m_InvertDataType is
		/// INVERT_CACHED.
		/// </summary>
		double m_InvertElevation = 0.0;

		// enum to define data type
		private enum InvertDataType {INVERT_START,INVERT_STOP,INVERT_CACHED};

		// member to trace data type
		InvertDataType m_InvertDataType = InvertDataType.INVERT_START;

		
		#region Constructor for Analysis
		/// <summary>
		/// The four fields are registered against LinkType, so each lookup uses this link's element
		/// type.
		/// </summary>
		public CalculatedDynLinkResult(IDomainDataSet project, DomainElementType linkType)
			: base(project,linkType)
		{
			SET_INVERT_TO_START_FLD		= FieldCache.AddField("Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, LinkType);
			SET_INVERT_TO_STOP_FLD		= FieldCache.AddField("Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, LinkType);
			START_INVERT_FLD			= FieldCache.AddField("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, LinkType);
			STOP_INVERT_FLD				= FieldCache.AddField("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, LinkType);
		}
		#endregion

		protected override double GetUpstreamInvert()
		{
			EstablishStartState();
			// The id stays 0 when the flag is off, and GetInvert then ignores it and reads the
			// link's own invert.
			int id = 0;
			if(m_boolSetInvertToNode)
			{
				id = GetStartNodeID(ElementID);
			}
			return GetInvert(id);
		}

		protected override double GetDownstreamInvert()
		{
			EstablishStopState();
			int id = 0;
			if(m_boolSetInvertToNode)
			{
				id = GetStopNodeID(ElementID);
			}
			return GetInvert(id);
		}

		protected override double GetLinkLength(int linkID)
		{
			// The flag picks the source: a user-defined length when true, otherwise the scaled
			// length.
			bool bIsUserDefined = (bool)IsUserDefinedField.GetValue(linkID);
			double oLength;

			if(bIsUserDefined)
			{
				oLength = (double)UserDefinedLength.GetValue(linkID);
			}
			else
			{
				oLength = (double)ScaledLength.GetValue(linkID);
			}
			return oLength;
		}

		protected int GetStartNodeID(int linkID)
		{
			return (int)StartNodeField.GetValue(linkID);
		}

		protected int GetStopNodeID(int linkID)
		{
			return (int)StopNodeField.GetValue(linkID);
		}

		private double GetInvert(int id)
		{
			if(!m_boolSetInvertToNode)
			{
				return GetLinkElevation();
			}
			else
			{
                // The node's element type decides where its elevation comes from.
                DomainElementType elemType = (DomainElementType)IDomainDataSet.DomainElementTypeID(id);
				switch (elemType)
				{
                    case DomainElementType.ManholeElementManager:
                    case DomainElementType.CatchBasinElementManager:
                    case DomainElementType.WetWellElementManager:
					case DomainElementType.PressureJunctionElementManager:
					case DomainElementType.JunctionChamberElementManager:
					case DomainElementType.AirValveElementManager:
						// The node bottom is requested in meters for the current scenario.
						return GarvivikLibrary.GetBottomOfNode(id, IDomainDataSet, UnitConversionManager.UnitIndex.Meters, ScenarioID);
					case DomainElementType.OutfallElementManager:
						double dblInvert = (double)OutfallInvertField.GetValue(id);
						return dblInvert;
					case DomainElementType.ConduitElementManager:
					case DomainElementType.Headwall:
						return GetCrossSectionInvert(id);
					case DomainElementType.FreeOutlet:
                        // Free outlets, and any node type not listed, give an invert of 0.
                        return 0;
				}
				return 0;
			}
		}

		private void EstablishStartState()
		{
			m_boolSetInvertToNode = (bool)SetInvertToStartField.GetValue(ElementID);
			m_InvertDataType = InvertDataType.INVERT_START;
		}

		private void EstablishStopState()
		{
			m_boolSetInvertToNode = (bool)SetInvertToStopField.GetValue(ElementID);
			m_InvertDataType = InvertDataType.INVERT_STOP;
		}

		// protected properties
		protected IAlternativeField SetInvertToStartField
		{
			get
			{
				return FieldCache[SET_INVERT_TO_START_FLD];
			}
		}
		protected IAlternativeField SetInvertToStopField
		{
			get
			{
				return FieldCache[SET_INVERT_TO_STOP_FLD];
			}
		}

		protected IAlternativeField StopInvertField
		{
			get
			{
				return FieldCache[STOP_INVERT_FLD];
			}
		}

		protected IAlternativeField StartInvertField
		{
			get
			{
				return FieldCache[START_INVERT_FLD];
			}
		}

		private double GetLinkElevation()
		{
			// After one read the state becomes INVERT_CACHED, so a second call with no establish
			// call in between returns the stored value. The next establish call resets the state
			// to START or STOP, which forces a fresh read.
			if( !( InvertDataType.INVERT_CACHED == m_InvertDataType ) )
			{
				if( InvertDataType.INVERT_START == m_InvertDataType )
				{
					m_InvertElevation = (double)StartInvertField.GetValue(ElementID);
				}
				else 
				{
					m_InvertElevation = (double)StopInvertField.GetValue(ElementID);
				}

				m_InvertDataType = InvertDataType.INVERT_CACHED;
			}

			return m_InvertElevation;
		}
	}
}
