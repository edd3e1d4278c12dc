/*
 * Serves per-id pump definition inputs, read from eighteen caller-supplied non-generic
 * dictionaries keyed by an int id. Initialize must be called first to store the dictionary
 * references; each private property returns one of them unchanged to the public lookup of the same
 * stem. Every lookup returns the stored value only when the id is present and its value non-null,
 * unboxing it to double, int, bool or an enum; otherwise it returns a fixed default: 0 for
 * numbers, true for the three flags, StandardType for PumpDefinitionType and
 * ConstantEfficiencyType for PumpEfficiencyType. Values are neither copied nor checked against
 * each other.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Holds no data until Initialize runs; a lookup before that reads a null field and throws
	/// NullReferenceException at the Contains call.
	/// </summary>
	public class IdahoPumpDefinitionElementInput
	{
		/// <summary>
		/// Leaves all eighteen dictionary fields null.
		/// </summary>
		public IdahoPumpDefinitionElementInput()
		{
			#region User Code (1)
			#endregion // User Code (1)
		}

		/// <summary>
		/// For example, with {1: 12.5} stored, DesignDischarge(1) gives 12.5 and DesignDischarge(2)
		/// gives 0, which a caller cannot tell apart from a stored 0.0.
		/// </summary>
		public double DesignDischarge(int id)
		{
			#region User Code (2)
			// The null test matters because unboxing null to double throws NullReferenceException;
			// the Contains test alone would let a null entry through to the cast.
			if (DesignDischarges.Contains(id) && DesignDischarges[id] != null)
				return (double)DesignDischarges[id];
			return 0;
			#endregion // User Code (2)
		}

		/// <summary>
		/// DesignHead and DesignDischarge come from separate dictionaries, so one can be present
		/// for an id while the other defaults to 0; nothing here checks them as a pair.
		/// </summary>
		public double DesignHead(int id)
		{
			#region User Code (3)
			if (DesignHeads.Contains(id) && DesignHeads[id] != null)
				return (double)DesignHeads[id];
			return 0;
			#endregion // User Code (3)
		}

		public double IdahoPumpDefinition_FullSpeed(int id)
		{
			#region User Code (4)
			if (IdahoPumpDefinition_FullSpeeds.Contains(id) && IdahoPumpDefinition_FullSpeeds[id] != null)
				return (double)IdahoPumpDefinition_FullSpeeds[id];
			return 0;
			#endregion // User Code (4)
		}

		/// <summary>
		/// Defaults to true, so an id with no entry reports
		/// IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow as true, while
		/// IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow for the same id still returns 0
		/// unless its own dictionary holds a value.
		/// </summary>
		public bool IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow(int id)
		{
			#region User Code (5)
			if (IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows.Contains(id) && IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows[id] != null)
				return (bool)IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows[id];
			return true;
			#endregion // User Code (5)
		}

		/// <summary>
		/// Also defaults to true for an id missing from the dictionary or mapped to null; storing a
		/// boxed false is the only way to get false.
		/// </summary>
		public bool IdahoPumpDefinition_IsVariableSpeedDrive(int id)
		{
			#region User Code (6)
			if (IdahoPumpDefinition_IsVariableSpeedDrives.Contains(id) && IdahoPumpDefinition_IsVariableSpeedDrives[id] != null)
				return (bool)IdahoPumpDefinition_IsVariableSpeedDrives[id];
			return true;
			#endregion // User Code (6)
		}

		public double IdahoPumpDefinition_MotorEfficiency(int id)
		{
			#region User Code (7)
			if (IdahoPumpDefinition_MotorEfficiencys.Contains(id) && IdahoPumpDefinition_MotorEfficiencys[id] != null)
				return (double)IdahoPumpDefinition_MotorEfficiencys[id];
			return 0;
			#endregion // User Code (7)
		}

		public double IdahoPumpDefinition_PumpAndMotorInertia(int id)
		{
			#region User Code (8)
			if (IdahoPumpDefinition_PumpAndMotorInertias.Contains(id) && IdahoPumpDefinition_PumpAndMotorInertias[id] != null)
				return (double)IdahoPumpDefinition_PumpAndMotorInertias[id];
			return 0;
			#endregion // User Code (8)
		}

		/// <summary>
		/// Third flag with a true default: {4: false} gives false for id 4 and true for any id not
		/// in the dictionary.
		/// </summary>
		public bool IdahoPumpDefinition_ReverseSpinAllowed(int id)
		{
			#region User Code (9)
			if (IdahoPumpDefinition_ReverseSpinAlloweds.Contains(id) && IdahoPumpDefinition_ReverseSpinAlloweds[id] != null)
				return (bool)IdahoPumpDefinition_ReverseSpinAlloweds[id];
			return true;
			#endregion // User Code (9)
		}

		/// <summary>
		/// Unboxes to int, unlike the neighbouring double lookups, so values must be stored as
		/// boxed int; a boxed double such as 2500.0 throws InvalidCastException here.
		/// </summary>
		public int IdahoPumpDefinition_SpecificSpeed(int id)
		{
			#region User Code (10)
			// The id is boxed as int for Contains, so keys stored as another numeric type, for
			// example long, do not match and the default 0 is returned.
			if (IdahoPumpDefinition_SpecificSpeeds.Contains(id) && IdahoPumpDefinition_SpecificSpeeds[id] != null)
				return (int)IdahoPumpDefinition_SpecificSpeeds[id];
			return 0;
			#endregion // User Code (10)
		}

		public double IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow(int id)
		{
			#region User Code (11)
			if (IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows.Contains(id) && IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows[id] != null)
				return (double)IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows[id];
			return 0;
			#endregion // User Code (11)
		}

		/// <summary>
		/// Assigns the eighteen references positionally; every parameter is IDictionary, so
		/// swapping two arguments compiles and routes one lookup's values to another. The parameter
		/// order, with the idahopumpdefinition_ group first and then the other pump values and
		/// curve counts, differs from the alphabetical field order, and each assignment pairs by
		/// name. A null argument makes its lookup throw later, and a second call replaces every
		/// field.
		/// </summary>
		public void Initialize(System.Collections.IDictionary idahopumpdefinition_motorefficiency, System.Collections.IDictionary idahopumpdefinition_isvariablespeeddrive, System.Collections.IDictionary idahopumpdefinition_hasuserdefinedbestefficiencymaxflow, System.Collections.IDictionary idahopumpdefinition_userdefinedbestefficiencymaxflow, System.Collections.IDictionary idahopumpdefinition_pumpandmotorinertia, System.Collections.IDictionary idahopumpdefinition_fullspeed, System.Collections.IDictionary idahopumpdefinition_reversespinallowed, System.Collections.IDictionary idahopumpdefinition_specificspeed, System.Collections.IDictionary pumpdefinitiontype, System.Collections.IDictionary designdischarge, System.Collections.IDictionary designhead, System.Collections.IDictionary shutoffhead, System.Collections.IDictionary maxoperatingdischarge, System.Collections.IDictionary maxoperatinghead, System.Collections.IDictionary pumpefficiencytype, System.Collections.IDictionary speedefficiencycurvecount, System.Collections.IDictionary pumpflowdepthcurvecount, System.Collections.IDictionary pumpflowvolumecurvecount)
		{
			#region User Code (12)
			// Only the reference is kept, so entries the caller adds or changes afterwards are
			// visible to the lookups.
			idahopumpdefinition_motorefficiencys =  idahopumpdefinition_motorefficiency;
			idahopumpdefinition_isvariablespeeddrives =  idahopumpdefinition_isvariablespeeddrive;
			idahopumpdefinition_hasuserdefinedbestefficiencymaxflows =  idahopumpdefinition_hasuserdefinedbestefficiencymaxflow;
			idahopumpdefinition_userdefinedbestefficiencymaxflows =  idahopumpdefinition_userdefinedbestefficiencymaxflow;
			idahopumpdefinition_pumpandmotorinertias =  idahopumpdefinition_pumpandmotorinertia;
			idahopumpdefinition_fullspeeds =  idahopumpdefinition_fullspeed;
			idahopumpdefinition_reversespinalloweds =  idahopumpdefinition_reversespinallowed;
			idahopumpdefinition_specificspeeds =  idahopumpdefinition_specificspeed;
			pumpdefinitiontypes =  pumpdefinitiontype;
			designdischarges =  designdischarge;
			designheads =  designhead;
			shutoffheads =  shutoffhead;
			maxoperatingdischarges =  maxoperatingdischarge;
			maxoperatingheads =  maxoperatinghead;
			pumpefficiencytypes =  pumpefficiencytype;
			speedefficiencycurvecounts =  speedefficiencycurvecount;
			pumpflowdepthcurvecounts =  pumpflowdepthcurvecount;
			pumpflowvolumecurvecounts =  pumpflowvolumecurvecount;
			#endregion // User Code (12)
		}

		public double MaxOperatingDischarge(int id)
		{
			#region User Code (13)
			if (MaxOperatingDischarges.Contains(id) && MaxOperatingDischarges[id] != null)
				return (double)MaxOperatingDischarges[id];
			return 0;
			#endregion // User Code (13)
		}

		public double MaxOperatingHead(int id)
		{
			#region User Code (14)
			if (MaxOperatingHeads.Contains(id) && MaxOperatingHeads[id] != null)
				return (double)MaxOperatingHeads[id];
			return 0;
			#endregion // User Code (14)
		}

		/// <summary>
		/// The stored value is unboxed straight to PumpDefinitionTypeEnum; with no entry the result
		/// is StandardType, so an unset id and an explicit StandardType look the same.
		/// </summary>
		public global::PumpDefinitionTypeEnum PumpDefinitionType(int id)
		{
			#region User Code (15)
			if (PumpDefinitionTypes.Contains(id) && PumpDefinitionTypes[id] != null)
				return (global::PumpDefinitionTypeEnum)PumpDefinitionTypes[id];
			return global::PumpDefinitionTypeEnum.StandardType;
			#endregion // User Code (15)
		}

		/// <summary>
		/// Same pattern, with ConstantEfficiencyType as the fallback for an absent or null entry.
		/// </summary>
		public PumpEfficiencyTypeEnum PumpEfficiencyType(int id)
		{
			#region User Code (16)
			if (PumpEfficiencyTypes.Contains(id) && PumpEfficiencyTypes[id] != null)
				return (PumpEfficiencyTypeEnum)PumpEfficiencyTypes[id];
			return PumpEfficiencyTypeEnum.ConstantEfficiencyType;
			#endregion // User Code (16)
		}

		/// <summary>
		/// PumpFlowDepthCurveCount, PumpFlowVolumeCurveCount and SpeedEfficiencyCurveCount are
		/// independent int lookups; each returns 0 for an absent id, and nothing here ties a count
		/// to PumpDefinitionType or PumpEfficiencyType.
		/// </summary>
		public int PumpFlowDepthCurveCount(int id)
		{
			#region User Code (17)
			if (PumpFlowDepthCurveCounts.Contains(id) && PumpFlowDepthCurveCounts[id] != null)
				return (int)PumpFlowDepthCurveCounts[id];
			return 0;
			#endregion // User Code (17)
		}

		public int PumpFlowVolumeCurveCount(int id)
		{
			#region User Code (18)
			if (PumpFlowVolumeCurveCounts.Contains(id) && PumpFlowVolumeCurveCounts[id] != null)
				return (int)PumpFlowVolumeCurveCounts[id];
			return 0;
			#endregion // User Code (18)
		}

		/// <summary>
		/// ShutoffHead, MaxOperatingHead and DesignHead are separate lookups with 0 defaults; no
		/// ordering among them is checked here.
		/// </summary>
		public double ShutoffHead(int id)
		{
			#region User Code (19)
			if (ShutoffHeads.Contains(id) && ShutoffHeads[id] != null)
				return (double)ShutoffHeads[id];
			return 0;
			#endregion // User Code (19)
		}

		public int SpeedEfficiencyCurveCount(int id)
		{
			#region User Code (20)
			if (SpeedEfficiencyCurveCounts.Contains(id) && SpeedEfficiencyCurveCounts[id] != null)
				return (int)SpeedEfficiencyCurveCounts[id];
			return 0;
			#endregion // User Code (20)
		}

		#region Private Properties
		/// <summary>
		/// Each property returns its field unchanged, so before Initialize it yields null and after
		/// it the exact dictionary the caller passed.
		/// </summary>
		private System.Collections.IDictionary DesignDischarges
		{
			#region User Code (21)
			get { return designdischarges; }
			#endregion // User Code (21)
		}
		private System.Collections.IDictionary DesignHeads
		{
			#region User Code (22)
			get { return designheads; }
			#endregion // User Code (22)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_FullSpeeds
		{
			#region User Code (23)
			get { return idahopumpdefinition_fullspeeds; }
			#endregion // User Code (23)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows
		{
			#region User Code (24)
			get { return idahopumpdefinition_hasuserdefinedbestefficiencymaxflows; }
			#endregion // User Code (24)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_IsVariableSpeedDrives
		{
			#region User Code (25)
			get { return idahopumpdefinition_isvariablespeeddrives; }
			#endregion // User Code (25)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_MotorEfficiencys
		{
			#region User Code (26)
			get { return idahopumpdefinition_motorefficiencys; }
			#endregion // User Code (26)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_PumpAndMotorInertias
		{
			#region User Code (27)
			get { return idahopumpdefinition_pumpandmotorinertias; }
			#endregion // User Code (27)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_ReverseSpinAlloweds
		{
			#region User Code (28)
			get { return idahopumpdefinition_reversespinalloweds; }
			#endregion // User Code (28)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_SpecificSpeeds
		{
			#region User Code (29)
			get { return idahopumpdefinition_specificspeeds; }
			#endregion // User Code (29)
		}
		private System.Collections.IDictionary IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows
		{
			#region User Code (30)
			get { return idahopumpdefinition_userdefinedbestefficiencymaxflows; }
			#endregion // User Code (30)
		}
		private System.Collections.IDictionary MaxOperatingDischarges
		{
			#region User Code (31)
			get { return maxoperatingdischarges; }
			#endregion // User Code (31)
		}
		private System.Collections.IDictionary MaxOperatingHeads
		{
			#region User Code (32)
			get { return maxoperatingheads; }
			#endregion // User Code (32)
		}
		private System.Collections.IDictionary PumpDefinitionTypes
		{
			#region User Code (33)
			get { return pumpdefinitiontypes; }
			#endregion // User Code (33)
		}
		private System.Collections.IDictionary PumpEfficiencyTypes
		{
			#region User Code (34)
			get { return pumpefficiencytypes; }
			#endregion // User Code (34)
		}
		private System.Collections.IDictionary PumpFlowDepthCurveCounts
		{
			#region User Code (35)
			get { return pumpflowdepthcurvecounts; }
			#endregion // User Code (35)
		}
		private System.Collections.IDictionary PumpFlowVolumeCurveCounts
		{
			#region User Code (36)
			get { return pumpflowvolumecurvecounts; }
			#endregion // User Code (36)
		}
		private System.Collections.IDictionary ShutoffHeads
		{
			#region User Code (37)
			get { return shutoffheads; }
			#endregion // User Code (37)
		}
		private System.Collections.IDictionary SpeedEfficiencyCurveCounts
		{
			#region User Code (38)
			get { return speedefficiencycurvecounts; }
			#endregion // User Code (38)
		}
		#endregion // Private Properties
		#region Private Fields
		/// <summary>
		/// One dictionary per lookup; this class only reads them with Contains and the indexer,
		/// never writes to them.
		/// </summary>
		private System.Collections.IDictionary designdischarges;
		private System.Collections.IDictionary designheads;
		private System.Collections.IDictionary idahopumpdefinition_fullspeeds;
		private System.Collections.IDictionary idahopumpdefinition_hasuserdefinedbestefficiencymaxflows;
		private System.Collections.IDictionary idahopumpdefinition_isvariablespeeddrives;
		private System.Collections.IDictionary idahopumpdefinition_motorefficiencys;
		private System.Collections.IDictionary idahopumpdefinition_pumpandmotorinertias;
		private System.Collections.IDictionary idahopumpdefinition_reversespinalloweds;
		private System.Collections.IDictionary idahopumpdefinition_specificspeeds;
		private System.Collections.IDictionary idahopumpdefinition_userdefinedbestefficiencymaxflows;
		private System.Collections.IDictionary maxoperatingdischarges;
		private System.Collections.IDictionary maxoperatingheads;
		private System.Collections.IDictionary pumpdefinitiontypes;
		private System.Collections.IDictionary pumpefficiencytypes;
		private System.Collections.IDictionary pumpflowdepthcurvecounts;
		private System.Collections.IDictionary pumpflowvolumecurvecounts;
		private System.Collections.IDictionary shutoffheads;
		private System.Collections.IDictionary speedefficiencycurvecounts;
		#endregion // Private Fields
	}
}
