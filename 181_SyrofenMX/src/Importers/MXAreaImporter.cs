/*
 * Writes imported catchment areas into the domain data set in two passes. CreateAllAreas allocates
 * a domain element for each area whose target node name resolves to a known node and stores the
 * new id in the area's HMId. SetData then fills that element's fields. SetData(MXNetworkArea)
 * skips any area without a positive HMId, so CreateAllAreas must run first. Field handles are
 * initialized lazily on the first SetData call. Besides scalar values, an area can receive a
 * time-of-concentration list, a subarea list and a polygon geometry.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.MX.Data;
using Syrofen.MX.Base;
using Syrofen.MX.Import;

namespace Syrofen.MX.Importers {
	public class MXAreaImporter : Syrofen.MX.Base.MXAreaProcessor {
		public MXAreaImporter(Syrofen.MX.Import.MXProjectImporter proj) : base(proj) {
		}
		/// <summary>
		/// Returns false only when the area map yields no enumerator. Entries that are not
		/// MXNetworkArea get no element. Areas with an empty target node name, or one naming an
		/// unknown node, also get no element, and their HMId is not touched.
		/// </summary>
		public bool CreateAllAreas() {
			IDictionaryEnumerator _AreaEnumerator = this.ProjectData.AreaMap.GetEnumerator();
			if (_AreaEnumerator == null) return false;
			for (; _AreaEnumerator.MoveNext(); ) {
				MXNetworkArea _Area = _AreaEnumerator.Value as MXNetworkArea;
				if (_Area != null) {
					MXProjectImporter imp = this.ProjectData as MXProjectImporter;
					if (!String.IsNullOrEmpty(_Area.TargetNodeName) && imp.Node(_Area.TargetNodeName) != null) {
						// The element type to create comes from the area itself and is cast to
						// DomainElementType.
						int newID = imp.CreateDomainElement((DomainElementType)_Area.DomainElementType());
						_Area.HMId = newID;
					}
				}
			}
			return true;
		}
		public void SetData() {
			if (!Initialized) InitializeFields(true);
			IDictionaryEnumerator _AreaEnumerator = this.ProjectData.AreaMap.GetEnumerator();
			if (_AreaEnumerator == null) return;
			for (; _AreaEnumerator.MoveNext(); ) {
				MXNetworkArea _Area = _AreaEnumerator.Value as MXNetworkArea;
				// Entries that are not MXNetworkArea arrive here as null and are ignored by the
				// overload.
				this.SetData(_Area);
			}
		}

		public void SetData(MXNetwork network) {

		}
		public void SetData(MXNetworkArea area) {
			if (!Initialized) InitializeFields(true);
			if (area != null) {
				int recordId = area.HMId;
				// Zero or negative means CreateAllAreas allocated no element for this area, so
				// there is no record to write.
				if (recordId <= 0)
					return;
				SetValue(LabelField, recordId, area.Name);
				SetValue(NotesField, recordId, TextManager.Current["MXImportedArea"]);
				SetValue(ActiveTopologyField, recordId, true);

				// The scaled-area flag follows whether the area has real geometry. The
				// user-defined area value is written either way.
				SetValue(UseScaledAreaField, recordId, area.HasRealGeometry);
				SetValue(UserDefinedAreaField, recordId, area.Area);

				//lets see if this has an MS element ///
				SetValue(this.IsMSElementField, recordId, area.HasMSElement);
				SetValue(this.MSElementField, recordId, area.ElementRef);

				SetValue(this.BaseCValueField, recordId, area.BaseCValue);
				SetValue(this.FeatureDefinitionField, recordId, area.LibraryItem);

				MXProjectImporter proj = this.ProjectData as MXProjectImporter;
				if (!String.IsNullOrEmpty(area.TargetNodeName)) {
					MXNetworkNode node = proj.Node(area.TargetNodeName);
					// The outflow node is written only when the target node exists and already has
					// a domain element id; otherwise the field is left as it was.
					if (node != null && node.HMId > 0) {
						SetValue(OutflowNodeField, recordId, node.HMId);
					}
				}

				SetValue(this.RunoffMethodTypeField, recordId, area.RunoffMethod);
				SetValue(this.TimeAreaMethodTypeField, recordId, TimeAreaMethodEnum.Linear);
				SetValue(this.LossMethodTypeField, recordId, LossMethodTypeEnum.ScsCurveNumber);
				// Subarea routing is written only for areas whose runoff method is SCS curve
				// number.
				if (area.RunoffMethod == (int)RunoffMethodTypeEnum.ScsCurveNumber) {
					SetValue(this.SubareaRoutingField, recordId, (int)area.SubareaRouting);
				}
				// The compute type starts at 0 and is switched to 1 below only when the area does
				// not override Tc, that is when TcOverRide is 0.
				SetValue(this.TcComputeTypeField, recordId, 0);
				if (area.TcOverRide == 0) {//setting computed tc type ////
					ICollectionFieldListManager listManager = GetValue(TcDataListCollectionField, recordId) as ICollectionFieldListManager;
					IEditField fTcType = listManager.Field("TcMethodType") as IEditField;
					IEditField fTcTypeNVal = listManager.Field("TcMethodType_ManningsN") as IEditField;
					IEditField fTcTypeYVal = listManager.Field("TcMethodType_Slope") as IEditField;
					IEditField fTcTypeQVal = listManager.Field("FaaType_OverlandQLength") as IEditField;
					// Only the overland length field is given the project length unit here.
					SetUnits(fTcTypeQVal, this.ProjectData.Units.LengthUnit);
					IEditField fUserTcVal = listManager.Field("UserDefinedTcType_TcValue") as IEditField;
					// The first row carries Manning's n, slope and hydraulic length, tagged with
					// the UserDefined method type.
					int listRow = listManager.Add();
					fTcType.SetValue(listRow, (int)TcMethodTypeEnum.UserDefined);
					fTcTypeNVal.SetValue(listRow, area.ManningsNum);
					fTcTypeYVal.SetValue(listRow, area.Slope);
					fTcTypeQVal.SetValue(listRow, area.HydraulicLength);
					// Any positive additional time becomes a second user-defined row, scaled by
					// 60, so 5 is stored as 300.
					if (area.AdditionalTime > 0) {
						listRow = listManager.Add();
						fTcType.SetValue(listRow, (int)TcMethodTypeEnum.UserDefined);
						fUserTcVal.SetValue(listRow, area.AdditionalTime * 60);
					}
					// The list manager is written back to the collection field so the added rows
					// are stored with the record.
					SetValue(TcDataListCollectionField, recordId, listManager);
					SetValue(TcComputeTypeField, recordId, 1);
				}
				// TOC is written in both cases, whether or not a Tc list was built.
				SetValue(this.TimeOfConcentrationField, recordId, area.TOC);
				SetValue(this.AreaDefinitionType, recordId, AreaDefinitionTypeEnum.Basic);

				// A subarea table is built only for two or more subareas. An area with one subarea
				// relies on the scalar fields above.
				if (area.NumberOfSubAreas > 1) {
					ICollectionFieldListManager listManager = GetValue(SubareaCollectionField, recordId) as ICollectionFieldListManager;
					IEditField fArea = listManager.Field("SubareaCollection_Area") as IEditField;
					SetUnits(fArea, this.ProjectData.Units.AreaUnit);
					IEditField fPct = listManager.Field("SubareaCollection_PercentOfTotalArea") as IEditField;
					IEditField fC = listManager.Field("SubareaCollection_RunoffCoefficient") as IEditField;
					IEditField fMaterial = listManager.Field("SubareaCollection_CoverDescription") as IEditField;
					IEditField fCType = listManager.Field("RunoffCoefficientDefType") as IEditField;
					IEditField fSubareaCoverType = listManager.Field("CoverType") as IEditField;
					IEditField fTcType = listManager.Field("TcMethodType") as IEditField;
					IEditField fTcTimeVal = listManager.Field("TcMethodType_AdditionalTime") as IEditField;
					IEditField fTcTypeL = listManager.Field("TcMethodType_HydraulicLength") as IEditField;
					IEditField fTcTypeY = listManager.Field("TcMethodType_Slope") as IEditField;

					for (int i = 0; i < area.NumberOfSubAreas; i++) {
						int row = listManager.Add();
						// AreaAtIndex is read as a percentage of the total. For an area of 20 and
						// a subarea share of 25, the row area is 20 * 25 / 100 = 5.
						SetValue(fArea, row, area.Area * area.AreaAtIndex(i) / 100);
						SetValue(fPct, row, area.AreaAtIndex(i));
						SetValue(fC, row, area.CFactorAtIndex(i));
						SetValue(fCType, row, 0);
						// Only the first row gets cover type 1; later rows keep whatever the list
						// supplies by default.
						if (i == 0) {
							SetValue(fSubareaCoverType, row, 1);
						}
						SetValue(fMaterial, row, area.MaterialAtIndex(i));
						SetValue(fTcType, row, area.TcMethodType);
						SetValue(fTcTypeL, row, area.HydraulicLength);
						SetValue(fTcTypeY, row, area.Slope);
					}
					SetValue(SubareaCollectionField, recordId, listManager);
				}
				// Real geometry is stored as a single ring made of the area's own points.
				if (area.HasGeometry && area.HasRealGeometry) {
					GeometryPoint[][] pPts = new GeometryPoint[1][];
					pPts[0] = area.Points;
					SetValue(LinkGeometryField, recordId, pPts);
				}
				else if (area.Points != null && !area.Points[0].IsEmpty) {
					// Without real geometry but with a non-empty first point, a small polygon is
					// built at that point. p2 lies 10 units above p1 in y, and BuildPolygon
					// receives 5 as its third argument.
					GeometryPoint p1 = area.Points[0];
					GeometryPoint p2 = new GeometryPoint(p1.x, p1.y + 10);
                    GeometryPoint[] points = MathLibrary.BuildPolygon(p1, p2, 5);
					GeometryPoint[][] pPts = new GeometryPoint[1][];
					pPts[0] = points;
					SetValue(LinkGeometryField, recordId, pPts);
				}
			}
		}
	}
}
