/*
 * Writes two fixed-width tables of a solver input file for every branch and loop supplied by the
 * network parser: the branch relations table, then the boundary and hydrograph-number table.
 * InputBranchRelations opens a single progress task on FileCreator with enough steps for both
 * passes. Each row advances the task by one step, and the boundary pass closes the task. The
 * boundary pass also records every branch or loop end node whose downstream boundary type is
 * nonzero in FileCreator's non-free outfall count and list.
 */
using System.IO;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class BranchRelationInputCreator : InputCreatorBase
	{
		/// <summary>
		/// Set in InputBranchRelations and reused by the boundary pass, which therefore has to run
		/// after it.
		/// </summary>
		private int numOfBranches;
		private int numOfLoops;


		public BranchRelationInputCreator(FileCreatorBase fileCreator,
				InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId,
				StreamWriter sw, IHFLDNetworkParser networkParser, Syrofen.LicensingFacade.License license)
			: base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
		{ }

		public override void CreateInput()
		{
			InputBranchRelations();
		}

		public void InputBranchRelations()
		{
			SW.WriteLine("     NBT    NPT1    NPT2     MRV    NJUN     MRU    NJUM     ATF    EPQJ");

			numOfBranches = NetworkParser.NumberOfBranches;
			numOfLoops = NetworkParser.NumberOfLoops;

			// Two passes over branches and loops. For example, 3 branches and 1 loop give 8 steps,
			// 4 in each pass.
			FileCreator.AddTask("Input Branch Relations", numOfBranches + numOfLoops + numOfBranches + numOfLoops);

			for (int i = 0; i < numOfBranches; ++i)
			{
				FileCreator.IncrementTaskStep();

				IHBranch branch = NetworkParser.GetBranch(i);

				SW.Write(" {0, 7:G}", branch.NumberOfSections);
				SW.Write(" {0, 7:G}", 1);
				SW.Write(" {0, 7:G}", 300);
				// The first branch writes no downstream or upstream link fields. Its virtual flow
				// depth is right-aligned in a 48-character field, which spans the four 8-character
				// link columns plus the two 8-character value columns. The depth therefore ends
				// where the EPQJ value ends on other rows.
				if (i == 0)
				{
					WriteDoubleLine(" {0, 47:G}", FileCreator.CalculationSettingInputCreator.VirtualFlowDepth);

				}
				else
				{
					SW.Write(" {0, 7:G}", branch.DownStreamBranchNumber); //DOWN STREAM branch number
					SW.Write(" {0, 7:G}", branch.DownStreamUpSectionNumber); //DOWN STREAM branch upsection
					SW.Write(" {0, 7:G}", branch.UpStreamBranchNumber);		//UP STREAM branch number!
					SW.Write(" {0, 7:G}", branch.UpStreamUpSectionNumber);	//UP STREAM branch upsection


					WriteDouble(" {0, 7:G}", 90.0);
					WriteDoubleLine(" {0, 7:G}", 500.0);
				}


			}

			//WriteLoops
			for (int i = 0; i < numOfLoops; ++i)
			{
				FileCreator.IncrementTaskStep();

				IHBranch loop = NetworkParser.GetLoop(i);

				SW.Write(" {0, 7:G}", loop.NumberOfSections);
				SW.Write(" {0, 7:G}", 1);
				SW.Write(" {0, 7:G}", 300);
				SW.Write(" {0, 7:G}", loop.DownStreamBranchNumber);
				SW.Write(" {0, 7:G}", loop.DownStreamUpSectionNumber);
				SW.Write(" {0, 7:G}", loop.UpStreamBranchNumber);
				SW.Write(" {0, 7:G}", loop.UpStreamUpSectionNumber);

				WriteDouble(" {0, 7:G}", 90.0);
				WriteDoubleLine(" {0, 7:G}", 500.0);

			}

			// The boundary pass adds the remaining steps and ends the task.
			InputBranchBoundaryAndHydrographNumber();

		}


		/// <summary>
		/// Writes the boundary table, one row per branch and then one per loop, and ends the
		/// progress task opened by InputBranchRelations.
		/// </summary>
		private void InputBranchBoundaryAndHydrographNumber()
		{
			SW.WriteLine("     KU(J)     KD(J)    NQL(J)  NGAGE(J)       KK1       KK2       KK3       KK4");
			for (int i = 0; i < numOfBranches; ++i)
			{
				FileCreator.IncrementTaskStep();
				// Every row after the first gets a line break before it, and each row also ends
				// with WriteLine, so consecutive rows are separated by an empty line.
				if (i != 0) SW.WriteLine();
				IHBranch branch = NetworkParser.GetBranch(i);
				// Branch rows write 2 in the first column; loop rows write 0.
				SW.Write(" {0, 8:G}", 2);
				// The downstream boundary is read at the branch's last node.
				int nodeIndex = branch.GetNodeID(branch.NumberOfNodes - 1);
				int downStreamBoundType = InputData.GetDownStreamBoundaryType(nodeIndex);
				// A nonzero boundary type increments the count and appends the node to the list
				// together, so both grow in step.
				if (downStreamBoundType != 0)
				{
					FileCreator.NumberOfNonFreeOutfalls++;
					FileCreator.NonFreeOutfalls.Add(nodeIndex);
				}
				SW.Write(" {0, 9:G}", downStreamBoundType);
				SW.Write(" {0, 9:G}", FileCreator.HydrographInputCreator.GetLateralFlowNumberOfBranch(branch));
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.WriteLine();

			}


			for (int i = 0; i < numOfLoops; ++i)
			{
				FileCreator.IncrementTaskStep();

				SW.WriteLine();
				IHBranch loop = NetworkParser.GetLoop(i);
				SW.Write(" {0, 8:G}", 0);
				int nodeIndex = loop.GetNodeID(loop.NumberOfNodes - 1);
				int downStreamBoundType = InputData.GetDownStreamBoundaryType(nodeIndex);
				if (downStreamBoundType != 0)
				{
					FileCreator.NumberOfNonFreeOutfalls++;
					FileCreator.NonFreeOutfalls.Add(nodeIndex);
				}
				SW.Write(" {0, 9:G}", downStreamBoundType);
				SW.Write(" {0, 9:G}", FileCreator.HydrographInputCreator.GetLateralFlowNumberOfLoop(loop));
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.Write(" {0, 9:G}", 0);
				SW.WriteLine();

			}



			FileCreator.EndTask();
		}

		#region Dispose
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion

	}
}
