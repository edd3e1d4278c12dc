/*
 * Computes the stored volume of a storage element at one or more target elevations. Each subclass
 * either solves with a closed-form formula or uses a tabulated curve, adding up segment volumes
 * and interpolating linearly. Solve records the element ID and points the field cache at the
 * scenario's physical alternative. It then calls InitializeFields, InitializeValues and
 * IsDirectlySolvable, in that order. Only the table path goes on to call
 * InitializeCollectionFields and InitializeCount. The base class holds the element ID, alternative
 * ID, point count and field cache that these hooks share.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Support;

namespace Syrofen.Calculations.Support
{
	public abstract class CalculatedStorageResult
	{
		#region Constructor

		public CalculatedStorageResult(IDomainDataSet project, DomainElementType domainElementType)
		{
			m_DomainDataSet = project;
			m_DomainElementType = domainElementType;
			m_FieldCache = new FieldCache(project.FieldManager);
		}

		#endregion

		#region Protected Properties

		protected int ElementID
		{
			get
			{
				return m_intElementID;
			}
			set
			{
				m_intElementID = value;
			}
		}

		protected DomainElementType DomainElementType
		{
			get
			{
				return m_DomainElementType;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get{return m_DomainDataSet;}
		}

		protected int PhysicalAltID
		{
			get{return m_intPhysicalAltID;}
		}

		protected int Count
		{
			get{return m_intCount;}
			set{m_intCount=value;}
		}

		protected FieldCache FieldCache
		{
			get{return m_FieldCache;}
		}

		#endregion

		#region Solve
		/////////////////////////////////////////////////////////////////////////////////////////
		/// Solve( ) method is used to solve for volume at target elevation of some condition
		///
		/// Inputs: targetElevations
		///
		/// Ouput:  double[] where double[x] indicates the volume at Elevation[x]
		/////////////////////////////////////////////////////////////////////////////////////////
		public virtual double[] Solve(int elementID, int scenarioID, double[] targetElevations)
		{
			// This is set before any hook runs, because subclasses read ElementID inside their
			// initialization methods.
			m_intElementID = elementID;
			InitalizeAlternativeIDs(scenarioID);

			InitializeFields();
			InitializeValues();
			bool isDirectlySolvable = IsDirectlySolvable();
			
			// The array has one slot per target elevation. On the direct path it is replaced by
			// the array the subclass returns.
			double[] volumeResults = new double[targetElevations.Length];

			if (isDirectlySolvable)
			{
				volumeResults = GetDirectlySolvableVolumeResults(elementID, scenarioID, targetElevations);
				return volumeResults;
			}

			InitializeCollectionFields();
			InitializeCount();

			// Each target restarts its running sum at 0. Segment j spans curve points j-1 to j,
			// and GetVolumeAtIndex(j) gives that segment's volume. Example: elevations 10, 11 and
			// 12 with segment volumes 5 and 7, target 11.5. At j=1, 11.5 is above 11, so the sum
			// becomes 5. At j=2, 11.5 is below 12, so the volume is interpolated between (11, 5)
			// and (12, 12), giving 8.5.
			for (int i=0; i<volumeResults.Length; i++)
			{
				double runningSum = 0;
				// With Count of 0 or 1 the inner loop does not run and the result stays 0. A
				// target above the last point keeps the full accumulated sum, which is written at
				// each pass.
				for (int j=1; j<Count; j++)
				{
					double targetElevation = GetElevationAtIndex(j-1);
					double elevation = GetElevationAtIndex(j);
					double volume = GetVolumeAtIndex(j);

					if (targetElevations[i] < elevation)
					{
						double targetElevationRunningSum = runningSum;
						double elevationRunningSum = runningSum + volume;

						volumeResults[i] = InterpolateVolume(j, targetElevation, elevation, targetElevationRunningSum, elevationRunningSum, targetElevations[i]);
						break;
					}
					else if (targetElevations[i] == elevation)
					{
						volumeResults[i] = runningSum + volume;
						break;
					}
					else
					{
						runningSum += volume;
						volumeResults[i] = runningSum;
					}
				}
			}

			return volumeResults;
		}

		protected virtual double[] GetDirectlySolvableVolumeResults(int elementID, int scenarioID, double[] targetElevations)
		{
			double[] volumeResults = new double[targetElevations.Length];
			for (int i=0; i<volumeResults.Length; i++)
				volumeResults[i] = GetVolumeAtElevation(elementID, scenarioID, targetElevations[i]);
			return volumeResults;
		}

		/// <summary>
		/// This single-elevation form walks the same cumulative table path. For a target above the
		/// last curve point it returns the total of all segment volumes.
		/// </summary>
		public virtual double Solve(int elementID, int scenarioID, double targetElevation)
		{
			m_intElementID = elementID;
			InitalizeAlternativeIDs(scenarioID);

			InitializeFields();
			InitializeValues();
			bool isDirectlySolvable = IsDirectlySolvable();

			if (isDirectlySolvable)
				return GetVolumeAtElevation(elementID, scenarioID, targetElevation);

			InitializeCollectionFields();
			InitializeCount();

			double runningSum = 0;
			for (int i=1; i<Count; i++)
			{
				double targetElevation2 = GetElevationAtIndex(i-1);
				double elevation2 = GetElevationAtIndex(i);
				double volume = GetVolumeAtIndex(i);

				if (targetElevation < elevation2)
				{
					double targetElevationRunningSum = runningSum;
					double elevationRunningSum = runningSum + volume;

					double interpolatedVolume = InterpolateVolume(i, targetElevation2, elevation2, targetElevationRunningSum, 
						elevationRunningSum, targetElevation);
					return interpolatedVolume;
				}
				else if (targetElevation == elevation2)
				{
					double volume2 = runningSum + volume;
					return volume2;
				}
				else
				{
					runningSum += volume;
				}
			}
			return runningSum;
		}

		/// <summary>
		/// This is straight-line interpolation between (el1, vol1) and (el2, vol2). Example: el 11
		/// to 12, vol 5 to 12, target 11.5 gives 7/1*0.5 + 5 = 8.5. The index is accepted so
		/// overrides can use it.
		/// </summary>
		protected virtual double InterpolateVolume(int index, double el1, double el2, double vol1, double vol2, double targetElevation)
		{
			return (((vol2-vol1)/(el2-el1))*(targetElevation-el1))+vol1;
		}

		/// <summary>
		/// This records the scenario's physical alternative ID and makes the field cache read from
		/// that alternative for all later hooks.
		/// </summary>
		protected virtual void InitalizeAlternativeIDs(int scenarioID)
		{
			Syrofen.Domain.IScenario scenario = (Syrofen.Domain.IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
			m_intPhysicalAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, m_intPhysicalAltID);
		}

		/// <summary>
		/// This runs at the start of every Solve, before InitializeValues. Subclasses override it
		/// to clear values cached from an earlier element.
		/// </summary>
		protected virtual void InitializeFields()
		{
			//Virtual method
		}

		/// <summary>
		/// This applies the frustum volume formula (A1 + sqrt(A1*A2) + A2) * h / 3, scaled by
		/// voidSpace as a percentage. Example: A1=4, A2=16, h=3, void 100 gives (4 + 8 + 16) * 3 /
		/// 3 = 28. Equal elevations give 0.
		/// </summary>
		protected double SolveForVolumeFromArea(double el1, double el2, double area1, double area2, double voidSpace)
		{
			if (el1 == el2)
				return 0;

			return (area1 + Math.Sqrt(area1*area2) + area2) * (el2-el1)/3 * (voidSpace/100);
		}


		/// <summary>
		/// Count bounds the table walk. Volume and elevation indices refer to points on the
		/// subclass's curve.
		/// </summary>
		protected abstract void InitializeCount();
		protected abstract double GetVolumeAtElevation(int elementID, int scenarioID, double elevation);
		protected abstract double GetVolumeAtIndex(int index);
		protected abstract double GetElevationAtIndex(int index);
		protected abstract double GetVoidSpaceAtIndex(int index);

		#endregion

		/// <summary>
		/// This runs before IsDirectlySolvable, so a subclass can read the element's type here and
		/// then decide which path applies.
		/// </summary>
		protected abstract void InitializeValues();
		protected abstract void InitializeCollectionFields();
		protected abstract bool IsDirectlySolvable();


		#region Private Fields

		private int m_intCount = 0;
		private int m_intElementID = 0;
		
		private DomainElementType m_DomainElementType;
		private int m_intPhysicalAltID;
		private IDomainDataSet m_DomainDataSet;

		private FieldCache m_FieldCache;

		#endregion
	}
}
