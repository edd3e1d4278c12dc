/*
 * Reads drainage library records for rainfall, inlets and conduits from the support element
 * managers of the project's domain data set. Each record goes to an export routine chosen by a
 * type field stored on that record. Rainfall records are routed by storm event group, inlets by
 * inlet type, and every conduit record goes to one routine. The static helpers set a field's
 * working unit before reading it, fill the curb and grate parts of an unmanaged
 * INLET_LIBRARY_ITEM, build library labels and map inlet type codes to cell names. Inlet kinds
 * without an export path only add a warning notification to the project.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

//telremex support
using DOS.libs.drn;

namespace Zalveria.MicroStation.Telremex.Export
{
   public partial class DrainageLibraryExporter 
     : DrainageLibrary
   {
     /// <summary>
     /// ValidateDrainageLibraryLabel rejects any label whose length is equal to or greater than
     /// this value, so the longest accepted label has 131 characters.
     /// </summary>
     public static int DRAINAGE_INLET_LIBRARY_LABEL_MAX_SIZE = 132;

     /// <summary>
     /// Passes the project straight to the DrainageLibrary base, which supplies the ProjectData
     /// that every export pass reads from.
     /// </summary>
     public DrainageLibraryExporter(DrainageProjectBase drainageProject)
         : base(drainageProject)
      {

      }


      /// <summary>
      /// Visits rainfall IDs in collection order and chooses an export routine from each record's
      /// StormEventGroupType. The result is always true, whatever the routines do.
      /// </summary>
      public bool ExportAllRainfallItems()
      {
        ISupportElementManager rainfallLibraryManager =
          ProjectData.DomainDataSet.SupportElementManager(ElementType.Rainfall);
      
        Syrofen.Support.Support.HmIDCollection collection =
            rainfallLibraryManager.ElementIDs();

        for (int index = 0; index < collection.Count; index++)
        {
          int currentId = collection[index];

          // The stored object must unbox to RainfallGroup or to its underlying integer type,
          // otherwise this cast throws InvalidCastException.
          RainfallGroup rainfallGroupType = (RainfallGroup)rainfallLibraryManager.SupportElementField(
            "StormEventGroupType").GetValue(currentId);

          switch (rainfallGroupType)
          {
            case RainfallGroup.ByReturnPeriod:
            case RainfallGroup.ByDepth:
              ExportIdfTable(rainfallLibraryManager, currentId);
              break;
            case RainfallGroup.ByEquation:
              ExportTableEquation(rainfallLibraryManager, currentId);
              break;
            case RainfallGroup.Intensity:
              ExportIdfCurveEquation(rainfallLibraryManager, currentId);
              break;
            case RainfallGroup.NOAA:
              ExportIdfPolynomialEquation(rainfallLibraryManager, currentId);
              break;
            // Any other group value is skipped without a notification.
            default:
              break;
          }
        }
        return true;
      }

      /// <summary>
      /// Ditch, Generic and DepressionCapturedDepthFlow inlets only produce warnings. Combination,
      /// both sump types and any unlisted type are all exported as combination items. The result is
      /// always true.
      /// </summary>
      public bool ExportAllInletItems()
      {
        ISupportElementManager inletLibraryManager =
            ProjectData.DomainDataSet.SupportElementManager(ElementType.GutterInlet);
      
        Syrofen.Support.Support.HmIDCollection collection =
            inletLibraryManager.ElementIDs();

        for (int index = 0; index < collection.Count; index++)
        {
          int currentId = collection[index];
          InletType inletDomainType = (InletType)inletLibraryManager.SupportElementField(
            "InletType").GetValue(currentId);
          
          switch (inletDomainType)
          {   
            case InletType.DropCurb:
            case InletType.VerticalCurb:
              ExportCurbItem(inletLibraryManager, currentId);
              break;
            case InletType.Ditch:
              // The warning is added at project level, not against the element ID, so several
              // ditch items add the same warning several times.
              ProjectData.AddDomainNotification(
                DrainageProjectBase.WORKING_NOTIFICATION_GROUP,
                NotificationLevel.Warning,
                "DitchLibraryObjectNotSupported");
              break;
            case InletType.BareGrate:
            case InletType.Gutter:
              ExportGrateItem(inletLibraryManager, currentId);
              break;            
            case InletType.Slot:
              ExportSlotItem(inletLibraryManager, currentId);
              break;
            case InletType.Generic:
              ProjectData.AddDomainNotification(
                DrainageProjectBase.WORKING_NOTIFICATION_GROUP,
                NotificationLevel.Warning,
                "GeneriLibraryObjectNotSupported");
              break;
            case InletType.DepressionCapturedDepthFlow:
              ProjectData.AddDomainNotification(
                DrainageProjectBase.WORKING_NOTIFICATION_GROUP,
                NotificationLevel.Warning,
                "DepthCapturedFlowLibraryObjectNotSupported");
              break;
            case InletType.Combination:
            case InletType.CurbWithSump:
            case InletType.GrateWithSump:
            // Because default shares this branch, any InletType value not listed above is exported
            // as a combination item.
            default:
              ExportCombinationItem(inletLibraryManager, currentId);
              break;
          }
        }

        // The generic junction and the generic outlet are exported once per call, even when the
        // inlet collection is empty.
        ExportGenericJunction();
        ExportGenericOutlet();

        return true;
      }

      /// <summary>
      /// Every conduit library ID goes to ExportConduitItem with no filtering by type. The result
      /// is always true.
      /// </summary>
      public bool ExportAllConduitItems()
      {
         ISupportElementManager conduitLibraryManager =
           ProjectData.DomainDataSet.SupportElementManager(ElementType.ConduitLibrary);
      
         Syrofen.Support.Support.HmIDCollection collection =
             conduitLibraryManager.ElementIDs();


         for (int index = 0; index < collection.Count; index++)
         {
           int currentId = collection[index];
           ExportConduitItem(conduitLibraryManager, currentId);
         }

         return true;
      }

      /// <summary>
      /// The class ID comes first in the label. For example, catalog "Pipes", class "RCP" and ID 7
      /// give "7:Pipes-RCP".
      /// </summary>
      public static string GetDrainageLibraryLabel(string catalogLabel, string classLabel, 
        int classId)
      {
        return string.Format("{1}:{0}-{2}", catalogLabel, classId,
            classLabel);
      }

      /// <summary>
      /// Writes the curb values into the item the pointer refers to, so pItem must point to valid
      /// memory. Each value is read after its field's working unit is set to Length, so it arrives
      /// in that unit.
      /// </summary>
      protected static unsafe void ExportCurb(INLET_LIBRARY_ITEM* pItem, 
        ISupportElementManager elementManager, int id)
      {
        string propertyName;
        Syrofen.Support.Support.IField pField;
        double value;

        propertyName = "InletType_DefaultCurbOpeningLength";
        pField = elementManager.SupportElementField(propertyName);
        ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
        double curbLength = (double)pField.GetValue(id);
        pItem->CURB.length = curbLength;

        propertyName = "InletType_CurbOpeningHeight";
        pField = elementManager.SupportElementField(propertyName);
        ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
        double curbHeight = (double)pField.GetValue(id);
        pItem->CURB.height = curbHeight;

        propertyName = "InletType_LocalDepression";
        pField = elementManager.SupportElementField(propertyName);
        ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
        value = (double)pField.GetValue(id);
        pItem->CURB.ldep = value;
        
        // The check is an exact floating-point comparison. A depression of exactly 0 sets ldep_lwr
        // to 1 and leaves ldep_w unwritten. Any other value, including a negative one, sets it to
        // 0 and reads the depression width.
        if( value == 0 )
          pItem->CURB.ldep_lwr = 1;
        else
        {
          pItem->CURB.ldep_lwr = 0;
          propertyName = "InletType_DepressionWidth";
          pField = elementManager.SupportElementField(propertyName);
          ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
          double value1 = (double)pField.GetValue(id);
          pItem->CURB.ldep_w = value1;
        }
      }

      /// <summary>
      /// Fills the grate's size and type, then derives its area, perimeter, clogging value and cost
      /// from what was just written.
      /// </summary>
      protected static unsafe void ExportGrate(INLET_LIBRARY_ITEM* pItem, 
        ISupportElementManager elementManager, int currentID)
      {
        string propertyName;
        Syrofen.Support.Support.IField pField;

        propertyName = "InletType_GrateWidth";
        pField = elementManager.SupportElementField(propertyName);
        ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
        double grateWidth = (double)pField.GetValue(currentID);
        pItem->GRATE.width = grateWidth;      

        propertyName = "InletType_DefaultGrateLength";
        pField = elementManager.SupportElementField(propertyName);
        ((IUnitizedField)pField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Length;
        double value = (double)pField.GetValue(currentID);
        pItem->GRATE.length = value;

        propertyName = "GrateType";
        int gType = (int)(int)elementManager.SupportElementField(propertyName).GetValue(currentID);
        pItem->GRATE.type = gType;

        // Example: length 2 and width 0.5 give an area of 1.0 and a perimeter of 0.5*2 + 2 = 3.0.
        double area = ((double)pItem->GRATE.length * (double)pItem->GRATE.width);
        // Perimeter is computed as twice the width plus the length.
        double perimeter = ((double)pItem->GRATE.width * 2) + (double)pItem->GRATE.length;

        // Grate type codes 0 to 6 each have a table factor; any other code keeps 1.0.
        double clogFactor = 1.0; 
        switch (gType)
        {
          case 0:
            clogFactor = 0.9;
            break;
          case 1:
            clogFactor = 0.6;
            break;
          case 2:
            clogFactor = 0.35;
            break;
          case 3:
            clogFactor = 0.34;
            break;
          case 4:
            clogFactor = 0.34;
            break;
          case 5:
            clogFactor = 0.8;
            break;
          case 6:
            clogFactor = 0.8;
            break;
        }

        pItem->GRATE.perim = perimeter;
        pItem->GRATE.area = area;
        // The stored value is one minus the table factor. For example, type 2 stores 1 - 0.35 =
        // 0.65, and an unlisted type stores 0.
        pItem->GRATE.clog_factor = 1 - clogFactor;
        pItem->GRATE.cost = 0.0;
      }

      /// <summary>
      /// Codes 2, 6, 7 and 8, and any code outside 0 to 9, return null, so callers have to handle a
      /// missing cell name.
      /// </summary>
      protected static string GetPlanViewCellName(int inletType)
      {
        string cellName = null;
        switch (inletType)
        {
          case 0:
            cellName = "CURB1";
            break;
          case 1:
            cellName = "GRATE1";
            break;
          case 2:
            break;
          case 3:
            cellName = "SLOT1";
            break;
          case 4:
            cellName = "NODE";
            break;
          case 5:
            cellName = "HDWL";
            break;
          case 6:
          case 7:
          case 8:
            break;
          case 9:
            cellName = "CB";
            break;
        }

        return cellName;
      }

      /// <summary>
      /// The cast throws InvalidCastException if the field is not an IUnitizedField. The chosen
      /// unit stays set on that field instance after the call.
      /// </summary>
      protected static object GetUnitizedValue(Syrofen.Support.Support.IField pField, 
        int id, Syrofen.Support.Units.UnitConversionManager.UnitIndex uIndex)
      {
        ((IUnitizedField)(pField)).WorkingUnitIndex = uIndex;
        return pField.GetValue(id);
      }

      /// <summary>
      /// Same as GetUnitizedValue, except the field is first looked up by name on the manager.
      /// </summary>
      protected static object GetSupportElementValue(ISupportElementManager pMgr, 
        int id, string fieldName, Syrofen.Support.Units.UnitConversionManager.UnitIndex uIndex)
      {
        Syrofen.Support.Support.IField pField = pMgr.SupportElementField(fieldName);
        ((IUnitizedField)(pField)).WorkingUnitIndex = uIndex;
        return pField.GetValue(id);
      }
      
      /// <summary>
      /// Reads the value without touching any working unit, so it also works for fields that are
      /// not IUnitizedField.
      /// </summary>
      protected static object GetSupportElementValue(ISupportElementManager pMgr, 
        int id, string fieldName)
      {
        return pMgr.SupportElementField(fieldName).GetValue(id); 
      }

      protected static System.Collections.IDictionary GetCollectionFieldListManagerGetValues(
        ICollectionFieldListManager cflm, string fieldName, 
        Syrofen.Support.Units.UnitConversionManager.UnitIndex workingUnitIndex, 
        Syrofen.Support.Support.HmIDCollection ids)
      {
        // Because of the "as" cast, a field that is not unitized leaves this null, and the next
        // line then throws NullReferenceException.
        IUnitizedField field = cflm.Field(fieldName) as IUnitizedField;
        field.WorkingUnitIndex = workingUnitIndex;
        return field.GetValues(ids);

      }

      protected static System.Collections.IDictionary GetCollectionFieldListManagerGetValues(
        ICollectionFieldListManager cflm, string fieldName, 
        Syrofen.Support.Support.HmIDCollection ids)
      {        
        // Reads the values for all the requested IDs in one call and leaves the field's unit as it
        // is.
        return cflm.Field(fieldName).GetValues(ids);
        
      }

      #region Validation
      /// <summary>
      /// A 132-character label fails and adds a warning against that inlet's ID; a 131-character
      /// label passes. A null label throws NullReferenceException on Length.
      /// </summary>
      private bool ValidateDrainageLibraryLabel(int id, string drainageLibraryLabel)
      {
        if (drainageLibraryLabel.Length >= DRAINAGE_INLET_LIBRARY_LABEL_MAX_SIZE)
        {
          ProjectData.AddDataNotification(
              DomainElementType.GutterInlet,
              id,
              Syrofen.Support.User.NotificationLevel.Warning,
              "InletLibraryLabelMaximumLengthNotSupported");
              return false;
        }
        return true;
      }
      #endregion
   }
}
