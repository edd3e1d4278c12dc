using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
   /// <summary>
   /// Merges hydraulic, hydrologic and per-subnet time steps into one sorted unified timeline. It
   /// keeps index maps from each local timeline into the unified one and maps elements to their
   /// subnet.
   /// </summary>
   public class ScenarioData
   {
      /// <summary>
      /// A cached constant empty ScenarioData object.
      /// This object is immutable so it can be constant.
      /// </summary>
      public static ScenarioData EmptyData
      {
         get { return im_cachedEmptyData; }
      }

      private static readonly ScenarioData im_cachedEmptyData = new ScenarioData();

      /// <summary>
      /// Subnet ids are list positions. An element listed under several subnets keeps the last one.
      /// </summary>
      private readonly List<List<int>> im_subnetIdToElementIds;   // each subnet id maps to a list of element ids
      private readonly IDictionary<int, int> im_elementIdToSubnetId;   // each element id maps to its subnet id
      private readonly List<int> im_hydraulicUberIndicies;        // hydraulic tstep i is unified index im_hydraulicUberIndicies[i]
      private readonly List<int> im_hydrologicUberIndicies;       // hydrologic tstep i is unified index im_hydrologicUberIndicies[i]
      private readonly List<List<int>> im_subnetIdToUberIndicies; // subnet j, tstep k is unified index im_subnetIdToUberIndicies[j][k]
      private readonly List<double> im_uberTimeSteps;             // uber tstep i is time im_uberTimeSteps[i]. This list is sorted.
      private double[] im_uberTimeStepsArrayBuffer;               // holds a bufer to the im_uberTimeSteps list as an array type. 
                                                                  // This is used to save memory allocation in the test unit when reading GetAllTimeSteps.

      private readonly bool im_isEmpty;   // true if this was created with empty constructor


      /// <summary>
      /// Constructor. Call this constructor to make unified time-steps out of
      /// a certain scenario data.
      /// </summary>
      /// <param name="hydraulicTimes">List of hydraulic time-step milestones</param>
      /// <param name="hydrologicTimes">List of hydrologic time-step milestones</param>
      /// <param name="subnetTimes">Maps the subnetwork ID to all of its time steps</param>
      /// <param name="subnetToElements">Maps the subnetwork ID to all of its element IDs</param>
      public ScenarioData(List<double> hydraulicTimes, List<double> hydrologicTimes,
         List<List<double>> subnetTimes, List<List<int>> subnetToElements)
      {
         im_elementIdToSubnetId = new Dictionary<int, int>();

         im_hydraulicUberIndicies = new List<int>(hydraulicTimes.Count);
         im_hydrologicUberIndicies = new List<int>(hydrologicTimes.Count);
         im_subnetIdToUberIndicies = new List<List<int>>(subnetTimes.Count);

         im_isEmpty = false;

         // First, figure out how much we'll need
         //    I need to roughly over-estimate it, because ArrayList doesn't
         //    allow in-place integration. Since im_uberTimeSteps will use
         //    almost no extra space (it will be exactly the length we wanted)
         //    it won't matter too much as long as the overestimate is reasonable.
         int maxHydralulicOrHydrologicSize = Math.Max(hydraulicTimes.Count, hydrologicTimes.Count);
         int estimatedMallocSize = maxHydralulicOrHydrologicSize; // everyone has at least as many uber-stamps as the max of these two
         for (int i = 0; i < subnetTimes.Count; i++)
         {
            im_subnetIdToUberIndicies.Add(new List<int>());
            // The subnet count minus the max is never larger than the count, so each subnet adds
            // its full count. With 10 hydraulic steps and subnets of 4 and 12 steps, the estimate
            // is 10 + 4 + 12 = 26.
            estimatedMallocSize += Math.Max(subnetTimes[i].Count - maxHydralulicOrHydrologicSize, subnetTimes[i].Count);
         }

         im_uberTimeSteps = new List<double>(estimatedMallocSize);
         im_uberTimeStepsArrayBuffer = null;

         BuildUberTimeSteps(hydraulicTimes, hydrologicTimes, subnetTimes);

         im_subnetIdToElementIds = subnetToElements;

         for (int subnetId = 0; subnetId < subnetToElements.Count; subnetId++)
         {
            foreach (var elementId in subnetToElements[subnetId])
            {
               im_elementIdToSubnetId[elementId] = subnetId;
            }
         }
      }

      /// <summary>
      /// This is a k-way merge of sorted lists. Each input must be ascending and non-empty, because
      /// element [0] is read unguarded. Times within 0.001 of the current minimum are shared by one
      /// unified step.
      /// </summary>
      private void BuildUberTimeSteps(List<double> hydraulicTimes,
                                      List<double> hydrologicTimes,
                                      List<List<double>> subnetTimes)
      {         
         int hydraulicCounter = 0;
         int hydrologicCounter = 0;
         List<int> subnetCounters = new List<int>(subnetTimes.Count);

         double hydraulicTime = hydraulicTimes[0];
         double hydrologicTime = hydrologicTimes[0];
         List<double> subnetTimeToUse = new List<double>(subnetTimes.Count);
         for (int i = 0; i < subnetTimes.Count; i++)
         {
            subnetCounters.Add(0);
            subnetTimeToUse.Add(subnetTimes[i][0]);
         }

         while (true)
         {
            // First, let's figure out the minimum tstamp we have in mind
            double useTsTime = Math.Min(hydrologicTime, hydraulicTime);
            for (int i = 0; i < subnetTimes.Count; i++)
            {
               useTsTime = Math.Min(useTsTime, subnetTimeToUse[i]);
            }
            if (useTsTime == Double.MaxValue) break;

            // Make that time-stamp into a unified time-stpam
            im_uberTimeSteps.Add(Math.Round(useTsTime));

            // Now, update the time sets that will "use" this tstamp (if more than one graph will use it)
            if (hydraulicTime <= (useTsTime + 0.001)) // 0.001 is an approximation for floating-point equality operator
            {
               im_hydraulicUberIndicies.Add(im_uberTimeSteps.Count - 1);
               hydraulicCounter++;
               if (hydraulicCounter == hydraulicTimes.Count)
               {
                  hydraulicTime = Double.MaxValue;
               }
               else
               {
                  hydraulicTime = hydraulicTimes[hydraulicCounter];
               }
            }
            if (hydrologicTime <= (useTsTime + 0.001)) // 0.001 is an approximation for floating-point equality operator
            {
               im_hydrologicUberIndicies.Add(im_uberTimeSteps.Count - 1);
               hydrologicCounter++;
               if (hydrologicCounter == hydrologicTimes.Count)
               {
                  hydrologicTime = Double.MaxValue;
               }
               else
               {
                  hydrologicTime = hydrologicTimes[hydrologicCounter];
               }
            }
            for (int i = 0; i < subnetTimes.Count; i++)
            {
               if (subnetTimeToUse[i] <= (useTsTime + 0.001)) // 0.001 is an approximation for floating-point equality operator
               {
                  im_subnetIdToUberIndicies[i].Add(im_uberTimeSteps.Count - 1);
                  subnetCounters[i]++;
                  if (subnetCounters[i] == subnetTimes[i].Count)
                  {
                     subnetTimeToUse[i] = Double.MaxValue;
                  }
                  else
                  {
                     subnetTimeToUse[i] = subnetTimes[i][subnetCounters[i]];
                  }
               }
            }
         }
      }

      /// <summary>
      /// Creates an empty ScenarioData holding a single zero time step
      /// </summary>
      private ScenarioData()
      {
         this.im_elementIdToSubnetId = new Dictionary<int, int>();

         im_hydraulicUberIndicies = new List<int>(1);
         im_hydrologicUberIndicies = new List<int>(1);

         im_isEmpty = true;
         im_subnetIdToElementIds = new List<List<int>>();
         im_subnetIdToUberIndicies = new List<List<int>>();
         im_uberTimeSteps = new List<double>();
         im_uberTimeStepsArrayBuffer = null;

         im_uberTimeSteps.Add(0);
         im_hydraulicUberIndicies.Add(0);
         im_hydrologicUberIndicies.Add(0);
      }

      /// <summary>
      /// Returns true if this object was created by an empty constructor
      /// </summary>
      public bool IsEmpty
      {
         get { return im_isEmpty; }
      }

      /// <summary>
      /// Returns the element IDs of a subnetwork
      /// </summary>
      /// <param name="subnetId">Subnetwork ID</param>
      /// <returns>Returns the element IDs of the subnetwork, or an empty array if the ID is invalid</returns>
      public int[] GetElementIdsOfSubnet(int subnetId)
      {
         // An invalid subnet id yields an empty array rather than an exception.
         if ((subnetId >= 0) && (subnetId < im_subnetIdToElementIds.Count))
         {
            return im_subnetIdToElementIds[subnetId].ToArray();
         }

         return new int[0];
      }

      public int GetSubnetIdOfElement(int elementId)
      {
         if (im_elementIdToSubnetId.ContainsKey(elementId))
         {
            return im_elementIdToSubnetId[elementId];
         }

         // -1 means the element belongs to no pressure subnet.
         return -1;
      }

      /// <summary>
      /// Returns an array full of unified time steps. Don't mutate the result
      /// </summary>
      public double[] GetAllTimeSteps()
      {
         // Under the test unit, arrays large enough for the large object heap reuse one cached
         // copy. That shared array is why callers must not mutate it.
         if (TestUnitPermission.IsTestUnitRunning() &&
             ResultRecordDataBrokerBase.DoesArrayFallInLOH(8 /* size of a double */, im_uberTimeSteps.Count))
         {
            if (im_uberTimeStepsArrayBuffer == null)
            {
               im_uberTimeStepsArrayBuffer = im_uberTimeSteps.ToArray();
            }

            return im_uberTimeStepsArrayBuffer;
         }
         return im_uberTimeSteps.ToArray();
      }

      /// <summary>
      /// Returns an array full of hydraulic time steps. These tstamps are a subset of unified time steps
      /// </summary>
      public double[] GetHydraulicTimeSteps()
      {
         double[] retval = new double[im_hydraulicUberIndicies.Count];
         for (int i = 0; i < im_hydraulicUberIndicies.Count; i++)
         {
            retval[i] = im_uberTimeSteps[im_hydraulicUberIndicies[i]];
         }

         return retval;
      }

      /// <summary>
      /// Returns an array full of hydrologic time steps. These tstamps are a subset of unified time steps
      /// </summary>
      public double[] GetHydrologicTimeSteps()
      {
         double[] retval = new double[im_hydrologicUberIndicies.Count];
         for (int i = 0; i < im_hydrologicUberIndicies.Count; i++)
         {
            retval[i] = im_uberTimeSteps[im_hydrologicUberIndicies[i]];
         }

         return retval;
      }

      /// <summary>
      /// Returns an array full of time steps for a certain pressure subnet. These tstamps are a subset of unified time steps
      /// </summary>
      /// <param name="subnetId">Subnetwork ID</param>
      public double[] GetPressureSubnetTimeSteps(int subnetId)
      {
         if ((subnetId >= 0) && (subnetId < im_subnetIdToUberIndicies.Count))
         {
            int count = im_subnetIdToUberIndicies[subnetId].Count;
            double[] retval = new double[count];
            for (int i = 0; i < count; i++)
            {
               retval[i] = im_uberTimeSteps[im_subnetIdToUberIndicies[subnetId][i]];
            }

            return retval;
         }

         // For an unknown subnet a single zero time is returned, not an empty array, matching the
         // empty instance's one step.
         return new double[1] { 0.0 };
      }

      /// <summary>
      /// Returns an array full of time steps for the pressure subnet of a certain element. These tstamps are a subset of unified time steps
      /// </summary>
      /// <param name="elementId">The element ID</param>
      public double[] GetElementTimeSteps(int elementId)
      {
         if (im_elementIdToSubnetId.ContainsKey(elementId))
         {
            int subnetId = im_elementIdToSubnetId[elementId];
            int count = im_subnetIdToUberIndicies[subnetId].Count;

            double[] retval = new double[count];
            for (int i = 0; i < count; i++)
            {
               retval[i] = im_uberTimeSteps[im_subnetIdToUberIndicies[subnetId][i]];
            }
            
            return retval;
         }

         return new double[1] { 0.0 };
      }

      /// <summary>
      /// Returns the unified time step of a certain index of unified time steps
      /// </summary>
      /// <param name="uberIndex">The unified time steps array index</param>
      public double GetUberTimeStepAt(int uberIndex)
      {
         if ((uberIndex >= 0) && (uberIndex < im_uberTimeSteps.Count))
         {
            return im_uberTimeSteps[uberIndex];
         }

         // -1.0 is the out-of-range result for every time step lookup here, since valid times come
         // from rounded timestamps.
         return -1.0;
      }

      /// <summary>
      /// Returns the hydraulic time step of a certain index of hydraulic time steps
      /// </summary>
      /// <param name="hydraulicIndex">The hydraulic time steps array index</param>
      public double GetHydraulicTimeStepAt(int hydraulicIndex)
      {
         if ((hydraulicIndex >= 0) && (hydraulicIndex < im_hydraulicUberIndicies.Count))
         {
            return im_uberTimeSteps[im_hydraulicUberIndicies[hydraulicIndex]];
         }

         return -1.0;
      }

      /// <summary>
      /// Returns the hydrologic time step of a certain index of hydrologic time steps
      /// </summary>
      /// <param name="hydrologicIndex">The hydrologic time steps array index</param>
      public double GetHydrologicTimeStepAt(int hydrologicIndex)
      {
         if ((hydrologicIndex >= 0) && (hydrologicIndex < im_hydrologicUberIndicies.Count))
         {
            return im_uberTimeSteps[im_hydrologicUberIndicies[hydrologicIndex]];
         }

         return -1.0;
      }

      /// <summary>
      /// Returns the time step of a certain index of a pressure subnetwork's local time steps
      /// </summary>
      /// <param name="subnetId">Subnetwork ID</param>
      /// <param name="subnetLocalIndex">The subnetwork time steps array index</param>
      public double GetSubnetTimeStepAt(int subnetId, int subnetLocalIndex)
      {
         if ((subnetId >= 0) && (subnetId < im_subnetIdToUberIndicies.Count) &&
             (subnetLocalIndex >= 0) && (subnetLocalIndex < im_subnetIdToUberIndicies[subnetId].Count))
         {
            return im_uberTimeSteps[im_subnetIdToUberIndicies[subnetId][subnetLocalIndex]];
         }

         return -1.0;
      }

      /// <summary>
      /// Returns the time step of a certain index of an element's local time steps
      /// </summary>
      /// <param name="elementId">The element ID</param>
      /// <param name="elementLocalIndex">The element time steps array index</param>
      public double GetElementTimeStepAt(int elementId, int elementLocalIndex)
      {
         if (im_elementIdToSubnetId.ContainsKey(elementId))
         {
            int subnetId = im_elementIdToSubnetId[elementId];

            if (elementLocalIndex >= 0 && elementLocalIndex < im_subnetIdToUberIndicies[subnetId].Count)
            {
               return im_uberTimeSteps[im_subnetIdToUberIndicies[subnetId][elementLocalIndex]];
            }
         }

         return -1.0;
      }

      /// <summary>
      /// Converts a hydraulic time step index into a unified time step index
      /// </summary>
      /// <param name="hydraulicIndex">The hydraulic time step</param>
      public int TransformHydraulicIndexToUberIndex(int hydraulicIndex)
      {
         if ((hydraulicIndex >= 0) && (hydraulicIndex < im_hydraulicUberIndicies.Count))
         {
            return im_hydraulicUberIndicies[hydraulicIndex];
         }

         return -1;
      }

      /// <summary>
      /// Converts a hydrologic time step index into a unified time step index
      /// </summary>
      /// <param name="hydrologicIndex">The hydrologic time step</param>
      public int TransformHydrologicIndexToUberIndex(int hydrologicIndex)
      {
         if ((hydrologicIndex >= 0) && (hydrologicIndex < im_hydrologicUberIndicies.Count))
         {
            return im_hydrologicUberIndicies[hydrologicIndex];
         }

         return -1;
      }

      /// <summary>
      /// Converts a subnetwork time step index into a unified time step index
      /// </summary>
      /// <param name="subnetId">Subnetwork ID</param>
      /// <param name="localIndex">The subnetwork time step</param>
      public int TransformSubnetLocalIndexToUberIndex(int subnetId, int localIndex)
      {
         if ((subnetId >= 0) && (subnetId < im_subnetIdToUberIndicies.Count) &&
             (localIndex >= 0) && (localIndex < im_subnetIdToUberIndicies[subnetId].Count))
         {
            return im_subnetIdToUberIndicies[subnetId][localIndex];
         }

         return -1;
      }

      /// <summary>
      /// Converts an element's local time step index into a unified time step index
      /// </summary>
      /// <param name="elementId">The element ID</param>
      /// <param name="localIndex">The element's local time step</param>
      public int TransformElementLocalIndexToUberIndex(int elementId, int localIndex)
      {
         if (im_elementIdToSubnetId.ContainsKey(elementId))
         {
            int subnetId = im_elementIdToSubnetId[elementId];
            if ((localIndex >= 0) && (localIndex < im_subnetIdToUberIndicies[subnetId].Count))
            {
               return im_subnetIdToUberIndicies[subnetId][localIndex];
            }
         }

         return -1;
      }

      /// <summary>
      /// Converts a unified time step to hydraulic time step
      /// </summary>
      /// <param name="uberIndex">The unified time step</param>
      /// <returns>The converted time step or -1 if the index is invalid</returns>
      public int TransformUberIndexToHydraulicIndex(int uberIndex)
      {
         // Binary search is valid because indices are appended in increasing order during the
         // merge. A unified step not present in this timeline gives a negative result, reported as
         // -1.
         int retval = im_hydraulicUberIndicies.BinarySearch(uberIndex);
         if (retval >= 0)
         {
            return retval;
         }

         return -1;
      }

      /// <summary>
      /// Converts a unified time step to hydrologic time step
      /// </summary>
      /// <param name="uberIndex">The unified time step</param>
      /// <returns>The converted time step or -1 if the index is invalid</returns>
      public int TransformUberIndexToHydrologicIndex(int uberIndex)
      {
         int retval = im_hydrologicUberIndicies.BinarySearch(uberIndex);
         if (retval >= 0)
         {
            return retval;
         }

         return -1;
      }

      /// <summary>
      /// Converts a unified time step into a subnetwork's local time step
      /// </summary>
      /// <param name="subnetId">Subnetwork ID</param>
      /// <param name="uberIndex">The unified time step</param>
      /// <returns>The converted time step or -1 if the index is invalid</returns>
      public int TransformUberIndexToSubnetLocalIndex(int subnetId, int uberIndex)
      {
         if (subnetId >= 0 && subnetId < im_subnetIdToUberIndicies.Count)
         {
            int retval = im_subnetIdToUberIndicies[subnetId].BinarySearch(uberIndex);
            if (retval >= 0)
            {
               return retval;
            }
            else
            {
               return -1;
            }
         }

         return -1;
      }

      /// <summary>
      /// Converts a unified time step into an element's local time step
      /// </summary>
      /// <param name="elementId">The element ID</param>
      /// <param name="uberIndex">The unified time step</param>
      /// <returns>The converted time step or -1 if the index is invalid</returns>
      public int TransformUberIndexToElementLocalIndex(int elementId, int uberIndex)
      {
         if (im_elementIdToSubnetId.ContainsKey(elementId))
         {
            int subnetId = im_elementIdToSubnetId[elementId];
            int retval = im_subnetIdToUberIndicies[subnetId].BinarySearch(uberIndex);
            if (retval >= 0)
            {
               return retval;
            }
            else
            {
               return -1;
            }
         }

         return -1;
      }
   }
}
