using System.Collections.Generic;
using Syrofen.FenleLix.Domain;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	public class FenleLixCalcOptions
	{
		/// <summary>
		/// Lines in file order; a line's position in this list is the lineIndex the public methods
		/// take.
		/// </summary>
		private readonly List<FenleLixCalcOptionsLine> _Lines = new List<FenleLixCalcOptionsLine>();

		/// <summary>
		/// Maps each option type to the same field object its line holds. Add throws on a repeated
		/// type, so each option can be registered only once.
		/// </summary>
		private readonly Dictionary<FenleLixCalcOptionType, IFenleLixField> _FieldsMap = new Dictionary<FenleLixCalcOptionType, IFenleLixField>();
		public FenleLixCalcOptions()
		{
			InitializeLines();
		}

		/// <summary>
		/// Order matters: each call appends the next line, so reordering these calls would shift
		/// the index of every later line.
		/// </summary>
		private void InitializeLines()
		{
			InitializeCalcOptionLine1();
			InitializeCalcOptionLine2();
			InitializeCalcOptionLine3();
			InitializeCalcOptionLine4();
			InitializeCalcOptionLine5();
			InitializeCalcOptionLine6();
			InitializeCalcOptionLine7();
			InitializeCalcOptionLine8();
			InitializeCalcOptionLine9();
			InitializeCalcOptionLine10();
			InitializeCalcOptionLine11();
		}

		private void InitializeCalcOptionLine1()
		{
			// InitializeLine returns the new line's index, 0 here, which the ApplyField calls
			// below pair with a column number below the line's slot count.
			int calcOptionLine1 = InitializeLine(4);

			ApplyField(FenleLixCalcOptionType.Return_Period, calcOptionLine1, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.Minutes));
			ApplyField(FenleLixCalcOptionType.Region,		  calcOptionLine1, 1, new FenleLixEnumeratedField());
			ApplyField(FenleLixCalcOptionType.M560,		  calcOptionLine1, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.Inches));
			ApplyField(FenleLixCalcOptionType.RatioR,		  calcOptionLine1, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.UnitlessUnit));
		}

		private void InitializeCalcOptionLine2()
		{
			int calcOptionLine2 = InitializeLine(3);

			ApplyField(FenleLixCalcOptionType.PTotal, calcOptionLine2, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.Inches));
			ApplyField(FenleLixCalcOptionType.PRCAR,  calcOptionLine2, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.PRCBR,  calcOptionLine2, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine3()
		{
			int calcOptionLine3 = InitializeLine(6);

			ApplyField(FenleLixCalcOptionType.IND,  calcOptionLine3, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.INDP, calcOptionLine3, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.QPER, calcOptionLine3, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.PERH, calcOptionLine3, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.DOM,  calcOptionLine3, 4, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.DOMP, calcOptionLine3, 5, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine4()
		{
			int calcOptionLine4 = InitializeLine(5);

			ApplyField(FenleLixCalcOptionType.FOUL,		calcOptionLine4, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.INFIL,		calcOptionLine4, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.CV,			calcOptionLine4, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.MAX_RAIN,	calcOptionLine4, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.LVI,			calcOptionLine4, 4, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine5()
		{
			int calcOptionLine5 = InitializeLine(3);

			ApplyField(FenleLixCalcOptionType.V_MIN,		  calcOptionLine5, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.V_MAX,		  calcOptionLine5, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.MIN_BACK_DROP, calcOptionLine5, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine6()
		{
			int calcOptionLine6 = InitializeLine(4);

			ApplyField(FenleLixCalcOptionType.OVERFL,  calcOptionLine6, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.TE,	    calcOptionLine6, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.COVER,   calcOptionLine6, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.ThousandSquareFeet));
			ApplyField(FenleLixCalcOptionType.SLMin,   calcOptionLine6, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.PercentSlope));
		}

		private void InitializeCalcOptionLine7()
		{
			int calcOptionLine7 = InitializeLine(1);

			ApplyField(FenleLixCalcOptionType.LINE_7_NUMBER, calcOptionLine7, 0, new FenleLixNullField("3"));
		}

		private void InitializeCalcOptionLine8()
		{
			int calcOptionLine8 = InitializeLine(5);

			ApplyField(FenleLixCalcOptionType.Unit_Mode,		    calcOptionLine8, 0, new FenleLixEnumeratedField());
			ApplyField(FenleLixCalcOptionType.FrequencyFactor,	    calcOptionLine8, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.FEH_C,			    calcOptionLine8, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.FEH_D1,			    calcOptionLine8, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.FEH_D2,			    calcOptionLine8, 4, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine9()
		{
			int calcOptionLine9 = InitializeLine(4);

			ApplyField(FenleLixCalcOptionType.FEH_D3,							calcOptionLine9, 0, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.FEH_E,							calcOptionLine9, 1, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.FEH_F,							calcOptionLine9, 2, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
			ApplyField(FenleLixCalcOptionType.LINE_9_GENERAL_NUMBER,			calcOptionLine9, 3, new FenleLixUnitizedField(UnitConversionManager.UnitIndex.CFS));
		}

		private void InitializeCalcOptionLine10()
		{
			int calcOptionLine10 = InitializeLine(5);

			ApplyField(FenleLixCalcOptionType.FEH_Site,						calcOptionLine10, 0, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.PWFFileName,						calcOptionLine10, 1, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.Storm,							calcOptionLine10, 2, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.MaxBackDrop,						calcOptionLine10, 3, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.LINE_11_GENERAL_NUMBER,			calcOptionLine10, 4, new FenleLixTextField());
		}

		private void InitializeCalcOptionLine11()
		{
			int calcOptionLine11 = InitializeLine(5);

			ApplyField(FenleLixCalcOptionType.BACKGROUND,						calcOptionLine11, 0, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.BACK_X,							calcOptionLine11, 1, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.BACK_Y,							calcOptionLine11, 2, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.BACK_WIDTH,						calcOptionLine11, 3, new FenleLixTextField());
			ApplyField(FenleLixCalcOptionType.BACK_HEIGHT,						calcOptionLine11, 4, new FenleLixTextField());
		}

		/// <summary>
		/// Appends a line with count empty slots and returns its index as the list count minus one;
		/// the fourth call, for example, returns 3.
		/// </summary>
		private int InitializeLine(int count)
		{
			FenleLixCalcOptionsLine line = new FenleLixCalcOptionsLine(count);
			_Lines.Add(line);
			return _Lines.Count - 1;
		}

		/// <summary>
		/// The field goes into the map first, so a duplicate option type throws before any slot is
		/// touched. A column at or past the line's count throws from the array.
		/// </summary>
		private void ApplyField(FenleLixCalcOptionType calcOption, int lineIndex, int columnIndex, IFenleLixField field)
		{
			_FieldsMap.Add(calcOption, field);
			_Lines[lineIndex].ApplyField(columnIndex, field);
		}

		/// <summary>
		/// Passes the raw text to the line at the zero-based lineIndex; an index at or past
		/// LineCount throws from the list.
		/// </summary>
		public void CacheCalcOptionLine(int lineIndex, string line)
		{
			_Lines[lineIndex].SetDataFromLineString(line);
		}

		/// <summary>
		/// The line's values as the SWS file holds them (the SWS file writer's counterpart of
		/// CacheCalcOptionLine).
		/// </summary>
		public string GetCalcOptionLine(int lineIndex)
		{
			return _Lines[lineIndex].ToString();
		}

		/// <summary>
		/// Throws KeyNotFoundException for an option type that no line registered.
		/// </summary>
		public object GetCalcOptionValue(FenleLixCalcOptionType calcOption)
		{
			return _FieldsMap[calcOption].GetValue();
		}

		/// <summary>
		/// Eleven once construction finishes, one per InitializeCalcOptionLine call; valid indexes
		/// run from 0 to LineCount minus 1.
		/// </summary>
		public int LineCount { get { return _Lines.Count; } }

		/// <summary>
		/// Fixed-width row of field slots. The array is sized once from count, and ApplyField fills
		/// each slot.
		/// </summary>
		private class FenleLixCalcOptionsLine
		{
			private readonly IFenleLixField[] _Fields;
			private readonly int _Count;

			public FenleLixCalcOptionsLine(int count)
			{
				_Count = count;
				_Fields = new IFenleLixField[count];
			}

			public bool SetDataFromLineString(string line)
			{
				string[] parts = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

				if (parts.Length != Count)
				{
					return false;
				}

				for (int i = 0; i < Count; i++)
				{
					_Fields[i].SetText(parts[i]);
				}

				return true;
			}

			public void ApplyField(int index, IFenleLixField field)
			{
				_Fields[index] = field;
			}

			/// <summary>
			/// Joins each field's own text form with single spaces, so the spacing of the parsed
			/// input is not kept.
			/// </summary>
			public override string ToString()
			{
				return string.Join(" ", System.Array.ConvertAll(_Fields, field => field.ToString()));
			}

			/// <summary>
			/// Returns the field's value, not its raw text.
			/// </summary>
			public object this[int index] { get { return _Fields[index].GetValue(); } }
			public int Count { get { return _Count; } }

		}
	}
}
