/*
 * Maps between real element IDs and the synthetic IDs given to extra elements, and asks a
 * PressureResultsReader about them. Each kind of synthetic element has a base constant at or above
 * _BASEID, and its ID is that base plus an offset derived from the real ID.
 * GetRealElementIDForFakeIDUniversal reverses this by finding the highest base the ID exceeds.
 * Most of the query helpers add a base to a real ID, format the sum as an invariant-culture
 * decimal string and ask the reader whether a link or node with that name exists.
 */
using System;
using Syrofen.Domain;
using System.Data.Common;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using System.Globalization;

namespace Syrofen.Calculations.Pressure.Domain
{
	public sealed class ResultDataConnectionLibrary
	{
		//Fire flow fake IDs
		public const int _BASEID = 1431655765;
		/// <summary>
		/// Bases are spaced 10^8 here, then 5×10^7 up to the pattern base, then 10^7 from
		/// _BASE_FAKE_AVC_P1 on; the highest, _BASE_FAKE_TFT_N3, is 1921655765, which leaves room
		/// for offsets up to 225827882 below int.MaxValue (2147483647).
		/// </summary>
		public const int _BASE_LAG_PUMP_ID = _BASEID + (100000000);
		public const int _BASE_FAKE_HYDRANT_LATERAL_ID = _BASE_LAG_PUMP_ID + (50000000);
		public const int _BASE_FAKE_HYDRANT_JUNCTION_ID = _BASE_FAKE_HYDRANT_LATERAL_ID + (50000000);
		public const int _BASE_FAKE_GPV_ID = _BASE_FAKE_HYDRANT_JUNCTION_ID + (50000000);
		public const int _BASE_FAKE_RESERVOIR_ID = _BASE_FAKE_GPV_ID + (50000000);
		public const int _BASE_FAKE_PATTERN_ID = _BASE_FAKE_RESERVOIR_ID + 50000000; //used for demand adj

		//User defined or calculated constant
		public const int _BASE_FAKE_AVC_P1 = _BASE_FAKE_PATTERN_ID + 10000000;
		public const int _BASE_FAKE_AVC_P2 = _BASE_FAKE_AVC_P1 + 10000000;
		public const int _BASE_FAKE_AVC_N1 = _BASE_FAKE_AVC_P2 + 10000000;
		/// <summary>
		/// Declaration order of constants does not matter in C#, so using _AV_FAKE_ID_STEP before
		/// it is declared is valid; it equals the literal 10000000 used on the lines above.
		/// </summary>
		public const int _BASE_FAKE_AVC_N2 = _BASE_FAKE_AVC_N1 + (_AV_FAKE_ID_STEP);
		public const int _BASE_FAKE_AVC_N3 = _BASE_FAKE_AVC_N2 + (_AV_FAKE_ID_STEP);
		public const int _BASE_FAKE_AVC_PSV1 = _BASE_FAKE_AVC_N3 + (_AV_FAKE_ID_STEP);
		public const int _BASE_FAKE_AVC_PSV2 = _BASE_FAKE_AVC_PSV1 + _AV_FAKE_ID_STEP;
		public const int _BASE_FAKE_AVC_BYPASS = _BASE_FAKE_AVC_PSV2 + _AV_FAKE_ID_STEP;
		public const int _AV_FAKE_ID_STEP = 10000000; //reserve 10^7 (more than 6 decimals) for each element type (pump, GPV) for AV

		public const int _BASE_FAKE_TFT_PIPE = _BASE_FAKE_AVC_BYPASS + (_AV_FAKE_ID_STEP); //1871655765
		public const int _BASE_FAKE_TFT_PSV = _BASE_FAKE_TFT_PIPE + _TFT_FAKE_ID_STEP;
		public const int _BASE_FAKE_TFT_TCV = _BASE_FAKE_TFT_PSV + _TFT_FAKE_ID_STEP;
		public const int _BASE_FAKE_TFT_N1 = _BASE_FAKE_TFT_TCV + _TFT_FAKE_ID_STEP;
		public const int _BASE_FAKE_TFT_N2 = _BASE_FAKE_TFT_N1 + _TFT_FAKE_ID_STEP;
		public const int _BASE_FAKE_TFT_N3 = _BASE_FAKE_TFT_N2 + _TFT_FAKE_ID_STEP; //1921655765
		public const int _TFT_FAKE_ID_STEP = 10000000; //reserve 10^7 (more than 6 decimals) for each element type (pump, GPV) for TFT

		private ResultDataConnectionLibrary()
		{
		}

		/// <summary>
		/// An ID equal to _BASEID counts as fake here, yet GetRealElementIDForFakeIDUniversal
		/// returns it unchanged.
		/// </summary>
		public static Boolean IsIDFake(int potentiallyFakeID)
		{
			return (potentiallyFakeID >= _BASEID);
		}

