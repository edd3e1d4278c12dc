/*
 * Reads a water network database through DAO tables and queries and answers the element, support
 * element and option requests of the base GEMS data source, overriding a few of them. Element ID
 * requests are filtered by engine: calculation options and special mixing tanks are only passed
 * through for "EpaNetEngine". Simple control conditions, actions and controls are all derived from
 * the same source IDs and kept apart by negating them and subtracting a different offset for each
 * kind. Control sets are assembled per operational alternative into three instance maps, with
 * random keys standing in for repeated set IDs. Open must run first, since every query goes
 * through base.Database, and Close releases the lazily opened simple control table and resets the
 * control managers. Two static lookups translate attribute IDs to domain field names and graph
 * type values to chart types.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.Gems;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Idaho.Importer.Gems
{
	public sealed partial class GemsImporterDataSource : GemsImporterDataSourceBase
    {
		//Variables w/ Constructors First
		public IDictionary m_controlSetIDTocontrolIDsMap;
		/// <summary>
		/// Maps a random replacement key back to the transformed control set key it stands in for.
		/// GetCombinedLogicalAndSimpleControlSetIDs writes it only when a set key was already in
		/// use, so it stays empty when every set key is distinct.
		/// </summary>
		public IDictionary m_randomControlSetIDToRealControlSetIDMap;
		/// <summary>
		/// Maps an operational alternative ID to the random key given to its control set. Only
		/// alternatives whose set key collided get an entry, so a missing entry means the
		/// alternative's set kept its transformed key.
		/// </summary>
		public IDictionary m_alternativeIDToControlSetID;
		/// <summary>
		/// Cached recordset over HMISimpleControl. It is null until HMISimpleControlTable first
		/// opens it, and Close closes it and sets it back to null.
		/// </summary>
		private DaoRecordset m_simpleControlsTable;
		/// <summary>
		/// Has no initializer, so it is null until something assigns it; neither the constructor
		/// nor Close touches it.
		/// </summary>
		private	IDictionary m_GemsAttributeIDToDomainFieldNameMap;

		/// <summary>
		/// Calls the base constructor first, then creates the control set maps empty, so the ID
		/// queries can write to them at once; the simple control table is not opened here.
		/// </summary>
		public GemsImporterDataSource() : base()
		{
			// Maps each control set key returned by GetCombinedLogicalAndSimpleControlSetIDs to
			// the HmIDCollection of control IDs gathered for that set.
			this.m_controlSetIDTocontrolIDsMap = new Hashtable();
			// Hashtable compares boxed int keys by value, so an int key written during set
			// building finds its entry when looked up later with an equal int.
			this.m_randomControlSetIDToRealControlSetIDMap = new Hashtable();
			// Keys are the original alternative IDs, not transformed ones.
			this.m_alternativeIDToControlSetID = new Hashtable();
		}


		/// <summary>
		/// Releases instance state in a fixed order: the cached simple control table, then the
		/// working units of the three control managers, and last the base class state.
		/// </summary>
		public sealed override void Close()
		{
			// The null check lets Close run when the table was never opened, and run again after
			// an earlier Close.
			if (this.m_simpleControlsTable != null)
			{
				// The recordset is closed here, while base.Close has not yet run.
				this.m_simpleControlsTable.Close();
				// Clearing the field means a later read of HMISimpleControlTable opens a fresh
				// recordset instead of handing back the closed one.
				this.m_simpleControlsTable = null;
			}

			// Each manager is looked up by its control element type and cast with as, so a manager
			// that is missing or does not implement IControlManager becomes null instead of
			// throwing.
			IControlManager pipeControlManager = this.m_importer.DomainDataSet.SupportElementManager((int)DomainElementType.IdahoPipeControl) as IControlManager;
			IControlManager junctionControlManager = this.m_importer.DomainDataSet.SupportElementManager((int)DomainElementType.IdahoNodeControl) as IControlManager;
			IControlManager tankControlManager = this.m_importer.DomainDataSet.SupportElementManager((int)DomainElementType.IdahoTankControl) as IControlManager;
			// Working units are reset only when all three managers were found. If any one is null,
			// none of them is reset, and Close still goes on to base.Close.
			if (pipeControlManager != null && junctionControlManager != null && tankControlManager != null)
			{
				// Pipe, node and tank control managers are reset one after another. An exception
				// here skips base.Close.
				pipeControlManager.ResetWorkingUnits();
				junctionControlManager.ResetWorkingUnits();
				tankControlManager.ResetWorkingUnits();
			}


			// Runs last, after the table and the managers have been dealt with.
			base.Close();
		}

		//Methods FROM GemsImporterDataSourceBase
		public sealed override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
		{
			// Only the engine name "EpaNetEngine" reaches the base lookup. String.Equals is
			// ordinal and case-sensitive, so any other spelling or engine gets 0. A null
			// engineTypeName throws NullReferenceException here.
			if (engineTypeName.Equals("EpaNetEngine"))
			{
				// The scenario ID is passed to the base class unchanged.
				return  base.GetCalculationOptionsID(sourceScenarioID, engineTypeName);
			}
			else
			{
				// Every engine other than EpaNetEngine gets 0 without any database access.
				return 0;
			}
		}
 
		/// <summary>
		/// Changes the lookup for one element type only. Every other domain element type goes to
		/// the base implementation unchanged.
		/// </summary>
		public sealed override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
		{
			// The FCV calibration indicator is read directly from HMIModelingElement by its
			// modeling type.
			if (domainElementType == DomainElementType.IdahoFcvCalibrationIndicator)
			{
				// The PARAMETERS clause declares [@ModelingElementType] as Long, so the type is
				// bound as a typed parameter instead of being built into the SQL. The query
				// returns the ElementID of each HMIModelingElement row whose ElementType matches.
				DaoQueryDef query = base.Database.CreateQueryDef("PARAMETERS [@ModelingElementType] Long; SELECT HMIModelingElement.ElementID FROM HMIModelingElement WHERE HMIModelingElement.ElementType = [@ModelingElementType]");
				// The bound value is the FCV calibration indication modeling type.
				query.SetParameterValue("[@ModelingElementType]", hmiModelingElementType.hmiValveFcvCalibrationIndicationElementType);
				// GetElementIDsBasic runs the bound query and builds the returned collection from
				// it.
				return base.GetElementIDsBasic(query);
			}
			else
			{
				// All other domain element types use the base lookup.
				return base.DomainElementIDs(domainElementType);
			}
		}

		/// <summary>
		/// Special mixing tanks are reported only when subTypeID identifies EpaNetEngine. Every
		/// other modeling element type goes to the base lookup.
		/// </summary>
		public sealed override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			// No other modeling element type is filtered here.
			if ((type == ModelingElementType.SpecialMixingTank))
			{
				// subTypeID is compared with StringLibrary's hash of the string "EpaNetEngine", so
				// an engine is identified here by the hash of its name. Any other value gives an
				// empty result for this type.
				if(subTypeID != StringLibrary.GetHashCode("EpaNetEngine"))
				{
					// An empty collection rather than null, so callers can iterate the result
					// without a null check.
					return new HmIDCollection();
				}
				else
				{
					// The cast is to the same enum type, so this call is the same one the outer
					// else branch would make with these arguments.
					return base.ModelingElementIDs((ModelingElementType) ModelingElementType.SpecialMixingTank, subTypeID);
				}
			}
			else
			{
				// Every other modeling element type, for any subTypeID.
				return base.ModelingElementIDs(type, subTypeID);
			}
		}

		/// <summary>
		/// Reads two string entries from managerAttributes: "type" names the support element kind
		/// and "sourcetype" picks the source. Only the source "SimpleControls" is handled here. Any
		/// other source, including a missing "sourcetype", falls through to the base lookup by type
		/// name.
		/// </summary>
		public sealed override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			// The casts expect string values, so a non-string value throws InvalidCastException.
			// For a Hashtable, a missing key reads as null.
			string type = (string) managerAttributes["type"];
			string sourceType = (string) managerAttributes["sourcetype"];
			// sourceType is checked for null first, so dictionaries without a "sourcetype" entry
			// reach the base path. type has no null check, so a SimpleControls request without
			// "type" throws NullReferenceException at the first Equals.
			if (sourceType != null && sourceType.Equals("SimpleControls"))
			{
				// Conditions, actions and controls are read from the same simple control rows.
				// They differ only in the offset applied by their getter.
				if (type.Equals("IdahoControlCondition"))
				{
					// Yields IDs of the form -(id) - 100000.
					return this.GetSimpleControlConditionIDs();
				}
				else if (type.Equals("IdahoControlAction"))
				{
					// Yields IDs of the form -(id) - 1000000.
					return this.GetSimpleControlActionIDs();
				}
				else if (type.Equals("IdahoControl"))
				{
					// Yields IDs of the form -(id) - 10000000.
					return this.GetSimpleControlIDs();
				}
				else if(type.Equals("IdahoLogicalControlSet"))
				{
					// Control sets are not read as rows. They are built per operational
					// alternative, and building them also fills the three instance maps.
					return this.GetCombinedLogicalAndSimpleControlSetIDs();
				}
				else
				{
					// Any other type paired with sourcetype "SimpleControls" is rejected with
					// IndexOutOfRangeException.
					throw new IndexOutOfRangeException();
				}
			}
			else
			{
				// The string-only base overload is used, so any other entries in managerAttributes
				// are ignored on this path.
				return base.SupportElementIDs(type);
			}
		}

		/// <summary>
		/// Opens the file through the base class and then checks that it holds a WTRDemand table.
		/// The check has to follow base.Open because it uses base.Database.
		/// </summary>
		public sealed override void Open(string fileName)
		{
			// Exceptions from base.Open are not caught here and propagate unchanged.
			base.Open(fileName);
			try
			{
				// The table is opened only to prove that it exists and is closed at once; no rows
				// are read.
				base.Database.OpenTable("WTRDemand").Close();
			}
			catch (Exception)
			{
				// Any failure of the probe, whatever its cause, is replaced by an
				// ApplicationException carrying a localized message from TextManager. The original
				// exception is not attached as the inner exception, and the database opened by
				// base.Open is left as it is.
				throw new ApplicationException(TextManager.Current["gemsImporter.error.NotAWaterGEMS7File"]);
			}
		}

		/// <summary>
		/// Copies two project option values from the HMIProjectOptions table into data set fields.
		/// Each copy sits in its own try, so a failure in the first does not stop the second, and
		/// failures are only traced.
		/// </summary>
		public void ImportDataSetFields()
		{
			// Opens the options table through the GetTable helper. Both values below are read from
			// the same recordset.
			DaoRecordset options = this.GetTable("HMIProjectOptions");
			// Seek(1) positions the recordset on the options row with key 1 before any value is
			// read.
			options.Seek(1);

			// The field is found by name. The explicit cast sits outside the try, so a field that
			// exists but is not an IEditField throws InvalidCastException out of this method. A
			// null field fails only inside the try, when SetValue is called on it.
			IEditField control1 = (IEditField) this.m_importer.DomainDataSet.FieldManager.DomainDataSetField("IdahoDataSet_HmUse3DLength");
			try
			{
				// The column value is read untyped and passed straight to SetValue. A missing
				// column, or a value the field refuses, throws and is handled by the catch below.
				control1.SetValue(1, options.GetFieldValue("Use3DInterpolatedPipeLength"));
			}
			catch (Exception e)
			{
				// The exception is traced at Verbose level and swallowed, so the field keeps
				// whatever value it had before.
				TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "ImportDataSetFields", e);
			}

			// The same variable is reused for the second field, with the same cast rules as the
			// first.
			control1 = (IEditField) this.m_importer.DomainDataSet.FieldManager.DomainDataSetField("IdahoDataSet_HmRoundToNearest");
			try
			{
				// RoundPipeLength comes from the same options row that Seek selected above.
				control1.SetValue(1, options.GetFieldValue("RoundPipeLength"));
			}
			catch (Exception e)
			{
				// Swallowed and traced like the first failure, so bad option values never stop the
				// method.
				TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "ImportDataSetFields", e);
			}
		}

		/// <summary>
		/// For pipes and valves, asks the minor loss coefficient collection field to recompute its
		/// cached coefficients in bulk. An element type that lacks the field, or has it under
		/// another type, is skipped without error.
		/// </summary>
		public void ComputeCachedMinorLossCoefficients()
		{
			//Force the caching of minor loss coefficients for Valves and Pipes
			string[] elementTypes = new string[] {"IdahoPipe", "BaseValve"};
			// The loop covers exactly two element types, IdahoPipe and BaseValve.
			for (int i = 0; i < elementTypes.Length; i++)
			{
				// The field is looked up by name, by the category "Physical" and by element type,
				// then cast with as. A missing field or one of another class gives null.
				MinorLossCollectionField control = this.m_importer.DomainDataSet.FieldManager.DomainElementField("MinorLossCoefficientCollection", "Physical", elementTypes[i]) as MinorLossCollectionField;
				// The null check is what lets an element type without this field be skipped.
				if (control != null)
				{
					// One bulk call per element type.
					control.BulkReComputeCachedCoefficient();
				}
			}
		}

		/// <summary>
		/// Returns the ElementIDs of the demand records for one alternative, ordered by RecordID.
		/// managerAttributes is not read. The query joins HMIModelingElement, HMIElement and
		/// WTRDemandRecord on ElementID and keeps rows matching two fixed element type codes and
		/// the alternative.
		/// </summary>
		public HmIDCollection JunctionDemandIDs(int alternativeID, IDictionary managerAttributes)
		{
			// The alternative ID is written into the SQL with the invariant culture. The string
			// array is passed as the params object array of String.Format, so its one element
			// fills {0}. The using block disposes the recordset even if reading throws.
			using (DaoRecordset recordset = base.GetFromQuery(String.Format(CultureInfo.InvariantCulture, "SELECT WTRDemandRecord.ElementID FROM HMIModelingElement INNER JOIN (HMIElement INNER JOIN WTRDemandRecord ON HMIElement.ElementID = WTRDemandRecord.ElementID) ON HMIModelingElement.ElementID = HMIElement.ElementID WHERE HMIModelingElement.ElementType = 17 AND HMIElement.ElementType = 1 AND AlternativeID = {0} ORDER BY RecordID;", new string[] {alternativeID.ToString()}), RecordsetType.Snapshot))
			{
				// MoveLast fails on an empty DAO recordset, so the moves run only when there is at
				// least one row. On empty input RecordCount stays 0 and an empty collection is
				// returned.
				if ((!recordset.BOF && !recordset.EOF))
				{
					// A DAO snapshot reports its full RecordCount only after the last row has been
					// visited, so moving last gives an exact count for presizing below.
					recordset.MoveLast();
					// Moving back to the first row puts the cursor where the read loop has to
					// start.
					recordset.MoveFirst();
				}

				// RecordCount only sets the initial capacity. The loop decides how many IDs are
				// actually added.
				HmIDCollection IDs = new HmIDCollection(recordset.RecordCount);
				// Reads to EOF, one ID per record.
				while (!recordset.EOF)
				{
					// Column 0 is the only selected column, WTRDemandRecord.ElementID. An element
					// with several demand records appears once per record, in RecordID order.
					IDs.Add(recordset.GetInt32FieldValue((short) 0));
					// Advancing once per row ends the loop at EOF.
					recordset.MoveNext();
				}

				// Returned from inside using, so the recordset is disposed after the collection is
				// taken.
				return IDs;
			}
		}

		/// <summary>
		/// Pass-through to the base support element lookup for "RehabGroup". The next three methods
		/// differ only in the name passed.
		/// </summary>
		public HmIDCollection DesignerRehabGroupIDs()
		{
			return base.SupportElementIDs("RehabGroup");
		}

		/// <summary>
		/// Same pass-through for "DesignGroup".
		/// </summary>
		public HmIDCollection DesignerDesignGroupIDs()
		{
			return base.SupportElementIDs("DesignGroup");
		}

		/// <summary>
		/// Same pass-through for "DesignOptionGroup".
		/// </summary>
		public HmIDCollection DesignerDesignOptionGroupIDs()
		{
			return base.SupportElementIDs("DesignOptionGroup");
		}

		/// <summary>
		/// Same pass-through for "RehabOptionGroup".
		/// </summary>
		public HmIDCollection DesignerRehabOptionGroupIDs()
		{
			return base.SupportElementIDs("RehabOptionGroup");
		}

		/// <summary>
		/// Gives the base class the resource name of the map driver XML. The name is fixed and does
		/// not depend on the file that was opened.
		/// </summary>
		protected sealed override string MapDriverResourceName
		{
			// Returned as a literal, so every instance reports the same resource.
			get { return "Syrofen.Water.DataExchange.Gems.MapDriver.xml"; }
		}

		/// <summary>
		/// Opens HMISimpleControl on its first read and returns the same recordset on every later
		/// read until Close clears the field. It needs an open database because it goes through
		/// base.Database.
		/// </summary>
		private DaoRecordset HMISimpleControlTable
		{
			get
			{
				// Null means the table has not been opened yet or was released by Close.
				if (this.m_simpleControlsTable == null)
				{
					// The opened recordset is kept in the field so that Close can close it.
					this.m_simpleControlsTable = base.Database.OpenTable("HMISimpleControl");
				}

				// Later reads return this same cached recordset.
				return this.m_simpleControlsTable;
			}
		}

		/// <summary>
		/// Condition IDs are simple control source IDs negated with 100000 subtracted, so source ID
		/// 5 becomes -100005.
		/// </summary>
		private HmIDCollection GetSimpleControlConditionIDs()
		{
			// MoveWithOffset changes this collection in place, which is why each of the three
			// getters fetches its own copy instead of sharing one result.
			HmIDCollection coll = GetSimpleControlIDsBasic();
			// For source IDs 1 to 899999 the results fall between -100001 and -999999, clear of
			// the action range.
			MoveWithOffset(coll, 100000);

			return coll;
		}

		/// <summary>
		/// Action IDs use the same source rows with offset 1000000, so source ID 5 becomes
		/// -1000005.
		/// </summary>
		private HmIDCollection GetSimpleControlActionIDs()
		{
			HmIDCollection coll = GetSimpleControlIDsBasic();
			// For source IDs 1 to 8999999 the results fall between -1000001 and -9999999, so they
			// stay apart from both conditions and controls.
			MoveWithOffset(coll, 1000000);

			return coll;
		}

		/// <summary>
		/// Control IDs use offset 10000000, so source ID 5 becomes -10000005, below every action ID
		/// made from an ID under 9000000.
		/// </summary>
		private HmIDCollection GetSimpleControlIDs()
		{
			HmIDCollection coll = GetSimpleControlIDsBasic();
			// The largest offset puts controls furthest from zero of the three kinds.
			MoveWithOffset(coll, 10000000);
			
			return coll;
		}

		/// <summary>
		/// Builds one control set per operational alternative and returns their keys in alternative
		/// order. Each set holds the transformed IDs of the alternative's simple controls, then
		/// either the logical controls of the first control set linked to the alternative or, when
		/// none is linked, every logical control. The key is the transformed control set ID, or the
		/// transformed alternative ID when no set is linked. A key already in
		/// m_controlSetIDTocontrolIDsMap is replaced by a random int, recorded in the other two
		/// maps.
		/// </summary>
		private HmIDCollection GetCombinedLogicalAndSimpleControlSetIDs()
		{
			// The query defs and recordsets are declared up front so the finally blocks below can
			// dispose them.
			DaoQueryDef simpleControlAlternativeQuery = null;
			DaoQueryDef controlSetSimpleControlQuery = null;
			DaoQueryDef controlSetQuery = null;
			DaoQueryDef allSimpleQuery = null;

			DaoRecordset simpleControlRecordset = null;
			DaoRecordset controlSetRecordset = null;
			DaoRecordset logicalControlRecordset = null;

			// alternativeID is reused: it starts as the alternative ID, may become the linked
			// control set ID, and ends as the set key. constantValue holds a random replacement
			// key.
			int alternativeID, constantValue;

			// Only alternatives of the "Operational" kind get a control set.
			HmIDCollection alternativeIDs = this.AlternativeIDs("Operational");
			// Used only for the early-exit test below.
			HmIDCollection logicalSourceIDs = base.SupportElementIDs("IdahoLogicalControlSet");
			// Exactly one operational alternative and no logical control sets gives an empty
			// result, before any query is created or any map is touched. With zero alternatives
			// this test fails, but the loop never runs, so the result is empty as well.
			if ((alternativeIDs.Count == 1 && logicalSourceIDs.Count == 0))
			{
				// Callers get an empty collection, not null.
				return new HmIDCollection();
			}

			// Random with no seed draws from the clock, so replacement keys differ from run to
			// run.
			Random random = new Random();
			// Selects the ControlID of each simple control whose control record belongs to the
			// bound alternative. The same query def is rebound for every alternative.
			simpleControlAlternativeQuery = base.Database.CreateQueryDef("PARAMETERS [@AlternativeID] Long; SELECT ControlID FROM HMISimpleControl INNER JOIN HMIControlRecord ON HMISimpleControl.ControlRecordID = HMIControlRecord.RecordID WHERE (((HMIControlRecord.AlternativeID)=[@AlternativeID]));");
			// The capacity is the alternative count, since each alternative adds exactly one key.
			HmIDCollection returnedValues = new HmIDCollection(alternativeIDs.Count);

			// Selects the ControlSetID of system control data whose record belongs to the bound
			// control alternative, skipping rows with no set. Only its first row is used below.
			controlSetSimpleControlQuery = base.Database.CreateQueryDef("PARAMETERS [@AlternativeID] Long; SELECT ControlSetID FROM HMISystemControlData INNER JOIN HMISystemControlRecord ON HMISystemControlData.ControlRecordID = HMISystemControlRecord.RecordID WHERE HMISystemControlRecord.ControlAlternativeID=[@AlternativeID] AND IsNull(HMISystemControlData.ControlSetID) = False");
			// Lists the LogicalControlID of each item in the bound logical control set.
			controlSetQuery = base.Database.CreateQueryDef("PARAMETERS [@ControlSetID] Long; SELECT LogicalControlID FROM HMILogicalControlSetItem WHERE LogicalControlSetID = [@ControlSetID]");
			// The outer finally disposes all four query defs once the loop is done or has thrown.
			try
			{
				// Selects every ControlID in HMILogicalControl. It is read once, before the loop,
				// and used for each alternative with no linked control set.
				allSimpleQuery = base.Database.CreateQueryDef("SELECT ControlID FROM HMILogicalControl");
				// Forward-only is enough because the rows are read once, in order.
				DaoRecordset rs = allSimpleQuery.OpenRecordset(RecordsetType.ForwardOnly);
				// Shared by every alternative without a linked set. AddRange copies its IDs into
				// each set's own collection.
				HmIDCollection allSimpleControls = new HmIDCollection();
				// The inner finally disposes this recordset even if a read throws.
				try
				{
					while(!rs.EOF)
					{
						// Column 0 is the only selected column, ControlID.
						allSimpleControls.Add(rs.GetInt32FieldValue((short) 0));
						rs.MoveNext();
					}
				}
				finally
				{
					// Disposed before the loop starts, since only its copied IDs are needed later.
					rs.Dispose();
				}
				
				// One pass per operational alternative, in the order AlternativeIDs returned them.
				for (int count = 0; count < alternativeIDs.Count; count++)
				{
					// alternativeID starts each pass as the alternative's own ID, which is used as
					// the set key when no control set is linked.
					alternativeID = alternativeIDs[count];
					// Both per-alternative queries are bound to the alternative ID before they are
					// reopened, because the query defs are shared across passes.
					simpleControlAlternativeQuery.SetParameterValue("[@AlternativeID]", alternativeIDs[count]);
					controlSetSimpleControlQuery.SetParameterValue("[@AlternativeID]", alternativeIDs[count]);
					// A new collection per alternative, because the map stores it by reference and
					// sets must not share one list.
					HmIDCollection ids = new HmIDCollection();
					try
					{
						// Opened after the parameters are bound, so the rows belong to this
						// alternative.
						simpleControlRecordset = simpleControlAlternativeQuery.OpenRecordset(RecordsetType.ForwardOnly);
						controlSetRecordset = controlSetSimpleControlQuery.OpenRecordset(RecordsetType.ForwardOnly);
						// Simple controls come first in the set's list, logical controls after
						// them.
						while (!simpleControlRecordset.EOF)
						{
							// Each simple control ID is passed through
							// TransformSimpleControlSourceID with the "SimpleControl" kind.
							// Logical control IDs added below are stored as they are read.
							ids.Add(GemsLibrary.TransformSimpleControlSourceID(simpleControlRecordset.GetInt32FieldValue((short)0), "SimpleControl"));
							simpleControlRecordset.MoveNext();
						}

						// EOF right after opening means the alternative has no linked control set.
						// It then receives every logical control, and alternativeID still holds
						// the alternative's own ID.
						if (controlSetRecordset.EOF)
						{
							// Copies the IDs into this set's own collection.
							ids.AddRange(allSimpleControls);
						}
						else
						{
							// Only the first linked set is read, and any further rows for the
							// alternative are ignored. From here alternativeID holds the control
							// set ID.
							alternativeID = controlSetRecordset.GetInt32FieldValue((short) 0);
							try
							{
								// The set's logical controls are fetched by binding the control
								// set ID just read.
								controlSetQuery.SetParameterValue("[@ControlSetID]", alternativeID);
								logicalControlRecordset = controlSetQuery.OpenRecordset(RecordsetType.ForwardOnly);
								while (!logicalControlRecordset.EOF)
								{
									// Logical control IDs are added untransformed after the simple
									// controls.
									ids.Add(logicalControlRecordset.GetInt32FieldValue((short) 0));
									logicalControlRecordset.MoveNext();
								}								
							}
							finally
							{
								// The logical recordset is disposed inside the else, once per
								// alternative that has a linked set.
								logicalControlRecordset.Dispose();
							}
						}
						// Both cases go through the same transform with the "SimpleControlSet"
						// kind. Alternative 12 with no linked set is transformed from 12; an
						// alternative linked to set 4 is transformed from 4.
						alternativeID = GemsLibrary.TransformSimpleControlSourceID(alternativeID, "SimpleControlSet");
						// The key may already be present because two alternatives link to the same
						// set, or because an earlier call on this instance stored it. Storing
						// under it again would overwrite the earlier alternative's list, so a
						// random key is drawn instead.
						if (this.m_controlSetIDTocontrolIDsMap.Contains(alternativeID))
						{
							// Random.Next gives a non-negative int below int.MaxValue. The new key
							// is not checked against keys already in the map.
							constantValue = random.Next();
							// Records which real set key the random key stands in for.
							this.m_randomControlSetIDToRealControlSetIDMap[constantValue] = alternativeID;
							// Keyed by the original alternative ID taken from the list, because
							// alternativeID has already been overwritten by this point.
							this.m_alternativeIDToControlSetID[alternativeIDs[count]] = constantValue;
							// From here on the random key is the one that is returned and stored.
							alternativeID = constantValue;
						}
						// Example: alternatives 1 and 2 both linked to set 4. The first adds the
						// transformed key of 4. The second adds a random key R, with R mapped to
						// the transformed key of 4 and alternative 2 mapped to R.
						returnedValues.Add(alternativeID);
						// A fresh or random key adds a new entry, so every earlier set keeps its
						// own list.
						this.m_controlSetIDTocontrolIDsMap[alternativeID] = ids;
				    }
				    finally
				    {
				        // Both recordsets are disposed on every pass, so the next pass reopens
				        // them with the newly bound parameter.
				        simpleControlRecordset.Dispose();
				        controlSetRecordset.Dispose();
				    }
                }
			}
			finally
			{
				// The query defs are released once, after all alternatives, whether the loop
				// finished or threw.
				controlSetQuery.Dispose();
				simpleControlAlternativeQuery.Dispose();
				controlSetSimpleControlQuery.Dispose();
				allSimpleQuery.Dispose();
			}

			// Holds one key per operational alternative, in list order.
			return returnedValues;
		}

		/// <summary>
		/// Rewrites each entry in place as -(value) - offset. With offset 100000, 42 becomes
		/// -100042 and 0 becomes -100000. Nothing is returned; the caller's collection itself is
		/// changed.
		/// </summary>
		private void MoveWithOffset(HmIDCollection coll, int offset)
		{
			// Works by index so that each entry can be assigned back into the collection.
			for (int count = 0; count < coll.Count; count++)
			{
				// Negating first and then subtracting gives the same result as -(value + offset).
				coll[count] = -coll[count];
				coll[count] = coll[count] - offset;
			}
		}

		/// <summary>
		/// Builds a new table on every call. It maps a (negative attribute ID, element type name)
		/// pair to a (domain field name, (category, results group)) pair. Input fields carry a
		/// category such as "Physical" or "InitialSettings" with an empty results group; result
		/// fields carry an empty category and a results group such as "IdahoPipeResults".
		/// </summary>
		private IDictionary GetGemsAttributeIDToDomainFieldNameMap()
		{
			// 300 is only the initial capacity, and the Hashtable grows past it. Entries are set
			// through the indexer, so a repeated key would replace the earlier value instead of
			// throwing. A lookup with a newly built Pair finds an entry only if Pair compares by
			// value.
			IDictionary gemsAttributeIDToDomainFieldNameMap = new Hashtable(300);

		////  Add PumpResultControlStatus for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"StandardPump")] =
				 new Pair("PumpResultControlStatus", new Pair("", "IdahoPumpResults"));
		////  Add PipeResultControlStatus for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"IdahoPipe")] =
				 new Pair("PipeResultControlStatus", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPipeResults_PipeDischarge for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeDischarge", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPumpResults_ResultDischarge for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"StandardPump")] =
				 new Pair("IdahoPumpResults_ResultDischarge", new Pair("", "IdahoPumpResults"));
		////  Add IdahoPipeResults_PipeAbsoluteFlow for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeAbsoluteFlow", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPumpResults_PumpAbsoluteFlow for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"StandardPump")] =
				 new Pair("IdahoPumpResults_PumpAbsoluteFlow", new Pair("", "IdahoPumpResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"FCV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"PBV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"PSV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"TCV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"GPV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveVelocity for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"PRV")] =
				 new Pair("IdahoValveResults_ValveVelocity", new Pair("", "IdahoValveResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"PRV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"GPV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"PBV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"StandardPump")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"IdahoJunction")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"PSV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"IdahoTank")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"IdahoPipe")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"TCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"IdahoReservoir")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedAge for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -301,	"FCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedAge", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoFireFlowResults_AvailableFireFlow for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -304,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_AvailableFireFlow", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"PRV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"GPV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"PBV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"StandardPump")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"IdahoJunction")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"PSV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"IdahoTank")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"IdahoPipe")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"TCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"IdahoReservoir")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedConcentration for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -302,	"FCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedConcentration", new Pair("", "IdahoWaterQualityResults"));
		////  Add ValveResultControlStatus for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"FCV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add ValveResultControlStatus for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"PBV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add ValveResultControlStatus for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"PSV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add ValveResultControlStatus for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"TCV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add ValveResultControlStatus for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"GPV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add ValveResultControlStatus for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -326,	"PRV")] =
				 new Pair("ValveResultControlStatus", new Pair("", "IdahoValveResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"PRV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"PBV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"StandardPump")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"IdahoJunction")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"PSV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"IdahoTank")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"TCV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"GPV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"IdahoReservoir")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoDemandNodeResults_NodeDemand for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -297,	"FCV")] =
				 new Pair("IdahoDemandNodeResults_NodeDemand", new Pair("", "IdahoDemandNodeResults"));
		////  Add IdahoFireFlowResults_FireFlowBalanced for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -314,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_FireFlowBalanced", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_FireFlowIterations for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -313,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_FireFlowIterations", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"FCV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"PBV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"PSV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"TCV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"GPV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveDischarge for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -323,	"PRV")] =
				 new Pair("IdahoValveResults_ValveDischarge", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"FCV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"PBV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"PSV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"TCV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"GPV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveAbsoluteFlow for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -324,	"PRV")] =
				 new Pair("IdahoValveResults_ValveAbsoluteFlow", new Pair("", "IdahoValveResults"));
		////  Add IdahoFcvResults_CalculatedFlowSetting for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -352,	"FCV")] =
				 new Pair("IdahoFcvResults_CalculatedFlowSetting", new Pair("", "IdahoFcvResults"));
		////  Add IdahoPumpResults_ResultPumpHead for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -348,	"StandardPump")] =
				 new Pair("IdahoPumpResults_ResultPumpHead", new Pair("", "IdahoPumpResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"FCV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"PBV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"PSV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"TCV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"GPV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveHeadloss for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -350,	"PRV")] =
				 new Pair("IdahoValveResults_ValveHeadloss", new Pair("", "IdahoValveResults"));
		////  Add IdahoTcvResults_CalculatedHeadlossSetting for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -353,	"TCV")] =
				 new Pair("IdahoTcvResults_CalculatedHeadlossSetting", new Pair("", "IdahoTcvResults"));
		////  Add IdahoPipeResults_PipeHeadlossGradient for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -329,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeHeadlossGradient", new Pair("", "IdahoPipeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"PRV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"PBV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"StandardPump")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"IdahoJunction")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"PSV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"IdahoTank")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"TCV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"GPV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"IdahoReservoir")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoNodeResults_NodeRendatia for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -299,	"FCV")] =
				 new Pair("IdahoNodeResults_NodeRendatia", new Pair("", "IdahoNodeResults"));
		////  Add IdahoStorageResults_NetInflow for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -317,	"IdahoReservoir")] =
				 new Pair("IdahoStorageResults_NetInflow", new Pair("", "IdahoStorageResults"));
		////  Add IdahoStorageResults_NetInflow for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -317,	"IdahoTank")] =
				 new Pair("IdahoStorageResults_NetInflow", new Pair("", "IdahoStorageResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"FCV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"PBV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"StandardPump")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"PSV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"IdahoPipe")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"TCV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"GPV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsClosed for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -328,	"PRV")] =
				 new Pair("IdahoClosableElementResults_IsClosed", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"FCV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"PBV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"StandardPump")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"PSV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"IdahoPipe")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"TCV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"GPV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoClosableElementResults_IsOpen for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -327,	"PRV")] =
				 new Pair("IdahoClosableElementResults_IsOpen", new Pair("", "IdahoClosableElementResults"));
		////  Add IdahoConventionalTankResults_CalculatedTankLevel for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -355,	"IdahoTank")] =
				 new Pair("IdahoConventionalTankResults_CalculatedTankLevel", new Pair("", "IdahoConventionalTankResults"));
		////  Add IdahoFireFlowResults_MinimumSystemJunction for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -310,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_MinimumSystemJunction", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_CalculatedMinimumSystemPressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -305,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_CalculatedMinimumSystemPressure", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_TotalNeededMinimumZoneJunction for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -309,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_TotalNeededMinimumZoneJunction", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_CalculatedMinimumZonePressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -306,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_CalculatedMinimumZonePressure", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoStorageResults_Outflow for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -318,	"IdahoReservoir")] =
				 new Pair("IdahoStorageResults_Outflow", new Pair("", "IdahoStorageResults"));
		////  Add IdahoStorageResults_Outflow for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -318,	"IdahoTank")] =
				 new Pair("IdahoStorageResults_Outflow", new Pair("", "IdahoStorageResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"PRV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"PBV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"StandardPump")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"IdahoJunction")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"PSV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"IdahoTank")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"TCV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"GPV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"IdahoReservoir")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressure for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -298,	"FCV")] =
				 new Pair("IdahoPressureNodeResults_NodePressure", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPressureNodeResults_NodePressureHead for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -300,	"IdahoJunction")] =
				 new Pair("IdahoPressureNodeResults_NodePressureHead", new Pair("", "IdahoPressureNodeResults"));
		////  Add IdahoPipeResults_PipeHeadloss for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -330,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeHeadloss", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPressureValveResults_CalculatedPressureSetting for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -351,	"PBV")] =
				 new Pair("IdahoPressureValveResults_CalculatedPressureSetting", new Pair("", "IdahoPressureValveResults"));
		////  Add IdahoPressureValveResults_CalculatedPressureSetting for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -351,	"PRV")] =
				 new Pair("IdahoPressureValveResults_CalculatedPressureSetting", new Pair("", "IdahoPressureValveResults"));
		////  Add IdahoPressureValveResults_CalculatedPressureSetting for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -351,	"PSV")] =
				 new Pair("IdahoPressureValveResults_CalculatedPressureSetting", new Pair("", "IdahoPressureValveResults"));
		////  Add IdahoPumpResults_ResultRelativeSpeed for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -344,	"StandardPump")] =
				 new Pair("IdahoPumpResults_ResultRelativeSpeed", new Pair("", "IdahoPumpResults"));
		////  Add IdahoFireFlowResults_CalculatedResidualPressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -307,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_CalculatedResidualPressure", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_SatisfiesFireFlowConstraints for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -316,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_SatisfiesFireFlowConstraints", new Pair("", "IdahoFireFlowResults"));
		////  Add CalculatedTankStatus for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -357,	"IdahoTank")] =
				 new Pair("CalculatedTankStatus", new Pair("", "IdahoConventionalTankResults"));
		////  Add IdahoConventionalTankResults_CalculatedPercentFull for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -356,	"IdahoTank")] =
				 new Pair("IdahoConventionalTankResults_CalculatedPercentFull", new Pair("", "IdahoConventionalTankResults"));
		////  Add IdahoConventionalTankResults_CalculatedStorageVolume for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -354,	"IdahoTank")] =
				 new Pair("IdahoConventionalTankResults_CalculatedStorageVolume", new Pair("", "IdahoConventionalTankResults"));
		////  Add IdahoFireFlowResults_TotalFlowAvailable for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -311,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_TotalFlowAvailable", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_TotalFireFlowUpperLimit for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -308,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_TotalFireFlowUpperLimit", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoFireFlowResults_TotalFlowNeeded for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -312,	"IdahoJunction")] =
				 new Pair("IdahoFireFlowResults_TotalFlowNeeded", new Pair("", "IdahoFireFlowResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"PRV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"GPV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"PBV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"StandardPump")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"IdahoJunction")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"PSV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"IdahoTank")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"IdahoPipe")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"TCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"IdahoReservoir")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoWaterQualityResults_CalculatedTrace for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -322,	"FCV")] =
				 new Pair("IdahoWaterQualityResults_CalculatedTrace", new Pair("", "IdahoWaterQualityResults"));
		////  Add IdahoPipeResults_PipeTravelTime for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -331,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeTravelTime", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPipeResults_PipeVelocity for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -325,	"IdahoPipe")] =
				 new Pair("IdahoPipeResults_PipeVelocity", new Pair("", "IdahoPipeResults"));
		////  Add IdahoPumpWaterQualityResults_PumpDischargeAge for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -341,	"StandardPump")] =
				 new Pair("IdahoPumpWaterQualityResults_PumpDischargeAge", new Pair("", "IdahoPumpWaterQualityResults"));
		////  Add IdahoPumpResults_DischargeGrade for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -337,	"StandardPump")] =
				 new Pair("IdahoPumpResults_DischargeGrade", new Pair("", "IdahoPumpResults"));
		////  Add IdahoPumpResults_DischargePressure for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -336,	"StandardPump")] =
				 new Pair("IdahoPumpResults_DischargePressure", new Pair("", "IdahoPumpResults"));
		////  Add IdahoPumpWaterQualityResults_PumpDischargeTrace for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -343,	"StandardPump")] =
				 new Pair("IdahoPumpWaterQualityResults_PumpDischargeTrace", new Pair("", "IdahoPumpWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"FCV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"PBV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"PSV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"TCV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"GPV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveFromConcentration for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -339,	"PRV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveFromConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"FCV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"PBV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"PSV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"TCV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"GPV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_FromHydraulicGrade for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -334,	"PRV")] =
				 new Pair("IdahoValveResults_FromHydraulicGrade", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"FCV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"PBV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"PSV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"TCV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"GPV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoValveResults_ValveFromPressure for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -333,	"PRV")] =
				 new Pair("IdahoValveResults_ValveFromPressure", new Pair("", "IdahoValveResults"));
		////  Add IdahoPumpWaterQualityResults_PumpIntakeTrace for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -340,	"StandardPump")] =
				 new Pair("IdahoPumpWaterQualityResults_PumpIntakeTrace", new Pair("", "IdahoPumpWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"FCV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"PBV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"PSV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"TCV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"GPV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add IdahoValveWaterQualityResults_ValveToConcentration for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -342,	"PRV")] =
				 new Pair("IdahoValveWaterQualityResults_ValveToConcentration", new Pair("", "IdahoValveWaterQualityResults"));
		////  Add FireFlow_FireFlowUpperLimit for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -29,	"IdahoJunction")] =
				 new Pair("FireFlow_FireFlowUpperLimit", new Pair("FireFlow", ""));
		////  Add FireFlow_MinimumSystemPressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -32,	"IdahoJunction")] =
				 new Pair("FireFlow_MinimumSystemPressure", new Pair("FireFlow", ""));
		////  Add FireFlow_MinimumZonePressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -31,	"IdahoJunction")] =
				 new Pair("FireFlow_MinimumZonePressure", new Pair("FireFlow", ""));
		////  Add FireFlow_NeededFireFlow for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -28,	"IdahoJunction")] =
				 new Pair("FireFlow_NeededFireFlow", new Pair("FireFlow", ""));
		////  Add FireFlow_ResidualPressure for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -30,	"IdahoJunction")] =
				 new Pair("FireFlow_ResidualPressure", new Pair("FireFlow", ""));
		////  Add InitialSettings_FlowSetting for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -26,	"FCV")] =
				 new Pair("InitialSettings_FlowSetting", new Pair("InitialSettings", ""));
		////  Add ValveRENDATIAType_ValveRENDATIASetting for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -27,	"PBV")] =
				 new Pair("ValveRENDATIAType_ValveRENDATIASetting", new Pair("InitialSettings", ""));
		////  Add ValveRENDATIAType_ValveRENDATIASetting for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -27,	"PRV")] =
				 new Pair("ValveRENDATIAType_ValveRENDATIASetting", new Pair("InitialSettings", ""));
		////  Add ValveRENDATIAType_ValveRENDATIASetting for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -27,	"PSV")] =
				 new Pair("ValveRENDATIAType_ValveRENDATIASetting", new Pair("InitialSettings", ""));
		////  Add InitialSettings_TankInitialElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -27,	"IdahoTank")] =
				 new Pair("InitialSettings_TankInitialElevation", new Pair("InitialSettings", ""));
		////  Add InitialSettings_RelativeSpeedFactor for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -200,	"StandardPump")] =
				 new Pair("InitialSettings_RelativeSpeedFactor", new Pair("InitialSettings", ""));
		////  Add VariableAreaTankSectionType_TotalActiveVolume for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -10,	"IdahoTank")] =
				 new Pair("VariableAreaTankSectionType_TotalActiveVolume", new Pair("Physical", ""));
		////  Add Physical_TankAlarmElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -38,	"IdahoTank")] =
				 new Pair("Physical_TankAlarmElevation", new Pair("Physical", ""));
		////  Add NonCircularTankSectionType_TankAverageArea for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -9,	"IdahoTank")] =
				 new Pair("NonCircularTankSectionType_TankAverageArea", new Pair("Physical", ""));
		////  Add Physical_TankBaseElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -39,	"IdahoTank")] =
				 new Pair("Physical_TankBaseElevation", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"FCV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"PBV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"PSV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"TCV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"GPV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_ValveDiameter for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"PRV")] =
				 new Pair("Physical_ValveDiameter", new Pair("Physical", ""));
		////  Add Physical_PipeDiameter for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -2,	"IdahoPipe")] =
				 new Pair("Physical_PipeDiameter", new Pair("Physical", ""));
		////  Add Physical_EmitterCoefficient for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -173,	"IdahoJunction")] =
				 new Pair("Physical_EmitterCoefficient", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"PRV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"PBV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"StandardPump")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"IdahoJunction")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"PSV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"IdahoTank")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"TCV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"GPV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"IdahoReservoir")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_NodeElevation for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -4,	"FCV")] =
				 new Pair("Physical_NodeElevation", new Pair("Physical", ""));
		////  Add Physical_InactiveVolume for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -7,	"IdahoTank")] =
				 new Pair("Physical_InactiveVolume", new Pair("Physical", ""));
		////  Add Physical_TankMaximumElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -5,	"IdahoTank")] =
				 new Pair("Physical_TankMaximumElevation", new Pair("Physical", ""));
		////  Add Physical_MaximumRelativeSpeedFactor for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -192,	"StandardPump")] =
				 new Pair("Physical_MaximumRelativeSpeedFactor", new Pair("Physical", ""));
		////  Add Physical_TankMinimumElevation for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -6,	"IdahoTank")] =
				 new Pair("Physical_TankMinimumElevation", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"FCV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"PBV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"PSV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"TCV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"IdahoPipe")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"GPV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_CompositeMinorLoss for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -182,	"PRV")] =
				 new Pair("Physical_CompositeMinorLoss", new Pair("Physical", ""));
		////  Add Physical_PipeDiameter for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -360,	"IdahoPipe")] =
				 new Pair("Physical_PipeDiameter", new Pair("Physical", ""));
		////  Add Physical_PipeDiameter for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -359,	"IdahoPipe")] =
				 new Pair("Physical_PipeDiameter", new Pair("Physical", ""));
		////  Add Physical_DarcyWeisbachE for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -3,	"IdahoPipe")] =
				 new Pair("Physical_DarcyWeisbachE", new Pair("Physical", ""));
		////  Add Physical_HazenWilliamsC for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -177,	"IdahoPipe")] =
				 new Pair("Physical_HazenWilliamsC", new Pair("Physical", ""));
		////  Add Physical_PipeMannings for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -178,	"IdahoPipe")] =
				 new Pair("Physical_PipeMannings", new Pair("Physical", ""));
		////  Add Physical_PipeMannings for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -179,	"IdahoPipe")] =
				 new Pair("Physical_PipeMannings", new Pair("Physical", ""));
		////  Add CircularTankSectionType_TankDiameter for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -8,	"IdahoTank")] =
				 new Pair("CircularTankSectionType_TankDiameter", new Pair("Physical", ""));
		////  Add FixedHeadType_TargetHead for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -191,	"StandardPump")] =
				 new Pair("FixedHeadType_TargetHead", new Pair("Physical", ""));
		////  Add TwoCompartmentType_Compartment1 for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -82,	"IdahoTank")] =
				 new Pair("TwoCompartmentType_Compartment1", new Pair("Constituent", ""));
		////  Add BaselineConcentration for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -23,	"IdahoReservoir")] =
				 new Pair("BaselineConcentration", new Pair("Constituent", ""));
		////  Add BaselineConcentration for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -23,	"IdahoJunction")] =
				 new Pair("BaselineConcentration", new Pair("Constituent", ""));
		////  Add BaselineConcentration for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -23,	"IdahoTank")] =
				 new Pair("BaselineConcentration", new Pair("Constituent", ""));
		////  Add Age_InitialAge for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"PRV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"PBV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"StandardPump")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"IdahoJunction")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"PSV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"IdahoTank")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"TCV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"GPV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"IdahoReservoir")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Age_InitialAge for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -24,	"FCV")] =
				 new Pair("Age_InitialAge", new Pair("Age", ""));
		////  Add Constituent_InitialConcentration for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"PRV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"PBV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"StandardPump")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"IdahoJunction")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"PSV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"IdahoTank")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"TCV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"GPV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"IdahoReservoir")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Constituent_InitialConcentration for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -22,	"FCV")] =
				 new Pair("Constituent_InitialConcentration", new Pair("Constituent", ""));
		////  Add Trace_InitialTrace for IdahoPRV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"PRV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoPBV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"PBV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoPump
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"StandardPump")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"IdahoJunction")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoPSV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"PSV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"IdahoTank")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoTCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"TCV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoGPV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"GPV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"IdahoReservoir")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add Trace_InitialTrace for IdahoFCV
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -25,	"FCV")] =
				 new Pair("Trace_InitialTrace", new Pair("Trace", ""));
		////  Add MassBoosterType_BaselineMassRate for IdahoReservoir
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -375,	"IdahoReservoir")] =
				 new Pair("MassBoosterType_BaselineMassRate", new Pair("Constituent", ""));
		////  Add MassBoosterType_BaselineMassRate for IdahoJunction
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -375,	"IdahoJunction")] =
				 new Pair("MassBoosterType_BaselineMassRate", new Pair("Constituent", ""));
		////  Add MassBoosterType_BaselineMassRate for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -375,	"IdahoTank")] =
				 new Pair("MassBoosterType_BaselineMassRate", new Pair("Constituent", ""));
		////  Add TankMixingModel for IdahoTank
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -206,	"IdahoTank")] =
				 new Pair("TankMixingModel", new Pair("Constituent", ""));
		////  Add Constituent_WallReactionRate for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -21,	"IdahoPipe")] =
				 new Pair("Constituent_WallReactionRate", new Pair("Constituent", ""));
		////  Add Constituent_PipeZeroOrderWallReactionRate for IdahoPipe
			gemsAttributeIDToDomainFieldNameMap[new Pair((int) -20,	"IdahoPipe")] =
				 new Pair("Constituent_PipeZeroOrderWallReactionRate", new Pair("Constituent", ""));

			// Several attribute IDs can map to one field: -2, -359 and -360 for IdahoPipe all give
			// Physical_PipeDiameter. One ID can also map to different fields by element type: -326
			// gives PumpResultControlStatus for StandardPump and PipeResultControlStatus for
			// IdahoPipe.
			return gemsAttributeIDToDomainFieldNameMap;
		}

		/// <summary>
		/// Adds a field type named v7ElementDescription with the Memo data type to the given
		/// element type, then fills in its label, notes and category from localized text.
		/// </summary>
		private void Addv7DescriptionField(IDomainElementType domainElementType)
		{
			// AddFieldType returns the new field type, and the next lines set its display
			// properties.
			IFieldType descriptionField = domainElementType.AddFieldType("v7ElementDescription", (FieldDataType) FieldDataType.Memo);
			// The label, notes and category all come from TextManager.Current, so they follow the
			// current text language.
			descriptionField.Label = TextManager.Current["hwdg.info.v7ElementDescriptionFieldLabel"];
			descriptionField.Notes = TextManager.Current["hwdg.info.v7ElementDescriptionFieldNotes"];
			descriptionField.Category = TextManager.Current["hwdg.info.v7ElementDescriptionFieldCategory"];
		}

		/// <summary>
		/// Maps a graph type onto a chart type by its integer value. 0 to 4 give None, 5 gives
		/// HeadCurve, and 6 or 7 give TimePattern. Any other value, negatives included, throws
		/// IndexOutOfRangeException.
		/// </summary>
		private static ChartType GetChartType(hmiDomainElementGraphType graphType)
		{
			// Converting to int lets whole ranges of values be tested at once.
			int graphTypeValue = (int) graphType;
			// Both bounds are inclusive, so 0 and 4 each give None.
			if (graphTypeValue >= 0 && graphTypeValue <= 4)
			{
				return ChartType.None;
			}
			else if (graphTypeValue == 5)
			{
				// Only the exact value 5 gives a head curve.
				return ChartType.HeadCurve;
			}
			else if (graphTypeValue == 6 || graphTypeValue == 7)
			{
				// Example: a graph type with value 7 fails the first two tests and returns
				// TimePattern.
				return ChartType.TimePattern;
			}
			else
			{
				// Values above 7 or below 0 end up here.
				throw new IndexOutOfRangeException();
			}
		}
	}
}
