/*
 * Writes a gravity structure's elevations, plan shape and headloss input onto its LandXML node
 * element, and adds hydraulic grade and headloss results when results exist. LoadData runs the
 * base node load first. It takes the sump from the node invert, and the rim either from the ground
 * elevation or from the structure's own rim field. Box and circular structures add their size and
 * go through SetHeadloss, while a structure with no type is exported as a plain connection. Result
 * fields are written only for certain numerical engines, picked by the active scenario's engine
 * name.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
  public class LandXmlGravityStructureExporter : LandXmlNodeExporter
  {
    //--------------------------------------------------

    private GravityStructureDataLoader m_GravityStructureDataLoader;

    /// <summary>
    /// The HeadlossMethod value for which a loss coefficient is exported; any other method raises a
    /// warning instead.
    /// </summary>
    private const int STANDARD_HEADLOSS_METHOD = 3;

    //--------------------------------------------------

    public LandXmlGravityStructureExporter(DomainElementType domType,
                                           IDomainDataSet dataSet, 
                                           List<IUserNotification> listUserNotification,
                                           bool hasResults,
                                           NodeDataLoader nodeLoader, 
                                           GravityStructureDataLoader structureDataLoader,
                                           PipeNetworkManager manager,
                                           string calcEngine)
      : base(domType,
             dataSet,
             listUserNotification,
             hasResults,	
             nodeLoader,
             manager,
             calcEngine)
    {
      m_GravityStructureDataLoader = structureDataLoader;
    }

    //--------------------------------------------------

    protected override void LoadData()
    {
      base.LoadData();

      // The sump comes from the node loader's invert, not from a structure-specific field.
      double elevSump = (double)NodeDataLoader.GetValue("Physical_InvertElevation", CurrentID);
      LandXmlDomElement.SetValue("elevSump", elevSump);
      
      // When this flag is set, the node's ground elevation is written as the rim and the rim field
      // is not read.
      bool setRimToGroundElevation = (bool)m_GravityStructureDataLoader.GetValue("Physical_SetRimToGroundElevation", CurrentID);
      if (setRimToGroundElevation)
      {
        double elevRimGround = (double)NodeDataLoader.GetValue("Physical_GroundElevation", CurrentID);
        LandXmlDomElement.SetValue("elevRim", elevRimGround);        
      }
      else
      {
        double elevRim = (double)m_GravityStructureDataLoader.GetValue("Physical_RimElevation", CurrentID);     
        LandXmlDomElement.SetValue("elevRim", elevRim);        
      }


      GravityStructureType structureType = (GravityStructureType)GravityStructureDataLoader.GetValue("GravityStructureType", CurrentID);

      // Structure types other than these three get no StructType, size or headloss data.
      switch (structureType)
      {
        case GravityStructureType.Box:
          LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Rectangular);          
          // Width and length are passed through as the loader returns them, without a cast.
          LandXmlDomElement.SetValue("width", GravityStructureDataLoader.GetValue("BoxStructureType_Width", CurrentID));        
          LandXmlDomElement.SetValue("length", GravityStructureDataLoader.GetValue("BoxStructureType_Length", CurrentID));
          SetHeadloss();
          break;
        case GravityStructureType.Circular:
          LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Circular);
          LandXmlDomElement.SetValue("diameter", GravityStructureDataLoader.GetValue("CircularStructureType_Diameter", CurrentID));
          SetHeadloss();
          break;
        case GravityStructureType.NoStructureType:
          // A connection has no size and skips SetHeadloss, so it never raises the headloss
          // warning.
          LandXmlDomElement.SetValue("StructType", StructLandXmlElement.StructType.Connection);
          break;
      }

      // HasResults gates both loaders, and each one then checks the active engine name on its own.
      if (HasResults)
      {
        LoadHydraulicGradeResultFields();
        LoadHeadlossResultFields();
      }
    }


    //--------------------------------------------------

    private void LoadHydraulicGradeResultFields()
    {      
      string numericalEngineName = NumericalEngineTypeName;
      // Hydraulic grade results are read only for these four engines.
      if (numericalEngineName == "CivilStormDynamicEngine" ||
          numericalEngineName == "GVFPressureEngine" ||
          numericalEngineName == "GVFEngine" ||
          numericalEngineName == "SwmmEngine")
      {
        double rendatiaIn = (double)GravityStructureDataLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineIn", CurrentID);
        double rendatiaOut = (double)GravityStructureDataLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineOut", CurrentID);

        // hasResults is set even if both grades are NaN; each NaN value is skipped.
        LandXmlDomElement.SetValue("hasResults", true);

        if (!double.IsNaN(rendatiaIn))
        {
          LandXmlDomElement.SetValue("rendatiaIn", rendatiaIn);
        }

        if (!double.IsNaN(rendatiaOut))
        {
          LandXmlDomElement.SetValue("rendatiaOut", rendatiaOut);
        }
      }
    }

    //--------------------------------------------------

    private void LoadHeadlossResultFields()
    {      
      string numericalEngineName = NumericalEngineTypeName;
      // Headloss results exist only for the two GVF engines.
      if (numericalEngineName == "GVFPressureEngine" ||
          numericalEngineName == "GVFEngine")
      {
        double headloss = (double)GravityStructureDataLoader.GetValue("BasicHeadlossResults_Headloss", CurrentID);

        if (!double.IsNaN(headloss))
        {
          // The single headloss value is written as both the inlet and the outlet loss.
          LandXmlDomElement.SetValue("lossIn", headloss);
          LandXmlDomElement.SetValue("lossOut", headloss);
        }
      }
    }
  
    //--------------------------------------------------

    private void SetHeadloss()
    {
      int headlossMethod = (int)GravityStructureDataLoader.GetValue("HeadlossMethod", CurrentID);
      if (headlossMethod == STANDARD_HEADLOSS_METHOD)
      {
        object standardHeadlossCoefficientValue = GravityStructureDataLoader.GetValue("StandardType_StandardHeadlossCoefficient", CurrentID);

        // A null coefficient is exported as 0.
        double standardHeadlossCoefficient = 0;
        if(standardHeadlossCoefficientValue != null)
        {
          standardHeadlossCoefficient = (double) standardHeadlossCoefficientValue;
        }
        LandXmlDomElement.SetValue("lossCoeff", standardHeadlossCoefficient);
      }
      else
      {

        // This is a warning-level notice for the current element and active scenario, and no
        // lossCoeff is written.
        StandardUserNotification userNotification = new StandardUserNotification((int)DomainElementType, NotificationLevel.Warning, "InRoadsHeadlossWarning", "LandXMLExport", CurrentID, "", DomainDataSet.ScenarioManager.ActiveScenarioID);
        UserNotifications.Add(userNotification);
      }

    }


    //--------------------------------------------------

    private GravityStructureDataLoader GravityStructureDataLoader
    {
      get
      {
        return m_GravityStructureDataLoader;
      }
    }


    //--------------------------------------------------


  }
}
