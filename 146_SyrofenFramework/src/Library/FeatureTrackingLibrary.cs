/*
 * Sorts two quantities into fixed tracking buckets and returns one Guid for each bucket: a
 * duration in hours, and the count of one element type in a model. The duration overloads work as
 * a chain: the field overload reads the value in hours, then passes it to the numeric overload,
 * which checks it against rising thresholds. Three products stop at "greater than one month",
 * while every other product goes on to year-based buckets. Model size first picks one element type
 * per product, then counts that type in the data set, then checks the count against a threshold
 * ladder that belongs to that product's group.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Framework.Library
{
  public static class FeatureTrackingLibrary
  {

    /// <summary>
    /// Switches the field to hours before reading, so the value compared below is in hours
    /// as GetDurationFeatureTrackingGUID(double, ...) expects.
    /// </summary>
    public static Guid GetDurationFeatureTrackingGUID(IUnitizedField durationField, int id, HmiProductBeta product)
    {
      // The working unit is set on the caller's field object and is not put back, so the field
      // still reads in hours after this method returns.
      durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;

      double duration = durationField.GetDoubleValue(id);

      return GetDurationFeatureTrackingGUID(duration, product);
    }

    public static Guid GetDurationFeatureTrackingGUID(double duration, HmiProductBeta product)
    {
      // Guid.Empty comes back only when no branch assigns a value, for example a NaN duration for
      // Vegas, Melrevik or Montana.
      Guid guidCustomFeatureGUID = Guid.Empty;

      const double oneHour = 1.0;

      // Day and year lengths come from unit conversion so they match the rest of the unit system,
      // while week and month are built from the day length: a week is 7 days and a month is 4
      // weeks, which is 28 days rather than a calendar month.
      double oneDay = Unit.Hours.ConvertFrom(1, Unit.Days);
      double oneWeek = oneDay * 7;
      double oneMonth = oneWeek * 4;

      double oneYear = Unit.Hours.ConvertFrom(1, Unit.Years);
      double tenYears = oneYear * 10;
      double oneHunderdYears = oneYear * 100;

      // Each test is inclusive at its upper edge, and zero or negative durations land in this
      // first bucket. Example: 30 hours is more than one day, so it lands in the one-week bucket,
      // whose limit is 168 hours.
      if (duration <= oneHour)
      {
        guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToOneHour;
      }
      else if (duration <= oneDay)
      {
        guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToOneDay;
      }
      else if (duration <= oneWeek)
      {
        guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualTOOneWeek;
      }
      else if (duration <= oneMonth)
      {
        guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToOneMonth;
      }
      else
      {
        // Control reaches this switch only for durations above one month, and also for NaN,
        // because every comparison with NaN is false.
        switch (product)
        {
          case HmiProductBeta.Vegas:
          case HmiProductBeta.Melrevik:
          case HmiProductBeta.Montana:
            // The product cases above share one rule: any duration past a month is reported as
            // greater than one month, with no finer split.
            if (duration > oneMonth)
            {
              guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_GreaterThanOneMonth;
            }
            break;
          // Every product not listed above, and any undefined enum value, gets year-based buckets.
          // A NaN duration falls through all of these tests to the greater-than-one-hundred-years
          // bucket.
          default:
            if (duration <= oneYear)
            {
              guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToOneYear;
            }
            else if (duration <= tenYears)
            {
              guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToTenYears;
            }
            else if (duration <= oneHunderdYears)
            {
              guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_LessThanEqualToOneHundredYears;
            }
            else
            {
              guidCustomFeatureGUID = FeatureTrackingGUIDs.Duration_GreaterThanOneHundredYears;
            }
            break;
        }
      }

      return guidCustomFeatureGUID;
    }

    public static Guid GetModelSizeFeatureTrackingGUID(HmiProductBeta product, IDomainDataSet domainDataSet)
    {
      // This starting value is what comes back for any product that none of the switch cases below
      // handle.
      Guid guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
      // The element type and its count are fetched before the switch, for every product, including
      // those whose result does not depend on the count.
      int elementCount = GetElementCount(domainDataSet, GetElementTypeIDCheckFor(product));

      // Each product group has its own threshold ladder, so one count can fall into different
      // buckets. Example: 30 elements gives ModelSize50Links for the water products,
      // ModelSize100Inlets for the sewer products (their ladder has no 50 step) and
      // ModelSize100Pipe for the last group.
      switch (product)
      {
        case HmiProductBeta.H2oMap:
        case HmiProductBeta.Hydrant:
        case HmiProductBeta.BentleyWater:     
          if (elementCount == 0)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
          }
          else if (elementCount <= 10)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize10Links;
          }
          else if (elementCount <= 25)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize25Links;
          }
          else if (elementCount <= 50)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize50Links;
          }
          else if (elementCount <= 100)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize100Links;
          }
          else if (elementCount <= 250)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize250Links;
          }
          else if (elementCount <= 500)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize500Links;
          }
          else if (elementCount <= 1000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize1000Links;
          }
          else if (elementCount <= 2000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize2000Links;
          }
          else if (elementCount <= 5000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize5000Links;
          }
          else if (elementCount <= 10000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize10000Links;
          }
          else if (elementCount <= 50000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize50kLinks;
          }
          else if (elementCount <= 100000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize100kLinks;
          }
          else if (elementCount <= 250000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize250kLinks;
          }
          else if (elementCount <= 500000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize500kLinks;
          }
          else
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeUnlimitedLinks;
          }
          break;
        // This ladder ends at 1000, so any count above 1000 falls into the unlimited inlets
        // bucket.
        case HmiProductBeta.Zendadex:
        case HmiProductBeta.H2oMapSewer:
          if (elementCount == 0)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
          }
          else if (elementCount <= 5)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize5Inlets;
          }
          else if (elementCount <= 10)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize10Inlets;
          }
          else if (elementCount <= 25)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize25Inlets;
          }
          else if (elementCount <= 100)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize100Inlets;
          }
          else if (elementCount <= 250)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize250Inlets;
          }
          else if (elementCount <= 500)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize500Inlets;
          }
          else if (elementCount <= 1000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize1000Inlets;
          }
          else
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeUnlimitedInlets;
          }
          break;
        case HmiProductBeta.Vegas:            
        case HmiProductBeta.Melrevik:
        case HmiProductBeta.Montana:
          if (elementCount == 0)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
          }
          else if (elementCount <= 10)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize10Pipe;
          }
          else if (elementCount <= 25)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize25Pipe;
          }
          else if (elementCount <= 100)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize100Pipe;
          }
          else if (elementCount <= 250)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize250Pipe;
          }
          else if (elementCount <= 500)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize500Pipe;
          }
          else if (elementCount <= 1000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize1000Pipe;
          }
          else if (elementCount <= 2000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize2000Pipe;
          }
          else if (elementCount <= 5000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize5000Pipe;
          }
          else if (elementCount <= 10000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize10000Pipe;
          }
          else if (elementCount <= 50000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize50kPipes;
          }
          else if (elementCount <= 100000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize100kPipes;
          }
          else if (elementCount <= 250000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize250kPipes;
          }
          else if (elementCount <= 500000)
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSize500kPipes;
          }
          else
          {
            guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeUnlimitedPipe;
          }
          break;
        // These two products always report an empty model, whatever the element count is.
        case HmiProductBeta.BentleyCulvert:
          guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
          break;
        case HmiProductBeta.HammerH2OPlatform:
          guidCustomFeatureGUID = FeatureTrackingGUIDs.ModelSizeEmpty;
          break;
      }

      return guidCustomFeatureGUID;
    }


    /// <summary>
    /// Maps a product to the element type whose count measures its model size. Water products count
    /// pipes and sewer products count manholes.
    /// </summary>
    private static int GetElementTypeIDCheckFor(HmiProductBeta product)
    {
      // Products that no case handles, HammerH2OPlatform among them, keep 0, and GetElementCount
      // turns that into a count of 0.
      int elementTypeID = 0;

      switch (product)
      {
        case HmiProductBeta.H2oMap:
        case HmiProductBeta.Hydrant:
        case HmiProductBeta.BentleyWater:
          elementTypeID = (int)DomainElementIds.Pipe;
          break;
        case HmiProductBeta.Zendadex:
        case HmiProductBeta.H2oMapSewer:
          elementTypeID = (int)DomainElementIds.Manhole;
          break;
        case HmiProductBeta.Vegas:            
        case HmiProductBeta.Melrevik:
        case HmiProductBeta.Montana:
          elementTypeID = (int)(DomainElementIds.None);
          break;
        case HmiProductBeta.BentleyCulvert:
          elementTypeID = (int)DomainElementIds.None;
          break;
      }

      return elementTypeID;
    }

    private static int GetElementCount(IDomainDataSet domainDataSet, int elementTypeID)
    {
      // The data set is queried only for a positive type ID. Any other ID returns 0 without
      // touching domainDataSet at all.
      if (elementTypeID > 0)
      {
        IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(elementTypeID);
        // The result is the total number of elements the manager holds for that type. No element
        // is filtered out, so every element of the type counts toward the bucket.
        return domainElementManager.Count;
      }
      else
      {
        return 0;
      }
    }
  }
}
