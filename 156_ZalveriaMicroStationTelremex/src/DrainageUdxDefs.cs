/*
 * Builds a fixed table of 22 user-data field definitions for drainage elements. The constructor
 * creates each one and stores it at the slot number kept in a matching index field. Each
 * definition holds an internal name, a shared category, a display name looked up through
 * TextManager.Current, a data type, a display order and the element kinds (nodes, links, areas)
 * that use it. Numeric fields also carry a formatter name and a unit. Length units come from a
 * DrainageUnits built with the metric flag. Callers reach a slot through the Index properties or
 * FieldDefs, and read the Id assigned to its definition through the Id properties.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;

namespace Zalveria.MicroStation.Telremex
{
	public class DrainageUdxDefs
	{
		/// <summary>
		/// The index values must be set before the array is filled, because each slot is addressed
		/// through its field. Slots 0 to 21 are each used exactly once, so a new field needs a new
		/// unique index and a larger array.
		/// </summary>
		public DrainageUdxDefs(bool metric)
		{
			// Init the index values
			m_NetworkName = 18;
			m_BaseCValue = 17;
			m_LibraryItem = 0;
			m_LibraryItemDescription = 1;
			m_IsMSElement = 2;
			m_ElementRef = 3;
			m_OverridePayItemBoolean = 4;
			m_OverridePayItem = 5;
			m_HoldSlope = 6;
			m_Corrugations = 7;
			m_MaximumRise = 8;
			m_MinimumRise = 9;
			m_UseBottomNode = 10;
			m_BottomLibrary = 11;
			m_BottomLibraryDescription = 12;
			m_Chain = 13;
			m_ReferenceSurface = 14;
			m_Station = 15;
			m_MaxBypass = 16;
			m_InletSpreadSlope3 = 19;
			m_InletSpreadWidth2 = 20;
			m_InletSpreadWidth3 = 21;

			// This is created before the numeric definitions because their length unit is read
			// from it. With metric false, LengthUnit gives Feet or USSurveyFoot depending on the
			// survey-feet setting.
			m_pDrainageUnits = new DrainageUnits(metric);

			// The size must equal the number of index values. Every slot from 0 to 21 is filled
			// below, so Count returns 22 and no slot is left null.
			m_pArray = new ElementUdxData[22];
			// The three trailing booleans are node, link and area use, so this field applies to
			// nodes and links but not areas.
			m_pArray[m_LibraryItem] = new ElementUdxData("LibraryItem", "TELREMEX Drainage Data", TextManager.Current["LibraryItem"], FieldDataType.Text, 1, true, true, false);
			m_pArray[m_LibraryItemDescription] = new ElementUdxData("LibraryItemDescription", "TELREMEX Drainage Data", TextManager.Current["LibraryItemDescription"], FieldDataType.Text, 2, true, true, false);
			m_pArray[m_IsMSElement] = new ElementUdxData("IsMSElement", "TELREMEX Drainage Data", TextManager.Current["IsMSElement"], FieldDataType.Boolean, 3, true, true, true);
			m_pArray[m_ElementRef] = new ElementUdxData("ElementRef", "TELREMEX Drainage Data", TextManager.Current["ElementRef"], FieldDataType.Text, 4, true, true, true);
			m_pArray[m_OverridePayItemBoolean] = new ElementUdxData("IsOverridePI", "TELREMEX Drainage Data", TextManager.Current["IsOverridePI"], FieldDataType.Boolean, 5, true, true, false);
			m_pArray[m_OverridePayItem] = new ElementUdxData("OverridePI", "TELREMEX Drainage Data", TextManager.Current["OverridePI"], FieldDataType.Text, 6, true, true, false);
			// HoldSlope through MinimumRise apply to links only. Order numbers run separately for
			// each kind: link fields use 0 and 1 to 10, and node fields use 0 to 16. That is why 7
			// appears for HoldSlope, UseBottomNode and BaseCValue without two fields of one kind
			// sharing it.
			m_pArray[m_HoldSlope] = new ElementUdxData("HoldSlope", "TELREMEX Drainage Data", TextManager.Current["HoldSlope"], FieldDataType.Boolean, 7, false, true, false);
			m_pArray[m_Corrugations] = new ElementUdxData("Corrugations", "TELREMEX Drainage Data", TextManager.Current["Corrugations"], FieldDataType.Integer, 8, false, true, false);
			// The longer argument list marks the field as unitized, names a formatter taken from
			// NumericFormatterLibrary and sets the unit, which is read from DrainageUnits here at
			// construction.
			m_pArray[m_MaximumRise] = new ElementUdxData("MaximumRise", "TELREMEX Drainage Data", TextManager.Current["MaximumRise"], FieldDataType.Real, 9, false, true, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short), m_pDrainageUnits.LengthUnit);
			m_pArray[m_MinimumRise] = new ElementUdxData("MinimumRise", "TELREMEX Drainage Data", TextManager.Current["MinimumRise"], FieldDataType.Real, 10, false, true, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length_Short), m_pDrainageUnits.LengthUnit);
			// UseBottomNode through InletSpreadWidth3 apply to nodes only.
			m_pArray[m_UseBottomNode] = new ElementUdxData("UseBottomNode", "TELREMEX Drainage Data", TextManager.Current["UseBottomNode"], FieldDataType.Boolean, 7, true, false, false);
			m_pArray[m_BottomLibrary] = new ElementUdxData("BottomLib", "TELREMEX Drainage Data", TextManager.Current["BottomLib"], FieldDataType.Text, 8, true, false, false);
			m_pArray[m_BottomLibraryDescription] = new ElementUdxData("BottomLibDescr", "TELREMEX Drainage Data", TextManager.Current["BottomLibDescr"], FieldDataType.Text, 9, true, false, false);
			m_pArray[m_Chain] = new ElementUdxData("Chain", "TELREMEX Drainage Data", TextManager.Current["Chain"], FieldDataType.Text, 10, true, false, false);
			m_pArray[m_ReferenceSurface] = new ElementUdxData("RefSurface", "TELREMEX Drainage Data", TextManager.Current["RefSurface"], FieldDataType.Text, 11, true, false, false);
			m_pArray[m_Station] = new ElementUdxData("Station", "TELREMEX Drainage Data", TextManager.Current["Station"], FieldDataType.Text, 12, true, false, false);
			m_pArray[m_MaxBypass] = new ElementUdxData("MaxBypass", "TELREMEX Drainage Data", TextManager.Current["MaxBypass"], FieldDataType.Real, 13, true, false, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DrainageElementFlow_US), m_pDrainageUnits.LengthUnit);
			// The unit is PercentSlope directly rather than a DrainageUnits value, so it does not
			// change with the metric flag.
			m_pArray[m_InletSpreadSlope3] = new ElementUdxData("InletSSThree", "TELREMEX Drainage Data", TextManager.Current["InletSpreadSlope3"], FieldDataType.Real, 14, true, false, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), UnitConversionManager.UnitIndex.PercentSlope);
			m_pArray[m_InletSpreadWidth2] = new ElementUdxData("InletSWTwo", "TELREMEX Drainage Data", TextManager.Current["InletSpreadWidth2"], FieldDataType.Real, 15, true, false, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DrainageElementFlow_US), m_pDrainageUnits.LengthUnit);
			m_pArray[m_InletSpreadWidth3] = new ElementUdxData("InletSWThree", "TELREMEX Drainage Data", TextManager.Current["InletSpreadWidth3"], FieldDataType.Real, 16, true, false, false, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DrainageElementFlow_US), m_pDrainageUnits.LengthUnit);
			// BaseCValue is the only field used by areas alone, and it is unitless.
			m_pArray[m_BaseCValue] = new ElementUdxData("BaseCValue", "TELREMEX Drainage Data", TextManager.Current["BaseCValue"], FieldDataType.Real, 7, false, false, true, true, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DrainageBaseC_US), UnitConversionManager.UnitIndex.UnitlessUnit);
			// Order 0 places NetworkName ahead of the other node and link fields. Areas do not use
			// it.
			m_pArray[m_NetworkName] = new ElementUdxData("NetworkName", "TELREMEX Drainage Data", TextManager.Current["NetworkName"], FieldDataType.Text, 0, true, true, false);
		}
		#region Private Data and methods

		#region Integer index values
		int m_NetworkName;
		int m_BaseCValue;
		int m_LibraryItem;
		int m_LibraryItemDescription;
		int m_IsMSElement;
		int m_ElementRef;
		int m_OverridePayItemBoolean;
		int m_OverridePayItem;
		int m_HoldSlope;
		int m_Corrugations;
		int m_MaximumRise;
		int m_MinimumRise;
		int m_UseBottomNode;
		int m_BottomLibrary;
		int m_BottomLibraryDescription;
		int m_Chain;
		int m_ReferenceSurface;
		int m_Station;
		int m_MaxBypass;
		int m_InletSpreadSlope3;
		int m_InletSpreadWidth2;
		int m_InletSpreadWidth3;
		#endregion
		/// <summary>
		/// Holds the definitions by slot. The int fields above are positions in this array, not
		/// Ids.
		/// </summary>
		ElementUdxData[] m_pArray;
		DrainageUnits m_pDrainageUnits;

		#endregion

		#region Public Methods and Properties

		/// <summary>
		/// Each pair returns the slot number, which the constructor fixes, and the Id stored on
		/// that slot's definition. The Id stays -1 until something assigns it through
		/// ElementUdxData.Id.
		/// </summary>
		public int NetworkNameIndex{get{return m_NetworkName;}}
		public int NetworkNameId{get{return m_pArray[m_NetworkName].Id;}}

		public int BaseCValueIndex{get{return m_BaseCValue;}}
		public int BaseCValueId{get{return m_pArray[m_BaseCValue].Id;}}
		public int UseBottomNodeIndex{get{return m_UseBottomNode;}}
		public int UseBottomNodeId{get{return m_pArray[m_UseBottomNode].Id;}}
		public int BottomLibraryIndex{get{return m_BottomLibrary;}}
		public int BottomLibraryId{get{return m_pArray[m_BottomLibrary].Id;}}
		public int BottomLibraryDescriptionIndex{get{return m_BottomLibraryDescription;}}
		public int BottomLibraryDescriptionId{get{return m_pArray[m_BottomLibraryDescription].Id;}}
		public int ChainIndex{get{return m_Chain;}}
		public int ChainId{get{return m_pArray[m_Chain].Id;}}
		public int ReferenceSurfaceIndex{get{return m_ReferenceSurface;}}
		public int ReferenceSurfaceId{get{return m_pArray[m_ReferenceSurface].Id;}}
		public int StationIndex{get{return m_Station;}}
		public int StationId{get{return m_pArray[m_Station].Id;}}
		public int MaximumBypassIndex{get{return m_MaxBypass;}}
		public int MaximumBypassId{get{return m_pArray[m_MaxBypass].Id;}}
		public int InletSpreadSlope3Index{get{return m_InletSpreadSlope3;}}
		public int InletSpreadSlope3Id{get{return m_pArray[m_InletSpreadSlope3].Id;}}
		public int InletSpreadWidth2Index{get{return m_InletSpreadWidth2;}}
		public int InletSpreadWidth2Id{get{return m_pArray[m_InletSpreadWidth2].Id;}}
		public int InletSpreadWidth3Index{get{return m_InletSpreadWidth3;}}
		public int InletSpreadWidth3Id{get{return m_pArray[m_InletSpreadWidth3].Id;}}

		public int LibraryItemIndex{get{return m_LibraryItem;}}
		public int LibraryItemId{get{return m_pArray[m_LibraryItem].Id;}}
		public int LibraryItemDescriptionIndex{get{return m_LibraryItemDescription;}}
		public int LibraryItemDescriptionId{get{return m_pArray[m_LibraryItemDescription].Id;}}
		public int IsMSElementIndex{get{return m_IsMSElement;}}
		public int IsMSElementId{get{return m_pArray[m_IsMSElement].Id;}}
		public int ElementRefIndex{get{return m_ElementRef;}}
		public int ElementRefId{get{return m_pArray[m_ElementRef].Id;}}
		public int OverridePayItemBooleanIndex{get{return m_OverridePayItemBoolean;}}
		public int OverridePayItemBooleanId{get{return m_pArray[m_OverridePayItemBoolean].Id;}}
		public int OverridePayItemIndex{get{return m_OverridePayItem;}}
		public int OverridePayItemId{get{return m_pArray[m_OverridePayItem].Id;}}
		public int HoldSlopeIndex{get{return m_HoldSlope;}}
		public int HoldSlopeId{get{return m_pArray[m_HoldSlope].Id;}}
		public int CorrugationsIndex{get{return m_Corrugations;}}
		public int CorrugationsId{get{return m_pArray[m_Corrugations].Id;}}
		public int MaximumRiseIndex{get{return m_MaximumRise;}}
		public int MaximumRiseId{get{return m_pArray[m_MaximumRise].Id;}}
		public int MinimumRiseIndex{get{return m_MinimumRise;}}
		public int MinimumRiseId{get{return m_pArray[m_MinimumRise].Id;}}

		/// <summary>
		/// The index must be from 0 to Count-1. Any other value makes the array access throw
		/// IndexOutOfRangeException.
		/// </summary>
		public ElementUdxData FieldDefs(int index)
		{
			return m_pArray[index];
		}
		public string FieldName(int index)
		{
			return m_pArray[index].Name;
		}
		public int Count{get{return m_pArray.Length;}}
	
		#endregion
	}
}
