/*
 * Reads a FenleLix file and serves the conduits, manholes, outfalls and catchments of its pipes to
 * the data exchange. Open loads the file. DomainElementIDs then walks the pipe list for one
 * element type at a time and keys each element by the hash of its pipe label plus NodeID; for
 * manholes and outfalls it also maps their label-and-coordinates text to that key. The field
 * getters read public fields off the stored element by reflection and translate a conduit's
 * end-node labels through that second map, so nodes must be listed before conduit end nodes are
 * read. Scenarios, calculation options, selection sets and support elements come from the
 * project's data set, not from the file.
 */
using System;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public sealed class FenleLixImporterDataSource : ImporterDataSourceBase
	{
		private FenleLixFile m_fenleLixFile;
		private IDictionary m_baseAlternativeIDsCache;
		private IDictionary m_alternativeIDsCache;
		/// <summary>
		/// Maps an element ID (a string hash) to the Conduit, GravityJunction, Outfall or Catchment
		/// object it was made from.
		/// </summary>
		private	IDictionary m_dictionaryHashcodeToElements;
		/// <summary>
		/// Maps node label plus X and Y text to the ID of the manhole or outfall at that spot, for
		/// conduit end lookups.
		/// </summary>
		private	IDictionary m_dictionaryElementNodeLabelToHash;
		private DomainProjectBase m_domainProjectBase;


		
		#region Constructors

		public FenleLixImporterDataSource(DomainProjectBase adomainProjectBase) 
		{	
			m_fenleLixFile = new FenleLixFile();
			m_alternativeIDsCache = new Hashtable();	
			m_dictionaryHashcodeToElements = new Hashtable();
			m_dictionaryElementNodeLabelToHash = new Hashtable();	
			m_baseAlternativeIDsCache = new Hashtable();
			m_domainProjectBase = adomainProjectBase;
		}

		#endregion

		#region Method Overrides

		public override void Close()

		{
		}

		public override HmIDCollection GetAlternativeChildrenIDs(int baseID)
		{
			return new HmIDCollection(0);
		}

		public override HmIDCollection GetScenarioChildrenIDs(int baseID)
		{
			return new HmIDCollection(0);
		}

		public override int GetAlternativeID(int sourceScenarioID, string alternativeType)
		{
			// The scenario is ignored: each alternative type has one ID, that of the type itself
			// in the data set type.
			return DomainDataSet.DomainDataSetType().AlternativeType(alternativeType).Id;
		}

		public override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
		{
			// An unknown engine name gives 0 instead of throwing.
			if (DomainDataSet.DomainDataSetType().NumericalEngineTypeExists(engineTypeName))
			{
				return DomainDataSet.DomainDataSetType().NumericalEngineType(engineTypeName).Id;
			}
			else
			{
				return 0;
			}
		}
	
		public override bool SupportsAlternativeType(string alternativeType)
		{
			// We will support every alternative type found in the file
			return true;
		}
	
		public override HmIDCollection AlternativeIDs(string alternativeType)
		{
			// Alternatives don't ever have any children
			HmIDCollection alternativeIDCollection = new HmIDCollection(1);

			// Scenario 0 is passed only because GetAlternativeID ignores its scenario argument.
			alternativeIDCollection.Add(GetAlternativeID(0, alternativeType));

			return alternativeIDCollection;
		}
	
		public override HmIDCollection BaseAlternativeIDs(string alternativeType)
		{
			return AlternativeIDs(alternativeType);
		}
		
		public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
		{
			int i;
			HmIDCollection collectionDomainElementIDs;
			string name;

			int iCount = m_fenleLixFile.PipesList.Count;
			collectionDomainElementIDs = new HmIDCollection(GetDomainElementTypeCount(domainElementType));
		
			for(i = 0; i < iCount; i++)
			{
				name = ((Pipe)m_fenleLixFile.PipesList[i]).PipeLabel;

				if (domainElementType == DomainElementType.ConduitElementManager)
				{
					string nodeId = ((Pipe)m_fenleLixFile.PipesList[i]).Conduit.NodeID;
					// For example, label "P1" and NodeID "N7" give the hash of "P1N7".
					// String.GetHashCode is not guaranteed stable across processes or runtimes, so
					// these IDs hold only for the current run.
					int hashcode = (name + nodeId).GetHashCode();
					// Hashtable.Add throws ArgumentException on an existing key. The listing
					// therefore ends if two pipes share the same label-and-node text, if hashes
					// collide, or if this method is called a second time for the same type.
					m_dictionaryHashcodeToElements.Add(hashcode, ((Pipe)m_fenleLixFile.PipesList[i]).Conduit);
					collectionDomainElementIDs.Add(hashcode);
				}
				else if (domainElementType == DomainElementType.ManholeElementManager)
				{
					string id;
					string strX;
					string strY;
					string nodeNameCoordinates;
					int hashCodeIndentify;

					id = ((Pipe)m_fenleLixFile.PipesList[i]).GravityJunction.NodeID;
					strX = Convert.ToString(((Pipe)m_fenleLixFile.PipesList[i]).GravityJunction.GeometryX);
					strY = Convert.ToString(((Pipe)m_fenleLixFile.PipesList[i]).GravityJunction.GeometryY);
					// For example, node "MH1" at X 100.5, Y 200 gives "MH1100.5200".
					// Convert.ToString formats with the current culture, and GetValueForBasic
					// rebuilds the same key from a conduit's end coordinates.
					nodeNameCoordinates = id + strX + strY;

					hashCodeIndentify = (name + id).GetHashCode();
					m_dictionaryHashcodeToElements.Add(hashCodeIndentify, ((Pipe)m_fenleLixFile.PipesList[i]).GravityJunction);
					m_dictionaryElementNodeLabelToHash.Add(nodeNameCoordinates, hashCodeIndentify);

					collectionDomainElementIDs.Add(hashCodeIndentify);
				}
				else if (domainElementType == DomainElementType.OutfallElementManager)
				{
					// Pipes without an outfall, or without a catchment, add nothing for that type.
					if(((Pipe)m_fenleLixFile.PipesList[i]).HasOutfall())
					{
						string id;
						string strX;
						string strY;
						string nodeNameCoordinates;
						int hashCodeIndentify;

						id = ((Pipe)m_fenleLixFile.PipesList[i]).Outfall.NodeID;
						strX = Convert.ToString(((Pipe)m_fenleLixFile.PipesList[i]).Outfall.GeometryX);
						strY = Convert.ToString(((Pipe)m_fenleLixFile.PipesList[i]).Outfall.GeometryY);
						nodeNameCoordinates = id + strX + strY;

						hashCodeIndentify = (name + id).GetHashCode();
						m_dictionaryHashcodeToElements.Add(hashCodeIndentify, ((Pipe)m_fenleLixFile.PipesList[i]).Outfall);
						m_dictionaryElementNodeLabelToHash.Add(nodeNameCoordinates, hashCodeIndentify);

						collectionDomainElementIDs.Add(hashCodeIndentify);
					}	
				}
				else if (domainElementType == DomainElementType.CatchmentElementManager)
				{
					if(((Pipe)m_fenleLixFile.PipesList[i]).HasCatchment())
					{
						string catchmentID = ((Pipe)m_fenleLixFile.PipesList[i]).Catchment.NodeID;
						int hashCodeIndentify;

						// Catchments get no label-coordinate entry, so no conduit end resolves to
						// a catchment.
						hashCodeIndentify = (name + catchmentID).GetHashCode();

						m_dictionaryHashcodeToElements.Add(hashCodeIndentify, ((Pipe)m_fenleLixFile.PipesList[i]).Catchment);
						collectionDomainElementIDs.Add(hashCodeIndentify);
					}
				}

			}

			return collectionDomainElementIDs;
		}
		public override HmIDCollection BaseScenarioIDs()
		{
			HmIDCollection scenarioIDs = new HmIDCollection(1);

			// Returns a single fixed base scenario ID, made by hashing a constant name with
			// StringLibrary.GetHashCode.
			scenarioIDs.Add(StringLibrary.GetHashCode("FenleLixScenario~1"));

			return scenarioIDs;
		}
		public override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			// Only these four modeling types are served, all from the existing data set; any other
			// type throws NotSupportedException.
			switch ( type )
			{	
				case ModelingElementType.Scenario :
					return DomainDataSet.ScenarioManager.ElementIDs();
				case ModelingElementType.CalculationOptions :
				{
					NumericalEngineTypeCollection numericalEngineTypes = DomainDataSet.DomainDataSetType().NumericalEngineTypes();
					int count = numericalEngineTypes.Count;
					// subTypeID is an engine ID. The calculation options are looked up by that
					// engine's name, and no match gives an empty collection.
					for (int i=0; i < count; ++i)
					{
						INumericalEngineType engine = numericalEngineTypes[i];
						if (engine.Id == subTypeID)
						{
							return DomainDataSet.ScenarioManager.CalculationOptionsManager(engine.Name).ElementIDs();
						}
					}
					return new HmIDCollection();
				}
				case ModelingElementType.SelectionSet :
					return DomainDataSet.SelectionSetManager.ElementIDs();
				case ModelingElementType.EmbeddedStickyObject	:
					return DomainDataSet.EmbeddedStickyObjectManager.ElementIDs();
			}
			throw new NotSupportedException();
		}
		public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			// Support elements come from the data set manager named by the map's type attribute,
			// not from the file.
			return DomainDataSet.SupportElementManager((string)(managerAttributes["type"])).ElementIDs();
		}
		public override bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			// Every alternative and system-record value is reported as local.
			return true;
		}
	
		public override object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return GetValueForBasic(sourceElementID, fieldAttributes);
		}

		public override object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			return null;
		}

		public override object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			return GetValueForBasic(sourceElementID, fieldAttributes);
		}

		public override bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return true;
		}

		public override object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return null;
		}

		/// <summary>
		/// Must run before DomainElementIDs or GetDomainElementTypeCount, which both read
		/// PipesList.
		/// </summary>
		public override void Open(string astrFileName)
		{	
			// Open StormwaterModel file
			m_fenleLixFile.Open(astrFileName);
		}
		#endregion

		/// <summary>
		/// Only outfalls and manholes are counted per pipe; every other type falls back to one per
		/// pipe.
		/// </summary>
		public int GetDomainElementTypeCount(DomainElementType adomainElementType)
		{
			int x,
				iCountPipes,
				iCountOut,
				iCountNodes;
			iCountPipes = m_fenleLixFile.PipesList.Count;

			if(adomainElementType == DomainElementType.OutfallElementManager)
			{
				iCountOut = 0;
				for (x = 0; x < iCountPipes; x++)
				{
					// For example, 5 pipes of which 2 have an outfall give 2 for outfalls and 5
					// for conduits or catchments.
					if (((Pipe)m_fenleLixFile.PipesList[x]).HasOutfall())
					{
						iCountOut++;
					}
				}

				return iCountOut;
			}
			else if(adomainElementType == DomainElementType.ManholeElementManager)
			{
				iCountNodes = 0;
				for (x = 0; x < iCountPipes; x++)
				{
					if (((Pipe)m_fenleLixFile.PipesList[x]).HasGravityJunction())
					{
						iCountNodes++;
					}
				}

				return iCountNodes;
			}
			else
			{
				return iCountPipes;
			}
		}

		private HmIDCollection ModelingElementToHmIDCollection(ModelingElementCollection elements)
		{
			int i;
			int count;
			HmIDCollection modelingElement;
			count = elements.Count;
			modelingElement = new HmIDCollection(elements.Count);

			for(i = 0 ; i < count; i++)
			{
				modelingElement.Add(elements[i].Id);
			}
			return modelingElement;

		}

		/// <summary>
		/// The value of the element's field that the map names (sourcefield), or the values of its
		/// sourcefield1 to sourcefieldN (multiplesourcefields, sourcefieldtotal) as an object array.
		/// A conduit's end node (StartNodeID, EndNodeID) is given as the ID of the manhole or outfall
		/// of that label at that end's coordinates.
		/// </summary>
		private object GetValueForBasic(int sourceElementID, IDictionary fieldAttributes)
		{
			// An ID never listed by DomainElementIDs gives null here, and the field reads below
			// then throw NullReferenceException.
			object element = m_dictionaryHashcodeToElements[sourceElementID];
			if (fieldAttributes["multiplesourcefields"] != null)
			{
				int count = Convert.ToInt32((string)fieldAttributes["sourcefieldtotal"]);
				object[] values = new object[count];
				for (int i = 0; i < count; i++)
				{
					// Each name is read by reflection on the element's runtime type; GetField
					// finds public fields only.
					values[i] = element.GetType().GetField((string)fieldAttributes["sourcefield" + (i + 1)]).GetValue(element);
				}
				return values;
			}

			string fieldName = (string)fieldAttributes["sourcefield"];
			Conduit conduit = element as Conduit;
			if (conduit != null && fieldName == "StartNodeID")
			{
				// For example, StartNodeID "MH1" with upstream easting 100.5 and northing 200
				// looks up "MH1100.5200" and returns that manhole's ID; if no node matches, the
				// result is null.
				return m_dictionaryElementNodeLabelToHash[conduit.StartNodeID + Convert.ToString(conduit.UpstreamEasting) + Convert.ToString(conduit.UpstreamNorthing)];
			}
			if (conduit != null && fieldName == "EndNodeID")
			{
				return m_dictionaryElementNodeLabelToHash[conduit.EndNodeID + Convert.ToString(conduit.DownstreamEasting) + Convert.ToString(conduit.DownstreamNorthing)];
			}
			// A name that is not a public field makes GetField return null, and this line then
			// throws.
			return element.GetType().GetField(fieldName).GetValue(element);
		}

		private IDomainDataSet DomainDataSet
		{
			get { return this.m_domainProjectBase.DomainDataSet; }
		}

		public void SetProjectOptions()
		{
			// The header block is imported into the project only when TestUnitPermission reports
			// no test unit running; the assert is reverted after that step.
			TestUnitPermission.Assert();
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				m_fenleLixFile.ImportHeaderBlock(this.m_domainProjectBase);
			}
			TestUnitPermission.RevertAssert();
		}

		#region Overrides
		protected sealed override string MapDriverResourceName
		{
			get
			{
				return @"Syrofen.Storm.DataExchange.FenleLixImporter.MapDriver.xml";
			}
		}
		#endregion 
	}
}
