/*
 * Reads an MX drainage scheme into keyed tables of nodes, pipes, lateral pipes, tap nodes, areas,
 * coordinates and profiles, and records the MX file name on the domain data set. The ReadAll
 * methods fill the maps, whose getters create them on first use. Pipe reading is given CoordsMap
 * and NodeMap, and lateral reading looks up carrier pipes in LinkMap, so coordinates, nodes and
 * pipes are read before laterals. Elements that fail to initialise are reported as notifications
 * against the active scenario. Units and Udx are built from the metric flag at first access, so
 * IsMetric is set before then.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Domain;
using Syrofen.MX.Importers;
using Syrofen.MX.Data;

using Bentley.Civil.MX.Interop.MXDrainage;

namespace Syrofen.MX.Base
{
	public partial class MXProjectBase
	{
        private MXLibraryImporter m_libraryImporter;
		private MXSchemeParameter m_SchemeParameter;
		private MXLibrary m_library = null;
		
		private IDomainDataSet m_iDomainDataSet;
        private HmiProductBeta m_productBeta;

		/// <summary>
		/// Cached alternative type id; a value of zero or less makes MXAlternativeTypeId look it up
		/// again.
		/// </summary>
		private int m_MXAlternativeId = -1;

		private MXUdxDefs m_Refs = null;

		private ArrayList m_Notifications = null;

		private MXUnits m_Units = null;
		private bool m_metric = true;

		private bool m_isSUDA = false;

		private Hashtable m_ProfileMap = null;
		private Hashtable m_NodeMap = null;
		private Hashtable m_TapNodeMap = null;
		private Hashtable m_AreaMap = null;
		private Hashtable m_LinkMap = null;
        private Hashtable m_LateralLinkMap = null;
		private Hashtable m_NetworkMap = null;
		private Hashtable m_pipeLibMap = null;
        private Hashtable m_pipeLibDiaMap = null;
        private Hashtable m_CoordsMap = null;
        private Hashtable m_pipeLibAttrMap = null;
		private Hashtable m_pipeLibPipeMap = null;
        private string m_libraryName;

		public MXProjectBase()
        {
            IsSUDA = false;
			InitializeUnits();
        }

        public MXProjectBase(IDomainDataSet iDomainDataSet, HmiProductBeta product)
        {
            DomainDataSet = iDomainDataSet;
            HmiProduct = product;

            IsSUDA = false;
			InitializeUnits();
        }

        public void AddNotification(int elType, int hmid, NotificationLevel level, string messageKey)
		{
			IUserNotification notify = new StandardUserNotification(6, level, messageKey, "MX", hmid, "", DomainDataSet.ScenarioManager.ActiveScenarioID);

			// The list is created with the first notification, so Notifications stays null until
			// one is added.
			if (Notifications == null)
			{
				m_Notifications = new ArrayList();
			}

			Notifications.Add(notify);
		}

		public void AddProjectData(string fileName)
		{
			// Adds the text field type to the data set the first time, then stores the file name
			// against the data set's own id.
			if (!DomainDataSet.DomainDataSetType().FieldTypeExists(MXFileNameField))
			{
				DomainDataSet.DomainDataSetType().AddFieldType(MXFileNameField, FieldDataType.Text);
			}

			IEditField field = DomainDataSet.FieldManager.DomainDataSetField(MXFileNameField) as IEditField;

			field.SetValue(DomainDataSet.Id, fileName);
		}

		public bool HasProjectData()
		{
			if (!DomainDataSet.DomainDataSetType().FieldTypeExists(MXFileNameField))
			{
				return false;
			}

			IField field = DomainDataSet.FieldManager.DomainDataSetField(MXFileNameField);

			object value = field.GetValue(DomainDataSet.Id);

			// A field that exists but holds no value counts as no project data.
			if (value == null)
			{
				return false;
			}

			return true;
		}

		public string ProjectDataFileName()
		{
			if (!DomainDataSet.DomainDataSetType().FieldTypeExists(MXFileNameField))
			{
				return null;
			}

			IField field = DomainDataSet.FieldManager.DomainDataSetField(MXFileNameField);

			// Null when the field type is missing or the stored value is not a string.
			return field.GetValue(DomainDataSet.Id) as string;
		}
		
		public bool ReadSchemeParameters(SchemeItem MXSchemeData)
		{
            // status is never changed here, so the method returns true once the parameters are
            // initialised from the scheme.
            int status = 0;

            m_SchemeParameter = new MXSchemeParameter();
            m_SchemeParameter.Initialize(MXSchemeData);

            return (status == 0) ? true : false;
		}

		public bool ReadAllNodes(SchemeItem MXSchemeData)
		{
			BentleyStatus statusResult = BentleyStatus.SUCCESS;

			foreach (PitItem item in MXSchemeData.Pits)
			{
				// Deleted pits are skipped; when a name is already in NodeMap the first node is
				// kept, and nodes that fail to initialise are dropped without a notification.
				if (item != null && item.Deleted == 0)
				{
					MXNetworkNode MXNode = new MXNetworkNode();

					if (MXNode.Initialize(item, MXSchemeData))
					{
						if (!NodeMap.ContainsKey(MXNode.Name))
						{
							NodeMap.Add(MXNode.Name, MXNode);
						}
					}
				}
			}

			// statusResult stays SUCCESS, so this returns true.
			return (bool) ((statusResult == BentleyStatus.SUCCESS) ? true : false);
		}

        public bool ReadAllLateralConnections(SchemeItem MXSchemeData)
        {
            // Index counts only laterals that initialise, and the map key is Index - 1, so
            // LateralLinkMap keys run 0, 1, 2 with no gaps; tempID is passed to each tap node
            // attempt and advances even when that attempt fails.
            int Index = 1;
            int tempID = 1;

            foreach (IntConnectItem item in MXSchemeData.IntConnects)
            {
                if (item != null && item.Deleted == 0)
                {
                    MXNetworkLateralPipe lateralPipe = new MXNetworkLateralPipe();

                    int legPipeRef = item.LegRef;
                    double upstreamPointX = item.PropEndX;
                    double upstreamPointY = item.PropEndY;

                    PitItem upstreamPit = null;
                    double upstreamInvert = double.NaN;
                    string upstreamNodeKey = string.Empty;

                    //find upstream node of lateral
                    foreach (PitItem pitItem in MXSchemeData.Pits)
                    {
                        if (pitItem != null && pitItem.Deleted == 0)
                        {
                            CoordItem pitCoord = pitItem.Coord;

                            // A pit matches when both X and Y lie within 0.001 of the lateral's
                            // point; the first match in pit order wins.
                            if (Math.Abs(pitCoord.X - upstreamPointX) < 0.001 && Math.Abs(pitCoord.Y - upstreamPointY) < 0.001)
                            {
                                upstreamPit = pitItem;
                                break;
                            }
                        }
                    }

                    if (upstreamPit != null)
                    {
                        // pipe size is in sub-length units, levels in length units
                        Unit lengthUnit = UnitConversionManager.Current.UnitAt(Units.LengthUnit);
                        double upstreamPipeDiameter = lengthUnit.ConvertFrom(MXSchemeData.PropPipeSize, UnitConversionManager.Current.UnitAt(Units.SubLengthUnit));

                        // The pit invert is placed half a pipe diameter above the lateral's end
                        // level, while the lateral keeps the end level itself. Example in metric:
                        // a 30 cm pipe converts to 0.30 m, so an end level of 12.00 gives a pit
                        // invert of 12.15.
                        upstreamInvert = item.PropEndLevel + upstreamPipeDiameter / 2;

                        // Writes back into the scheme's own pit item, narrowed to float.
                        upstreamPit.InvertLevel = (float)upstreamInvert;
                        upstreamNodeKey = upstreamPit.PitNum.ToString();

                        lateralPipe.UpstreamInvert = item.PropEndLevel; 
                    }

                    double downstreamPointX = item.JunctEndX;
                    double downstreamPointY = item.JunctEndY;

                    //find downstream node of lateral
                    PitItem downstreamPit = null;
                    string downstreamNodeKey = string.Empty;

                    foreach (PitItem pitItem in MXSchemeData.Pits)
                    {
                        if (pitItem != null && pitItem.Deleted == 0)
                        {
                            CoordItem pitCoord = pitItem.Coord;

                            if (Math.Abs(pitCoord.X - downstreamPointX) < 0.001 && Math.Abs(pitCoord.Y - downstreamPointY) < 0.001)
                            {
                                downstreamPit = pitItem;
                                break;
                            }
                        }
                    }

                    MXNetworkTapNode lateralTapNode = null;
                    // set lateral downstream node if it is a pit
                    if (downstreamPit != null)
                    {
                        downstreamNodeKey = downstreamPit.PitNum.ToString();

                        double downstreamInvert = item.JunctPtLevel;

                        lateralPipe.DownstreamInvert = downstreamInvert; 
                    }
                    else // this lateral is connected to a pipe at MXT stage
                    {
                        // The tap node is stored under the lateral's TapNodeKey only when it
                        // initialises and that key is not already taken; lateralTapNode stays set
                        // either way and is used by the carrier invert step below.
                        lateralTapNode = new MXNetworkTapNode();

                        if (lateralTapNode.InitilizeTapNodeFromLateral(item, tempID++, downstreamPointX, downstreamPointY, MXSchemeData, this))
                        {
                            //set up the location data for insert point at carrier pipe
                            lateralPipe.SetTapNodeConnectionPoint(downstreamPointX, downstreamPointY);

                            if (!TapNodeMap.ContainsKey(lateralPipe.TapNodeKey))
                            {
                                TapNodeMap.Add(lateralPipe.TapNodeKey, lateralTapNode);
                            }
                        }
                    }

                    // set carrier pipe name
                    if (item.LegRef >= 0)
                    {
                        // Pipe names are the leg reference as text; Pipe returns null when LinkMap
                        // has no such name, for example when pipes have not been read yet, and the
                        // carrier name is then left unset.
                        MXNetworkPipe carrierPipe = Pipe(item.LegRef.ToString().Trim());
                        if (carrierPipe != null)
                        {
                            lateralPipe.CarrierPipeNameKey = carrierPipe.Name;

                            // for now lateral is only connected to pipes, 
                            //set invert at the junction point at carrier pipe
                            if (lateralTapNode != null)
                            {
                                double carrierPipeOldLength = MathLibrary.CalculateLineLength(carrierPipe.UpstreamNode.Point, carrierPipe.DownstreamNode.Point);
                                double latOldLength = MathLibrary.CalculateLineLength(carrierPipe.UpstreamNode.Point, lateralTapNode.Point);

                                // Linear interpolation of the carrier invert by the tap's
                                // straight-line distance from the carrier's upstream node.
                                // Example: a carrier 100 long with a tap 25 from upstream gives a
                                // ratio of 0.25, so inverts of 10.0 and 8.0 give 10.0 × 0.75 + 8.0
                                // × 0.25 = 9.5.
                                double drainage_ratio = latOldLength / carrierPipeOldLength;
                                
                                double tapInvert = carrierPipe.UpstreamInvert * (1 - drainage_ratio) + carrierPipe.DownstreamInvert * drainage_ratio;

                                double tapInvert_Meter = Unit.Feet.ConvertFrom(tapInvert, Unit.Meters);
                                double carrierPipeDiameter_Meter = Unit.Feet.ConvertFrom(carrierPipe.Diameter, Unit.Meters);
                                
                                lateralTapNode.SetConnectionDataAtCarrierPipe(tapInvert_Meter, carrierPipeDiameter_Meter);
                            }
                        }
                    }

                    if (lateralPipe.InitializeLateral(item, Index, upstreamNodeKey, downstreamNodeKey, NodeMap, CoordsMap, MXSchemeData, this))
                    {
                        if (!LateralLinkMap.Contains(Index - 1))
                        {
                            LateralLinkMap.Add(Index - 1, lateralPipe);
                        }

                        Index++;
                    }
                    else
                    {
                        // A failed lateral is reported with hmid -1 and does not use up an Index.
                        AddNotification(lateralPipe.DomainElementType(), -1, NotificationLevel.Error, "BadMXPipe");
                    }
                    
                }
            }

            // Returns true in every case; failures show up only as notifications.
            return true;
        }

		public bool ReadAllPipes(SchemeItem MXSchemeData)
		{
            // Counts legs whose trimmed PipeNum is exactly "0.000"; every pipe, zero-numbered or
            // not, is built with the count reached so far, so the first such leg gets 1.
            int zeroLegCount = 0;

			foreach (LegItem item in MXSchemeData.Legs)
			{
				if (item != null && item.Deleted == 0)
				{
					if (item.PipeNum.Trim() == "0.000")
					{
                        zeroLegCount++;
					}
                    

                    MXNetworkPipe MXLeg = new MXNetworkPipe(zeroLegCount);

					// Initialisation is given NodeMap and CoordsMap, so those are filled before
					// this runs; a failure is reported, and a duplicate name keeps the first pipe.
					if (MXLeg.Initialize(item, NodeMap, CoordsMap, MXSchemeData))
					{
						if (!LinkMap.ContainsKey(MXLeg.Name))
						{
							LinkMap.Add(MXLeg.Name, MXLeg);
						}
					}
					else
					{
						AddNotification(MXLeg.DomainElementType(), -1, NotificationLevel.Error, "BadMXPipe");
					}
				}
			}

			return true;
		}

		public bool ReadAllAreas(SchemeItem MXSchemeData)
		{
			foreach (RegionItem item in MXSchemeData.Regions)
			{
				if (item != null && item.Deleted == 0)
				{
					MXNetworkArea MXArea = new MXNetworkArea();

					if (MXArea.Initialize(item, MXSchemeData))
					{
						if (!AreaMap.ContainsKey(MXArea.Name))
						{
							AreaMap.Add(MXArea.Name, MXArea);
						}
					}
				}
			}

			return true;
		}

		public bool ReadAllCoords(SchemeItem MXSchemeData)
		{
            foreach (CoordItem item in MXSchemeData.Coords)
            {
                if (item != null)
                {
                    // Hashtable.Add throws on a repeated key, so coordinate indices must be
                    // unique; null entries are skipped.
                    CoordsMap.Add(item.Index, item);
                }
            }

			return true;
		}
        
        public Hashtable CoordsMap
        {
            get
            {
                if (m_CoordsMap == null)
                {
                    m_CoordsMap = new Hashtable();
                }

                return m_CoordsMap;
            }
        }

		public bool ReadAllProfiles(SchemeItem MXSchemeData)
		{
			foreach (LegItem item in MXSchemeData.Legs)
			{
				if (item != null && item.Deleted == 0)
				{
					MXProfileElement MXProfile = new MXProfileElement();

					if (MXProfile.Initialize(item))
					{
						// Keyed by PipeNum as read, without trimming; the first profile for a
						// number wins.
						if (!ProfileMap.ContainsKey(item.PipeNum))
						{
							ProfileMap.Add(item.PipeNum, MXProfile);
						}
					}
				}
			}

			return true;
		}

		public void InitializeUnits()
		{
			// Both constructors call this, so a new project starts metric; change IsMetric before
			// Units or Udx is first read.
			IsMetric = true;
		}

		public MXNetworkNode Node(int hmid)
		{
			// Linear scan of every node comparing HMId; returns null when none matches.
			IDictionaryEnumerator itl = NodeMap.GetEnumerator();

			if (itl != null)
			{
				while (itl.MoveNext())
				{
					MXNetworkNode node = itl.Value as MXNetworkNode;

					if (node.HMId == hmid)
					{
						return node;
					}
				}
			}

			return null;
		}

		public bool NodeExists(string pName)
		{
			return NodeMap.Contains(pName);
		}

		/// <summary>
		/// The Hashtable indexer yields null for an unknown key, so these lookups return null
		/// rather than throwing.
		/// </summary>
		public MXNetworkNode Node(string pName)
		{
			return (MXNetworkNode)NodeMap[pName];
		}

		public MXNetworkPipe Pipe(string pName)
		{
			return (MXNetworkPipe)LinkMap[pName];
		}

        public MXNetworkLateralPipe LateralPipe(int lateralPipeNum)
		{
			// Keys are the zero-based positions assigned by ReadAllLateralConnections.
			return (MXNetworkLateralPipe)LateralLinkMap[lateralPipeNum];
		}
        
        public MXNetworkTapNode TapNode(MXNetworkLateralPipe lateral)
        {
            // Null when no tap node was stored under the lateral's TapNodeKey.
            return (MXNetworkTapNode)TapNodeMap[lateral.TapNodeKey];
        }
        
        public MXNetworkArea Area(string pName)
        {
			return (MXNetworkArea)AreaMap[pName];
        }

        public bool IsSUDA
        {
            get
            {
                return m_isSUDA;
            }
            set
            {
                m_isSUDA = value;
            }
        }

        // Name of the HMI field with data
        public static string MXFileNameField
        {
            get
            {
                return "MXFileName";
            }
        }

        //Name of the HMI field with data
        public static string MXLibraryNameField
        {
            get
            {
                return "MXLibraryName";
            }
        }

        public bool IsMetric
        {
            get
            {
                return m_metric;
            }
            set
            {
                m_metric = value;
            }
        }

        public IDomainDataSet DomainDataSet
        {
            get
            {
                return m_iDomainDataSet;
            }
            set
            {
                m_iDomainDataSet = value;
            }
        }

        public HmiProductBeta HmiProduct
        {
            get
            {
                return m_productBeta;
            }
            set
            {
                m_productBeta = value;
            }
        }

        public int MXAlternativeTypeId
        {
            get
            {
                if (m_MXAlternativeId <= 0)
                {
                    // Looks up the user-defined extensions alternative type and caches its id.
                    IAlternativeType type = DomainDataSet.DomainDataSetType().AlternativeType((int)AlternativeType.HMIUserDefinedExtensionsAlternative);

                    m_MXAlternativeId = type.Id;
                }

                return m_MXAlternativeId;
            }
            set
            {
                m_MXAlternativeId = value;
            }
        }
        
        public MXUdxDefs Udx
        {
            get
            {
                // Built once from IsMetric at first access; later changes to IsMetric do not
                // rebuild it.
                if (m_Refs == null)
                {
					m_Refs = new MXUdxDefs(IsMetric);
                }

                return m_Refs;
            }
        }

		public ArrayList Notifications
		{
			get
			{
				return m_Notifications;
			}
		}


		public MXUnits Units
		{ 
			get
			{
				// Built from m_metric at first access and kept, like Udx.
				if (m_Units == null)
				{
					m_Units = new MXUnits(m_metric);
				}

				return m_Units;
			}
		}

        public Hashtable ProfileMap
		{
			get
			{
				// Each map getter creates its table on first access, so the maps returned are
				// never null and start empty.
				if (m_ProfileMap == null)
				{
					m_ProfileMap = new Hashtable();
				}

				return m_ProfileMap;
			}
		}

        public Hashtable LinkMap
		{
			get
			{
				if (m_LinkMap == null)
				{
					m_LinkMap = new Hashtable();
				}

				return m_LinkMap;
			}
		}

        public Hashtable LateralLinkMap
        {
            get
            {
                if (m_LateralLinkMap == null)
                {
                    m_LateralLinkMap = new Hashtable();
                }

                return m_LateralLinkMap;
            }
        }

        public Hashtable AreaMap
		{
			get
			{
				if (m_AreaMap == null)
				{
					m_AreaMap = new Hashtable();
				}

				return m_AreaMap;
			}
		}

        public Hashtable TapNodeMap
        {
            get
            {
                if (m_TapNodeMap == null)
                {
                    m_TapNodeMap = new Hashtable();
                }

                return m_TapNodeMap;
            }
        }

		public Hashtable NodeMap
		{
			get
			{
				if (m_NodeMap == null)
				{
					m_NodeMap = new Hashtable();
				}

				return m_NodeMap;
			}
		}

		public Hashtable NetworkMap
		{
			get
			{
				if (m_NetworkMap == null)
				{
					m_NetworkMap = new Hashtable();
				}

				return m_NetworkMap;
			}
		}

		public Hashtable PipeLibMap
		{
			get
			{
				if (m_pipeLibMap == null)
				{
					m_pipeLibMap = new Hashtable();
				}

				return m_pipeLibMap;
			}
		}

		public Hashtable PipeLibDiaMap
		{
			get
			{
				if (m_pipeLibDiaMap == null)
				{
					m_pipeLibDiaMap = new Hashtable();
				}

				return m_pipeLibDiaMap;
			}
		}

		public Hashtable PipeLibAttrMap
		{
			get
			{
				if (m_pipeLibAttrMap == null)
				{
					m_pipeLibAttrMap = new Hashtable();
				}

				return m_pipeLibAttrMap;
			}
		}

		public Hashtable PipeLibPipeMap
		{
			get
			{
				if (m_pipeLibPipeMap == null)
				{
					m_pipeLibPipeMap = new Hashtable();
				}

				return m_pipeLibPipeMap;
			}
		}

		public MXSchemeParameter SchemeParameter
		{
			get
			{
				return m_SchemeParameter;
			}
			set
			{
				m_SchemeParameter = value;
			}
		}

        public string LibraryName
        {
            get
            {
                return m_libraryName;
            }

            set
            {
                m_libraryName = value;
            }
        }

        public MXLibraryImporter LibraryImporter
        {
            get
            {
                return m_libraryImporter;
            }

            set
            {
                m_libraryImporter = value;
            }
        }
	}
}
