/*
 * Maps a scenario and element pair to the name of the file holding that element's results for a
 * storm sewer hydrology and hydraulics result connection. When both ids are positive and exist in
 * the domain data set, the file name is chosen by modeling element type and then by the domain or
 * support element type. Any other nonzero element id falls back to the culvert file name, or to
 * the pond volume file name for a pond element manager.
 */
using System;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;

namespace Syrofen.Calculations.HandH.Domain
{
   public class StormSewerHHResultDataConnection: HHResultDataConnection
   {
      public StormSewerHHResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
         : base(domainDataSet,numericalEngine)
      {
      }

      public override string ResultFilename(int scenarioId, int elementId)
      {
         string eqtFilename = String.Empty;

         // Both ids must be positive and present; with scenarioId 0 and elementId 5, the fallback
         // branch below runs instead.
         if (scenarioId > 0 && elementId > 0 && DomainDataSet.Exists(elementId) && DomainDataSet.Exists(scenarioId))
         {
            switch (DomainDataSet.ModelingElementType(Math.Abs(elementId)))
            {
               case ModelingElementType.DomainElement:
                  switch ((DomainElementType)DomainDataSet.DomainElementTypeID(Math.Abs(elementId)))
                  {
                     case DomainElementType.Culvert:
                        eqtFilename = OutputFileLibrary.CulvertEQTFilename(DomainDataSet, elementId);
                        break;
                     case DomainElementType.PondElementManager:
                        // Equal scenario and element ids select the pond volume file for the
                        // active scenario, not for the given one; any other scenario id selects
                        // that scenario's pond route file.
                        if (scenarioId == elementId)
                        {
                           eqtFilename = OutputFileLibrary.PondVolumeFilename(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID, elementId);
                        }
                        else
                        {
                           eqtFilename = OutputFileLibrary.PondRouteFilename(DomainDataSet, scenarioId, elementId);
                        }
                        break;
                  }
                  break;
               case ModelingElementType.SupportElement:
                  // PondMaker support elements get their own file name, and every other support
                  // element type uses the generic EQT name.
                  if (DomainDataSet.SupportElementTypeID(elementId) != (int)SupportElementType.PondMaker)
                  {
                     eqtFilename = OutputFileLibrary.EQTFileName(DomainDataSet, elementId);
                  }
                  else if (DomainDataSet.SupportElementTypeID(elementId) == (int)SupportElementType.PondMaker)
                  {
                     eqtFilename = OutputFileLibrary.PondMakerFilename(DomainDataSet, elementId);
                  }
                  break;
               case ModelingElementType.Activity:
                  // Activity results are looked up by scenario id alone; the element id is not
                  // passed.
                  eqtFilename = OutputFileLibrary.HydrographFileName(DomainDataSet, scenarioId);
                  break;
            }
         }
         else if (elementId != 0)
         {
            // Negative element ids can reach this branch; type lookups use the absolute value,
            // while the file name calls receive the id as given.
            eqtFilename = OutputFileLibrary.CulvertEQTFilename(DomainDataSet, elementId);
            ModelingElementType elementType = DomainDataSet.ModelingElementType(Math.Abs(elementId));

            if (elementType == ModelingElementType.DomainElement)
            {
               DomainElementType aDomainElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(Math.Abs(elementId));

               if (aDomainElementType == DomainElementType.PondElementManager)
               {
                  eqtFilename = OutputFileLibrary.PondVolumeFilename(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID, elementId);
               }
            }
         }

         // Stays empty when the element id is zero or the domain element is neither a culvert nor
         // a pond element manager.
         return eqtFilename;
      }
   }
}
