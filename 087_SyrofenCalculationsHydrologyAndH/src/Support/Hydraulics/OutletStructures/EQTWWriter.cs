/*
 * Builds an elevation, flow and tailwater table in the domain data set through a fixed call
 * sequence. OpenEqtwTable loads the table for an id, empties it, commits the empty state and
 * reloads it. AddFlowValueCurve and AddHeadwaterElevation then add tailwater columns and headwater
 * rows, and SetFlowValue fills cells by 1-based row and column. SaveEqtwTable commits and releases
 * the table. Each write call returns silently when no table is open, so calls made before Open or
 * after Save are ignored.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures
{
	public class EQTWWriter : IEQTWWriter
	{
		public EQTWWriter(INumericalEngineInput engineInput)
		{
			EngineInput = engineInput;
		}

		public void OpenEqtwTable(int ownerID, int id)
		{
			EqtwTable = new ElevationFlowTailwaterCollectionFieldListManager("EQTWInputTable", EngineInput.DomainDataSet, NewNumericFormatter("elevation"), NewNumericFormatter("flow"), id, null);
			EqtwTable.Load(id);

			// The flag is reset in finally, so a throwing Clear does not leave the table in
			// range-delete mode.
			EqtwTable.DeletingRange = true;
			try
			{
				EqtwTable.Clear();
			}
			finally
			{
				EqtwTable.DeletingRange = false;
			}
			EqtwTable.Commit();
			EqtwTable.Load(id);
		}

		public void AddFlowValueCurve(double tw)
		{
			if (EqtwTable == null)
				return;

			EqtwTable.AddTailwater(tw, Guid.NewGuid());
		}

		public void AddHeadwaterElevation(double hw)
		{
			if (EqtwTable == null)
				return;

			EqtwTable.AddingRange = true;
			try
			{
				EqtwTable.AddHeadwater(hw, UnitIndex.Feet);
			}
			finally
			{
				EqtwTable.AddingRange = false;
			}
		}

		public void SetFlowValue(int R, int C, double flow)
		{
			if (EqtwTable == null)
				return;

			// R and C are 1-based: C = 1, R = 1 writes row 0 of Columns()[0].
			IEQTWCollectionField column = (IEQTWCollectionField)EqtwTable.Columns()[C - 1];
			column.SetValue(R - 1, flow);
		}

		public void SaveEqtwTable()
		{
			if (EqtwTable == null)
				return;

			EqtwTable.Commit();
			EqtwTable = null;
		}

		NumericFormatter NewNumericFormatter(string formatterName)
		{
			switch (formatterName)
			{
				case "elevation":
					return new NumericFormatter(
						1,
						formatterName,
						"F",
						3,
						Unit.Meters,
						Unit.Feet,
						true,
						"Elevation");
				case "flow":
					return new NumericFormatter(
						2,
						formatterName,
						"F",
						2,
						Unit.CubicMetersPerSecond,
						Unit.CubicFeetPerSecond,
						true,
						"Flow");
				// Names other than "elevation" and "flow" yield no formatter.
				default:
					return null;
			}
		}

		INumericalEngineInput EngineInput { get; set; }

		IElevationFlowTailwaterCollectionFieldListManager EqtwTable { get; set; }
	}
}
