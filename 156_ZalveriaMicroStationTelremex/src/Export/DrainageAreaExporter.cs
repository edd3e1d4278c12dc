/*
 * Reads drainage area records from the domain data set into DrainageNetworkArea objects and writes
 * them into native area structures. GetData(area, useUDX) does the reading for one element ID:
 * label, area, outflow node name, time of concentration, C value, geometry and sub-area rows. The
 * parameterless GetData, LoadData and SyncAll each loop over areas and call it. LoadData builds
 * new areas from the area element IDs and registers them by name, while SyncAll refreshes areas
 * matched by label and then calls WriteData. Each entry point initializes the fields first if that
 * has not been done yet.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.GravityDerived.Domain;
using Zalveria.MicroStation.Telremex.Data;

namespace Zalveria.MicroStation.Telremex.Export
{
	public partial class DrainageAreaExporter : DrainageAreaProcessor
	{
		public DrainageAreaExporter(DrainageExporterProject pProj)
			:base(pProj)
		{}

		/// <summary>
		/// Fills area from the fields of the element whose ID is area.HMId. A null area, or an ID
		/// of zero or less, leaves the area untouched. The UDX fields are read only when useUDX is
		/// true.
		/// </summary>
		public void GetData(DrainageNetworkArea area, [MarshalAs(UnmanagedType.U1)] bool useUDX)
		{
			if (!Initialized)
                InitializeFields(true);

			if (area != null)
			{
				int CurrentId = area.HMId;
				if (CurrentId > 0)
				{
					area.Name = GetValue(LabelField, CurrentId) as string;


                    // The area value comes from the scaled field when the use-scaled flag is set,
                    // and from the user-defined area field otherwise.
                    if ((bool)GetValue(UseScaledAreaField, CurrentId) == true)
                    {
                        area.Area = (double)GetValue(ScaledAreaField, CurrentId);
                    }
                    else
                    {
                        area.Area = (double)GetValue(UserDefinedAreaField, CurrentId);
                    }

					if (useUDX)
					{
						area.HasMSElement = (bool) GetValue(IsMSElementField, CurrentId);
						area.ElementRef = GetValue(MSElementField, CurrentId) as string;
						area.BaseCValue = (double) GetValue(BaseCValueField, CurrentId);
					}

					// When the outflow field is null, -1 is passed to ProjectData.Node.
					int OutflowId = -1;
					if (GetValue(OutflowNodeField, CurrentId) != null)
					{
						OutflowId = (int) GetValue(OutflowNodeField, CurrentId);
					}
					// When the outflow node is found and has a name, that name replaces the label
					// read above, so the area is named after the node it drains to. Otherwise the
					// label stays and an informative notification is recorded.
					DrainageNetworkNode refNode = ProjectData.Node(OutflowId);
					if (refNode != null && refNode.Name != null)
					{
						area.Name = refNode.Name;
					}
					else
					{
						ProjectData.AddNotification(area.DomainElementType(), area.HMId, NotificationLevel.Informative, "MissingReferenceNodeName");
					}

					// The TOC field's working unit is set before reading, so GetDoubleValue
					// returns the value in that unit.
					IUnitizedField field = this.TOCField as IUnitizedField;
					field.WorkingUnitIndex = (UnitConversionManager.UnitIndex) 195;

					area.TOC = field.GetDoubleValue(CurrentId);
					area.CValue = (double) GetValue(CValueField, CurrentId);
					area.Points = GetValue(LinkGeometryField, CurrentId) as GeometryPoint[];

					ICollectionFieldListManager collection = (GetValue(RationalCollectionField, CurrentId) as ICollectionFieldListManager);
					area.NumberOfSubAreas = collection.Count;
					// The collection fields are reassigned on every call, so they point at this
					// area's sub-area collection. Its rows are then read by index i, not by
					// element ID.
					this.CollectionCField = collection.Field("SubareaCollection_RunoffCoefficient");
					this.CollectionPercentAreaField = collection.Field("SubareaCollection_PercentOfTotalArea");
					// Sub-areas are filled only when there is more than one. Each sub-area gets
					// its share of the total; for example, Area 2.0 at 25 percent gives 2.0 * 25 /
					// 100 = 0.5.
					if (collection.Count > 1)
					{
						for (int i = 0; i < collection.Count; i++)
						{
							double cVal = (double) GetValue(CollectionCField, i);
							double percentArea = (double) GetValue(CollectionPercentAreaField, i);

							area.CFactorAtIndex(i, cVal);
							area.AreaAtIndex(i, (area.Area * percentArea)/100);
						}
					}
				}
			}
		}

		/// <summary>
		/// Refreshes every area already in AreaMap and always reads the UDX fields.
		/// </summary>
		public void GetData()
		{
			bool bTrue = true;
			if ( ! this.Initialized )
                InitializeFields(true);
			System.Collections.IDictionaryEnumerator enumerator = this.ProjectData.AreaMap.GetEnumerator();
			if (enumerator != null && enumerator.MoveNext() == bTrue)
			{
				do
				{
					DrainageNetworkArea pArea = enumerator.Value as DrainageNetworkArea;
					GetData(pArea, true);
				}
				while (enumerator.MoveNext() == bTrue);
			}
		}

		//** Loads all existing areas from UDX file
		[return: MarshalAs(UnmanagedType.U1)]
		public bool LoadData([MarshalAs(UnmanagedType.U1)] bool useUDX)
		{
			//** Check if fields are initialized, if not, initialize
			if (!Initialized)
				InitializeFields(useUDX);

			//** Load all Areas
			DrainageNetworkArea area;
			int i, count, CurrentId;

			// Walks every area element ID in the domain data set and creates a new area for each
			// one.
			HmIDCollection Ids = ((IModelingElementManager)ProjectData.DomainDataSet.DomainElementManager((int)ModelingElementType.Area)).ElementIDs();
			count = Ids.Count;
			for (i = 0; i < count; i++)
			{
				CurrentId = Ids[i];
				area = new DrainageNetworkArea(ProjectData.Flags);
				area.HMId = CurrentId;
				GetData(area, useUDX);

				// Areas are keyed by their name after GetData, which may be the outflow node's
				// name. If that name is already a key, the later area is dropped and the first one
				// is kept.
				if ( ! ProjectData.AreaMap.Contains(area.Name))
				    ProjectData.AreaMap.Add(area.Name, area);
			}
			// Returns true regardless of how many areas were loaded.
			return true;
		}

		/// <summary>
		/// Matches each area element to the project area with the same label. It reuses that area
		/// with the element's ID, or creates a new one if there is no match. Each area is refreshed
		/// through GetData, and the method returns the result of WriteData.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SyncAll()
		{
            if (!Initialized)
                InitializeFields(true);

			DrainageNetworkArea area;
			int i, count, CurrentId;

			HmIDCollection Ids = ((IModelingElementManager)ProjectData.DomainDataSet.DomainElementManager((int)ModelingElementType.Area)).ElementIDs();
			count = Ids.Count;
			for (i = 0; i < count; i++)
			{
				CurrentId = Ids[i];
				string sAreaLabel = LabelField.GetValue(CurrentId) as string;
				area = ProjectData.Area(sAreaLabel);
				if (area != null)
				{
					area.HMId = CurrentId;
				}
				else
				{
					area = new DrainageNetworkArea(ProjectData.Flags);
					area.HMId = CurrentId;
				}
				GetData(area, true);
			}
			return WriteData(true);
		}

		/// <summary>
		/// Copies area values into the native AREA structure. A null pointer returns false before
		/// anything is written; otherwise the result is true only when the final read-write call
		/// returns zero. Both the remainder and composite C values come from area.CValue, and
		/// sub-area values are written only when there is more than one sub-area.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected static unsafe bool WriteArea(AREA* drgAreaP, DrainageNetworkArea area)
		{
			if (drgAreaP == null)
				return false;

			Module1.gpkDrgArea_setRemainderCValue(drgAreaP, area.CValue);
			Module1.gpkDrgArea_setCompositeArea(drgAreaP, area.Area);
			Module1.gpkDrgArea_setCompositeCValue(drgAreaP, area.CValue);
			Module1.gpkDrgArea_setTimeOfConcentration(drgAreaP, area.TOC);
			if (area.NumberOfSubAreas > 1)
			{
				Module1.gpkDrgArea_setNumberOfSubAreas(drgAreaP, area.NumberOfSubAreas);
				for (int i = 0; i < area.NumberOfSubAreas; i++)
				{
					Module1.gpkDrgArea_setSubAreaCValue(drgAreaP, i, area.CFactorAtIndex(i));
					Module1.gpkDrgArea_setSubAreaAreaVal(drgAreaP, i, area.AreaAtIndex(i));
				}
			}
			return Module1.gdDataBase_readWriteArea(3, (byte*)drgAreaP + 8, drgAreaP) == 0;
		}
	}
}
