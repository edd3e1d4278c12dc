/*
 * Loads tabular form data into a 1-based array Txy[table, row, column] and registers the result as
 * calculation tables for graphing. ReadFormXyTable drives the flow: it fixes the shared outfall
 * table index at 1 and reads the table, through ReadFormTable or, for storage and pond types,
 * through SetReadDataNames and ReadCoeffTableData. It then builds a CalcTableType header and turns
 * the rows into one or more point sets for AddToCalcTable. In row 0, column 1 holds the row count
 * and the other columns are read as each column's group value. Both readers wrap their work in
 * AddLoadedForm/RemoveLoadedForm and reallocate Txy from the table's row and column counts.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Library
{
	public static class TableLibrary
	{
		/// <summary>
		/// Same as the overload below with IDreadType 0, which makes SetReadDataNames use
		/// oData.FormHYG.
		/// </summary>
		public static void ReadFormXyTable(ref double[,,]   Txy, IDataHeader header, ref ReadOnlyType   ReadData, CalcDataType oData)
		{
			ReadFormXyTable(0, ref Txy, header, ref ReadData, oData);
		}
		
		/// <summary>
		/// IDreadType matters only for the storage and pond types, where it picks which of oData's
		/// hydrograph forms is read. Txy and ReadData are replaced or updated by the read and then
		/// consumed, so ReadData's nTblItems and nColData after the read set the size of the header
		/// and of pts.
		/// </summary>
		public static void ReadFormXyTable(int      IDreadType, ref double[,,]   Txy, IDataHeader header, 
		                                   ref ReadOnlyType   ReadData, CalcDataType oData)
		{
			int      Row, iCol, nCols;
			bool     OverlayTable, IClear, SetWaterLbl;
			const string BLANK = "      ";

			double   StartTime = 0;
			double   EndTime = 0;
			double   IncrementTime = 0;
			double   MinX = 0;
			double   MaxX = 0;
			double   MaxY = 0;

			// TblCount must be set before any read: both readers size Txy's first dimension as
			// TblCount + 1, and every access below uses it as the table index, so the data lives
			// in Txy[1, row, col].
			Engine.Current.Outfall.TblCount      = 1;
			Engine.Current.Outfall.nOutlets      = 1;
			Engine.Current.Outfall.TwHw          = 0;

			switch (header.FormType)
			{
				case DataType._5_TABLE_XY:
					// ReadFormTable's ref parameters run (Constant1, Constant2, Min1, Max1, Min2,
					// Max2), so oData.OTL.mcElev goes in as the first constant and oData.OTL.Ymin
					// receives column 1's minimum. The other cases pass the locals in differing
					// orders; in the XY, tailwater and XYY cases, for example, MaxY receives
					// column 1's maximum.
					ReadFormTable(ref ReadData, ref Txy, ref oData.OTL.mcElev, ref EndTime, ref oData.OTL.Ymin, ref MaxX, ref MaxY, ref IncrementTime);
					break;
				case DataType._32_COEFF_TABLE:
					ReadFormTable(ref ReadData, ref Txy, ref StartTime, ref EndTime, ref MinX, ref MaxX, ref MaxY, ref IncrementTime);
					break;
				case DataType._36_COEFF_TABLE_XY:
					ReadFormTable(ref ReadData, ref Txy, ref StartTime, ref EndTime, ref MinX, ref MaxY, ref MaxX, ref IncrementTime);
					break;
				case DataType._49_TAILWATER_TABLE:
					ReadFormTable(ref ReadData, ref Txy, ref StartTime, ref EndTime, ref MinX, ref MaxY, ref MaxX, ref IncrementTime);
					break;
				case DataType._71_NETWORK_HYDROGRAPH:
				case DataType._72_AREA:
					ReadFormTable(ref ReadData, ref Txy, ref StartTime, ref EndTime, ref MinX, ref MaxX, ref MaxY, ref IncrementTime);
					break;
				case DataType._37_COEFF_TABLE_XYY:
				case DataType._154_XYTABLE:
					ReadFormTable(ref ReadData, ref Txy, ref StartTime, ref EndTime, ref MinX, ref MaxY, ref MaxX, ref IncrementTime);
					// The XYY and XY-table types load the same form again as a hydrograph, taking
					// its point count and its start, step and end times into oData. If the loaded
					// data is not an IHydrograph, oData keeps its previous values.
					var hydrograph    = Engine.Current.DataReader.GetDataLoader(ReadData.ToHeader()).ReadData() as IHydrograph;
					if (hydrograph != null)
					{
						oData.nHYGpts    = hydrograph.Series.Count;
						oData.tHYGstart  = hydrograph.StartTime;
						oData.tHYGstep   = hydrograph.Increment;
						oData.tHYGend    = hydrograph.EndTime;
					}
					break;
					
				case DataType._83_STORAGE_DATA_3_COLUMNS:
				case DataType._84_STORAGE_DATA_2_COLUMNS:
				case DataType.POND_AUTO_SIZE_SUBMENU:
					// ReadFormTable is not used here; ReadData is first pointed at the hydrograph
					// form chosen by IDreadType so that ReadCoeffTableData reads that form.
					SetReadDataNames(IDreadType, ref ReadData, oData);
					// Read form table...
					ReadCoeffTableData(ReadData, ref Txy, oData);
					// ReadCoeffTableData writes the row count at Txy[TblCount, 0, 1], and TblCount
					// is 1 here, so this copies the number of hydrograph points.
					oData.nHYGpts    = (int)(Txy[1, 0, 1]);
					oData.HYGmethod  = -1;
					break;
			}

			// Add to forms table...
			IClear           = true;
			OverlayTable     = false;
			SetWaterLbl      = false;
			// The owner fields come from the form that was read (ReadData), while type, label and
			// tag come from header. Row and column counts are taken from ReadData after the read
			// updated them.
			var Hdr         = CalcTableType.New();
			Hdr.OwnerType     = ReadData.fType;
			Hdr.OwnerLabel    = ReadData.fID;
			Hdr.OwnerTag      = ReadData.fTag;
			Hdr.Type          = header.FormType;
			Hdr.Label         = header.Label;
			Hdr.Tag           = header.Sublabel;
			Hdr.nRows          = ReadData.nTblItems;
			Hdr.RowStep        = 0;
			Hdr.nCols          = ReadData.nColData;
			Hdr.ID            = ReadData.ID;
			Hdr.OwnerID       = ReadData.OwnerID;

			// pts is 1-based like Txy, so index 0 in each dimension stays unused; for 10 rows and
			// 2 columns it is 11 by 3.
			var pts   = new double[Hdr.nRows+1, Hdr.nCols+1];
			switch (Hdr.Type)
			{
				case DataType._37_COEFF_TABLE_XYY:
				case DataType._38_COEFF_TABLE_2:
				case DataType._39_COEFF_TABLE_3:
				case DataType._63_OUTLET_REFERENCES:
				case DataType._72_AREA:
				case DataType._154_XYTABLE:
					// table represents one 2D graph...
					Hdr.RowStart      = Txy[Engine.Current.Outfall.TblCount, 1        , 2];
					Hdr.RowEnd        = Txy[Engine.Current.Outfall.TblCount, Hdr.nRows, 2];

					for (Row = 1; Row <= Hdr.nRows; Row++)
					{
						pts[Row, 1] = Txy[Engine.Current.Outfall.TblCount, Row, 2];
						pts[Row, 2] = Txy[Engine.Current.Outfall.TblCount, Row, 1];
					}
					break;
				case DataType._36_COEFF_TABLE_XY:
					// table represents set of 2D graph values which share a common y value...
					Hdr.GroupLabel  = "hr";
					Hdr.GroupType   = FieldType.FLDTMHR;
					// nCols is copied before the loop because the body sets Hdr.nCols to 2. With
					// the copy, a 4-column table gives curves for columns 2, 3 and 4, each with
					// that column as x and column 1 as y.
					nCols           = Hdr.nCols;
					for (iCol = 2; iCol <= nCols; iCol++)
					{
						Hdr.RowStart   = Txy[Engine.Current.Outfall.TblCount, 1        , iCol];
						Hdr.RowEnd     = Txy[Engine.Current.Outfall.TblCount, Hdr.nRows, iCol];
						for (Row = 1; Row <= Hdr.nRows; Row++)
						{
							pts[Row, 1] = Txy[Engine.Current.Outfall.TblCount, Row, iCol];
							pts[Row, 2] = Txy[Engine.Current.Outfall.TblCount, Row, 1];
						}
						Hdr.GraphOutput = GraphOutputType.Curve;
						Hdr.nCols       = 2;
						Hdr.Tag         = BLANK;
						Hdr.OwnerTag    = BLANK;
						// Column 2 is always added; later columns are added only when their row 0
						// value is positive, and that value is passed as the curve's group value.
						// The same pts array is refilled for each column.
						if (iCol == 2 || Txy[Engine.Current.Outfall.TblCount, 0, iCol] > 0)
							Engine.Current.CalcTableData.AddToCalcTable(Hdr, Txy[Engine.Current.Outfall.TblCount, 0, iCol], pts, OverlayTable, IClear, SetWaterLbl);
					}
					break;
				case DataType._49_TAILWATER_TABLE:
					Hdr.OwnerID     = ReadData.OwnerID;
					Hdr.ID          = ReadData.ID;
					Hdr.GroupLabel  = "ft";
					Hdr.GroupType   = FieldType.FLDOUTFL;

					// As above, nCols keeps the original count because Hdr.nCols becomes 2 inside
					// the loop. Every curve here takes column 1 as x and column iCol as y, with
					// RowStart/RowEnd from column 1.
					nCols           = Hdr.nCols;
					for (iCol = 2; iCol <= nCols; iCol++)
					{
						Hdr.RowStart   = Txy[Engine.Current.Outfall.TblCount, 1        , 1 ];
						Hdr.RowEnd     = Txy[Engine.Current.Outfall.TblCount, Hdr.nRows, 1 ];
						Hdr.RowStep    = 0;
						// hasValue becomes -1 when any y in the column is nonzero. A column is
						// added if so, if it is column 2, or if its row 0 value exceeds 0.0001, so
						// a later all-zero column with a zero row 0 value is dropped. These calls
						// pass an extra true.
						var  hasValue = 0;
						for (Row = 1; Row <= Hdr.nRows; Row++)
						{
							pts[Row, 1] = Txy[Engine.Current.Outfall.TblCount, Row, 1   ];
							pts[Row, 2] = Txy[Engine.Current.Outfall.TblCount, Row, iCol];
							if (Math.Abs(pts[Row, 2]) > 0)
								hasValue = -1;
						}
						Hdr.GraphOutput = GraphOutputType.Curve;
						Hdr.nCols          = 2;
						Hdr.Tag            = BLANK;
						Hdr.OwnerTag       = BLANK;
						if (hasValue == -1 || iCol == 2 || Txy[Engine.Current.Outfall.TblCount, 0, iCol] > 0.0001)
						{
							var v       = Txy[Engine.Current.Outfall.TblCount, 0, iCol];
							Engine.Current.CalcTableData.AddToCalcTable(Hdr, v, pts, OverlayTable, IClear, SetWaterLbl, true);
						}
					}
					break;
				default:
					// Other types copy the table cell by cell, unchanged, for the single
					// AddToCalcTable call below.
					for (Row = 1; Row <= Hdr.nRows; Row++)
					{
						for (iCol = 1; iCol <= Hdr.nCols; iCol++)
							pts[Row, iCol] = Txy[Engine.Current.Outfall.TblCount, Row, iCol];
					}
					break;
			}

			// Types 36 and 49 were added inside the loops above, and the other listed types are
			// not added by this method. All remaining types are added once as a curve with group
			// value 0.
			switch (Hdr.Type)
			{
				case DataType._54_TABLE:
				case DataType._32_COEFF_TABLE:
				case DataType._36_COEFF_TABLE_XY:
				case DataType._84_STORAGE_DATA_2_COLUMNS:
				case DataType._154_XYTABLE:
				case DataType._37_COEFF_TABLE_XYY:
				case DataType._49_TAILWATER_TABLE:
					break;
				default:
					Hdr.GraphOutput = GraphOutputType.Curve;
					Engine.Current.CalcTableData.AddToCalcTable(Hdr, 0, pts, OverlayTable, IClear, SetWaterLbl);
					break;
			}
		}
		
		/// <summary>
		/// Only XYY coefficient tables and the pond maker's inlet hydrograph (FRMHYDTBL2, whose table is its
		/// loaded hydrograph) are read here; for any other type only the row count is
		/// written into the Txy it was given.
		/// </summary>
		public static void ReadCoeffTableData(ReadOnlyType   ReadData, ref double[,,]  Txy, CalcDataType oData)
		{
			// The form stays registered as loaded for the whole read and is removed in finally, so
			// the removal also happens when reading throws.
			Engine.Current.AddLoadedForm(ReadData.ToHeader());

			try
			{
				// XYY tables get a fresh Txy before the row count is written. For other types, the
				// caller's Txy must already have room at [TblCount, 0, 1].
				if (ReadData.fType == DataType._37_COEFF_TABLE_XYY)
					Txy  = new double[Engine.Current.Outfall.TblCount + 1, ReadData.nTblItems + 2 + 1, ReadData.nColData + 1 + 1];
				Txy[Engine.Current.Outfall.TblCount, 0, 1] = ReadData.nTblItems;
				bool   skipClear = false;

				if (ReadData.fType == DataType._37_COEFF_TABLE_XYY || ReadData.fType == DataType.FRMHYDTBL2)
					skipClear      = true;

				if (skipClear)  // assume only xyy for now
				{
					ITxyTable   table    = null;
					
					if (ReadData.fType == DataType._37_COEFF_TABLE_XYY || ReadData.fType == DataType.FRMHYDTBL2)
					{
						// The loader reads only if it has no data yet. The table is either the
						// loader itself or its Element, while the hydrograph times always come
						// from Element.
						var     obj    = Engine.Current.DataReader.GetDataLoader(ReadData.ToHeader());
						if (!obj.HasData)
							obj.ReadData();
						table               = obj as ITxyTable ?? obj.Element as ITxyTable;

						ReadData.nColData   = table.nCols;
						var     hyd    = obj.Element as IHydrograph;
						oData.tHYGstart     = hyd.StartTime;
						oData.tHYGstep      = hyd.Increment;
						oData.tHYGend       = hyd.EndTime;
					}


					if (table != null)
					{
						ReadData.nTblItems  = table.nRows;
						// Txy is reallocated from the table's own size: with TblCount 1, 10 rows
						// and 3 columns it becomes 2 by 13 by 5, leaving two spare rows and one
						// spare column beyond the 1-based data.
						if (ReadData.fType  == DataType._37_COEFF_TABLE_XYY || ReadData.fType == DataType.FRMHYDTBL2)
							Txy  = new double[Engine.Current.Outfall.TblCount + 1, ReadData.nTblItems + 2 + 1, ReadData.nColData + 1 + 1];

					
						var     fData   = new double[ReadData.nColData + 1];
						var     minData = new double[ReadData.nColData + 1];
						var     maxData = new double[ReadData.nColData + 1];

						// The row count is written again because the reallocated array starts at
						// zero.
						Txy[Engine.Current.Outfall.TblCount, 0, 1]   = ReadData.nTblItems;
						table.ToArray(Txy, Engine.Current.Outfall.TblCount, fData, minData, maxData);
					}
				} // end if(skipClear)
			}
			finally
			{
				Engine.Current.RemoveLoadedForm();
			}
		}
		
		
		/// <summary>
		/// Reads the current form's table through its data loader into a newly allocated Txy and
		/// returns it, or null if the loaded data is not an ITxyTable. Constant1 and Constant2 are
		/// only read, to seed constants. Min1, Max1, Min2 and Max2 receive what minData and maxData
		/// hold for columns 1 and 2 after the read.
		/// </summary>
		public static ITxyTable ReadFormTable(
			ref ReadOnlyType   ReadData, 
			ref double[,,]      Txy, 
			ref double         Constant1,
			ref double         Constant2,
			ref double         Min1, 
			ref double         Max1, 
			ref double         Min2, 
			ref double         Max2)
		{
			Engine.Current.AddLoadedForm(ReadData.ToHeader());
			var    fld         = Engine.Current.fld;
			ITxyTable  table	     = null;
			bool       doOverride = false;

			try
			{
				// The listed types set HasData and let the table's own size overwrite ReadData's
				// counts; tailwater tables get 7 screens and the others 1. Unlisted types keep
				// ReadData's counts and fld.MaxScreens unchanged.
				switch (Engine.Current.CurrentHeader.FormType)
				{
						// 2-col tables...
					case DataType._5_TABLE_XY			:
					case DataType._71_NETWORK_HYDROGRAPH:
					case DataType._72_AREA              :
					case DataType._154_XYTABLE			:
						fld.MaxScreens = 1;
						ReadData.HasData      = true;
						doOverride = true;
						break;
					
						// 3-col tables...
					case DataType._36_COEFF_TABLE_XY	:
					case DataType._37_COEFF_TABLE_XYY	:
					case DataType._51_STORAGE:
						fld.MaxScreens = 1;
						ReadData.HasData      = true;
						doOverride = true;
						break;
						
					case DataType._54_TABLE:
						fld.MaxScreens = 1;
						ReadData.HasData      = true;
						doOverride = true;
						break;

					case DataType._50_HEADER_MULTI_SECT:
					case DataType._52_UNSTEADY_PAVED:
					case DataType._158_MULTI_SECT_TABLE:
						fld.MaxScreens = 1;
						ReadData.HasData      = true;
						doOverride = true;
						break;
						
					case DataType._49_TAILWATER_TABLE:
						fld.MaxScreens = 7;
						ReadData.HasData      = true;
						doOverride = true;
						break;
					default:
						break;
				}

				var     ldr       = Engine.Current.DataReader.GetDataLoader(Engine.Current.CurrentHeader);
				table           = ldr.ReadData() as ITxyTable;

				if (table != null)
				{
					fld.nFmt    = 1;
					if (doOverride)
					{
						ReadData.nTblItems  = table.nRows;
						ReadData.nColData   = table.nCols;
					}
				}

				// Step 1: Set DIM...
				if (ReadData.fType == DataType._49_TAILWATER_TABLE)  // Tilewater Elev-Flow 2D curve
					Txy  = new double[Engine.Current.Outfall.TblCount + 1, ReadData.nTblItems + 2 + 1, ReadData.nColData + 1 + 1];
				else
					Txy  = new double[Engine.Current.Outfall.TblCount + 1, ReadData.nTblItems + 1 + 1, ReadData.nColData + 1];
				// Txy has just been sized from the counts. For TblCount 1, 10 rows and 2 columns
				// it is 2 by 12 by 3, while tailwater tables get one more row and column (2 by 13
				// by 4). MaxScreens is raised to at least 1 so the arrays below get at least
				// nColData + 1 slots.
				if (fld.MaxScreens < 1)
					fld.MaxScreens    = 1;	// Allow for first choice label column...

				// Each of the three arrays holds nColData + 1 slots per screen: 7 screens and 3
				// columns give 28.
				var     constants  = new double[fld.MaxScreens * (ReadData.nColData + 1)];
				var     minData    = new double[fld.MaxScreens * (ReadData.nColData + 1)];
				var     maxData    = new double[fld.MaxScreens * (ReadData.nColData + 1)];

				// Step 2: Set constants...
				constants[1]   = Constant1;
				constants[2]   = Constant2;
				// A three-column table repeats Constant2 for column 3.
				if (ReadData.nColData == 3)
					constants[3]   = Constant2;

				// Must initialize in order to sort...
				for (int i = 1; i <= ReadData.nColData; i++)
				{
					// A column with no value written comes back as double.MaxValue/MinValue in
					// Min1, Max1, Min2 and Max2.
					minData[i]   = double.MaxValue;
					maxData[i]   = double.MinValue;
				}

				// Step 3: Read table...
				Txy[Engine.Current.Outfall.TblCount, 0, 1]   = ReadData.nTblItems;

				// temp saves the length, format, type, units, precision and start of fld's first
				// field; these are restored after the read only when MaxScreens is above 1.
				var     temp   = FieldData.New();
				temp.flength[0]    = fld.flength[0];
				temp.fmt[0]        = fld.fmt[0];
				temp.TypeNum[0]    = fld.TypeNum[0];
				temp.units[0]      = fld.units[0];
				temp.prec[0]       = fld.prec[0];
				temp.strt[0]       = fld.strt[0];

				if (ReadData.fType == DataType._49_TAILWATER_TABLE)
					table.ToArray(Txy, Engine.Current.Outfall.TblCount, constants, minData, maxData);
				else
				{
					// Types 5 and 72 reset fld's field types before the read. Their case above set
					// MaxScreens to 1, so the restore below leaves these settings in place.
					switch (Engine.Current.CurrentHeader.FormType)
					{
						case DataType._5_TABLE_XY:
							fld.TypeNum[0]    = FieldType.FLDOUTFL;
							fld.TypeNum[1]    = FieldType.FLDMEASARL;
							fld.TypeNum[2]    = FieldType.FLDCARRYOVERFLOW;
							break;
						case DataType._72_AREA              :
							fld.TypeNum[0]    = FieldType.FLDOUTFL;
							fld.TypeNum[1]    = FieldType.FLDTMSEC;
							break;
					}

					if (table != null)
						table.ToArray(Txy, Engine.Current.Outfall.TblCount, constants, minData, maxData);
				}

				// Restore fields
				if (fld.MaxScreens > 1)
				{
					fld.flength[0]    = temp.flength[0];
					fld.fmt[0]        = temp.fmt[0];
					fld.TypeNum[0]    = temp.TypeNum[0];
					fld.units[0]      = temp.units[0];
					fld.prec[0]       = temp.prec[0];
					fld.strt[0]       = temp.strt[0];
				}

				// Step 4: Save results for Return calcs...
				Min1                 = minData[1];
				Max1                 = maxData[1];
				Min2                 = minData[2];
				Max2                 = maxData[2];
				// HasData is set even when the loader returned no table.
				ReadData.HasData     = true;
			}
			finally
			{
				Engine.Current.RemoveLoadedForm();
			}
			return table;
		}

		/// <summary>
		/// Points ReadData at one of oData's three hydrograph form headers: 1 picks the overlay
		/// form, 2 the output form, and anything else the main form. It copies type, label,
		/// sublabel, owner ID, ID and tag, and sets DirNum to 1 in every case.
		/// </summary>
		private static void SetReadDataNames(int IDreadType, ref ReadOnlyType ReadData, CalcDataType oData)
		{
			switch (IDreadType)
			{
				case 1                          :
					ReadData.DirNum   = 1; // Save only first set found...
					ReadData.fType    = oData.FormHYGoverlay.FormType;
					ReadData.fID      = oData.FormHYGoverlay.Label;
					ReadData.fTag     = oData.FormHYGoverlay.Sublabel;
					ReadData.OwnerID  = oData.FormHYGoverlay.OwnerID;
					ReadData.ID       = oData.FormHYGoverlay.ID;
					ReadData.Tag      = oData.FormHYGoverlay.Tag;
					break;
				case 2                          :
					ReadData.DirNum   = 1; // Save only first set found...
					ReadData.fType    = oData.FormHYGout.FormType;
					ReadData.fID      = oData.FormHYGout.Label;
					ReadData.fTag     = oData.FormHYGout.Sublabel;
					ReadData.OwnerID  = oData.FormHYGout.OwnerID;
					ReadData.ID       = oData.FormHYGout.ID;
					ReadData.Tag      = oData.FormHYGout.Tag;
					break;
				default                         :
					ReadData.DirNum   = 1; // Save all forms found...
					ReadData.fType    = oData.FormHYG.FormType;
					ReadData.fID      = oData.FormHYG.Label;
					ReadData.fTag     = oData.FormHYG.Sublabel;
					ReadData.OwnerID  = oData.FormHYG.OwnerID;
					ReadData.ID       = oData.FormHYG.ID;
					ReadData.Tag      = oData.FormHYG.Tag;
					break;
			}
		}
	}
}