		/// <summary>
		/// Tests bases from the highest down with strict comparisons, so an ID exactly on a base
		/// falls into the range below; _BASE_FAKE_AVC_P1 itself (1791655765) minus
		/// _BASE_FAKE_RESERVOIR_ID gives 60000000.
		/// </summary>
		public static int GetRealElementIDForFakeIDUniversal(int potentiallyFakeID)
		{
			if (potentiallyFakeID < _BASEID)
			{
				return potentiallyFakeID;
			}
			else
			{
				if (potentiallyFakeID > _BASE_FAKE_TFT_N3)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_N3);
				}
				else if (potentiallyFakeID > _BASE_FAKE_TFT_N2)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_N2);
				}
				else if (potentiallyFakeID > _BASE_FAKE_TFT_N1)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_N1);
				}
				else if (potentiallyFakeID > _BASE_FAKE_TFT_TCV)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_TCV);
				}
				else if (potentiallyFakeID > _BASE_FAKE_TFT_PSV)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_PSV);
				}
				else if (potentiallyFakeID > _BASE_FAKE_TFT_PIPE)
				{
					return (potentiallyFakeID - _BASE_FAKE_TFT_PIPE);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_BYPASS)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_BYPASS);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_PSV2)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_PSV2);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_PSV1)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_PSV1);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_N3)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_N3);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_N2)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_N2);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_N1)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_N1);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_P2)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_P2);
				}
				else if (potentiallyFakeID > _BASE_FAKE_AVC_P1)
				{
					return (potentiallyFakeID - _BASE_FAKE_AVC_P1);
				}
				else if (potentiallyFakeID > _BASE_FAKE_RESERVOIR_ID)
				{
					// IDs built on _BASE_FAKE_PATTERN_ID have no branch of their own and land
					// here, so _BASE_FAKE_PATTERN_ID + 5 returns 50000005.
					return potentiallyFakeID - _BASE_FAKE_RESERVOIR_ID;
				}
				else if (potentiallyFakeID > _BASE_FAKE_GPV_ID)
				{
					return potentiallyFakeID - _BASE_FAKE_GPV_ID;
				}
				else if (potentiallyFakeID > _BASE_FAKE_HYDRANT_JUNCTION_ID)
				{
					return potentiallyFakeID - _BASE_FAKE_HYDRANT_JUNCTION_ID;
				}
				else if (potentiallyFakeID > _BASE_FAKE_HYDRANT_LATERAL_ID)
				{
					return potentiallyFakeID - _BASE_FAKE_HYDRANT_LATERAL_ID;
				}
				else if (potentiallyFakeID > _BASE_LAG_PUMP_ID)
				{
					// The lag pump offset is divided by 50 with integer division:
					// _BASE_LAG_PUMP_ID + 1234 * 50 + 3 gives 61703 / 50 = 1234.
					return (potentiallyFakeID - _BASE_LAG_PUMP_ID) / 50;
				}
				else if (potentiallyFakeID > _BASEID)
				{
					//fake pipe
					return (potentiallyFakeID - _BASEID) / 2;
				}
				else
				{
					// Reached only when the ID equals _BASEID, because smaller IDs returned at the
					// top; pipe offsets above it are halved, so _BASEID + 35 gives 17.
					return potentiallyFakeID;
				}
			}
		}

		public static Boolean IsElementRealAirValveNodeInDualPSVLoading(PressureResultsReader reader, int potentialElementID)
		{
			if (potentialElementID < _BASEID)
			{
				// The link name is the real ID plus _BASE_FAKE_AVC_P1 in invariant-culture digits,
				// so ID 42 is looked up as "1791655807".
				return reader.LinkIDExists((potentialElementID + _BASE_FAKE_AVC_P1).ToString(CultureInfo.InvariantCulture));
			}

			return false;
		}

		public static Boolean IsElementFakeN2NodeInDualPSVLoading(PressureResultsReader reader, int potentialElementID)
		{
			// Half-open range from 1821655765 up to but not including 1831655765: it includes the
			// N2 base itself, unlike the strict test in GetRealElementIDForFakeIDUniversal, and
			// stops at _BASE_FAKE_AVC_N3.
			if (potentialElementID >= _BASE_FAKE_AVC_N2 && potentialElementID < (_BASE_FAKE_AVC_N2 + _AV_FAKE_ID_STEP))
			{
				return true;
			}

			return false;
		}

		public static Boolean IsTankWithSeparateInlet(PressureResultsReader reader, int tankID)
		{
			// tankID is not range-checked before the offset is added; tank 12 is looked up as link
			// "1871655777".
			return reader.LinkIDExists((tankID + _BASE_FAKE_TFT_PIPE).ToString(CultureInfo.InvariantCulture));
		}

		public static Boolean DoesThrottlingTankFakeN3Exist(PressureResultsReader reader, int tankID)
		{
			// The tank ID plus the matching base is looked up as a node here and as links in the
			// next two methods, for example tank 12 as node "1921655777".
			return reader.NodeIDExists((tankID + _BASE_FAKE_TFT_N3).ToString(CultureInfo.InvariantCulture));
		}

		public static Boolean DoesThrottlingTankFakePSVExist(PressureResultsReader reader, int tankID)
		{
			return reader.LinkIDExists((tankID + _BASE_FAKE_TFT_PSV).ToString(CultureInfo.InvariantCulture));
		}

		public static Boolean DoesThrottlingTankFakeTCVExist(PressureResultsReader reader, int tankID)
		{
			return reader.LinkIDExists((tankID + _BASE_FAKE_TFT_TCV).ToString(CultureInfo.InvariantCulture));
		}

		public static Boolean IsTankNode(PressureResultsReader reader, int potentialTankNodeID)
		{
			// The ID is used unchanged, so a synthetic ID is looked up as it is rather than mapped
			// back to a real one first.
			return reader.TankIDExists(potentialTankNodeID.ToString(CultureInfo.InvariantCulture));
		}
	}
}
