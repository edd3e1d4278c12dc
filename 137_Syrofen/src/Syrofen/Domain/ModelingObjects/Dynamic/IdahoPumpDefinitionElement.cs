/*
 * Gives typed access to one pump definition, identified by Id, whose values live in the manager
 * rather than in this object. Every property forwards to a field object on the manager, passing Id
 * to GetValue or SetValue and casting the boxed result to the property's type. Two factory methods
 * read the stored definition and efficiency selections and return a new type object built from the
 * manager, the matching enumerated member of the selection field, and Id. The element holds no
 * values of its own beyond what the base class keeps, so reads reflect whatever the manager holds
 * at that moment.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using D = PumpDefinitionTypeEnum;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   using E = PumpEfficiencyTypeEnum;

   /// <summary>
   /// Element bound to an IdahoPumpDefinitionElementManager; all storage and lookup by Id go
   /// through that manager.
   /// </summary>
   public class IdahoPumpDefinitionElement : SupportElementBase
   {
      /// <summary>
      /// Passes the id, manager and data broker straight to the base class, which supplies the
      /// Manager and Id used by every member below.
      /// </summary>
      public IdahoPumpDefinitionElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker) { }

      /// <summary>
      /// Reads PumpDefinitionType through the manager, then builds a new type object for that
      /// selection on every call. Each case passes the member of the selection field at the same
      /// position as the case, so D.DesignPointType gets GetEnumeratedMembers()[1] and D.DepthFlow
      /// gets [7].
      /// </summary>
      public PumpDefinitionTypeObject PumpDefinitionTypeObject()
      {
         //these should be in the same order as the enum.
         //Performance: don't allocate non-static lists potentially up 100s of thousands of times unless required
         switch (PumpDefinitionType)
         {
            // Manager is cast to ISupportElementManager for the constructor, and the enumerated
            // member list is fetched again within each case rather than kept.
            case D.ConstantPowerType: return new PumpDefinitionTypeObject_ConstantPowerType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[0], Id);
            case D.DesignPointType: return new PumpDefinitionTypeObject_DesignPointType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[1], Id);
            case D.StandardType: return new PumpDefinitionTypeObject_StandardType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[2], Id);
            case D.StandardExtendedType: return new PumpDefinitionTypeObject_StandardExtendedType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[3], Id);
            case D.CustomExtendedType: return new PumpDefinitionTypeObject_CustomExtendedType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[4], Id);
            case D.MultiplePointType: return new PumpDefinitionTypeObject_MultiplePointType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[5], Id);
            case D.VolumeFlow: return new PumpDefinitionTypeObject_VolumeFlowType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[6], Id);
            case D.DepthFlow: return new PumpDefinitionTypeObject_DepthFlowType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpDefinitionTypeField).GetEnumeratedMembers()[7], Id);
         }

         // Reached when the stored value matches none of the eight cases, so callers must handle a
         // null result.
         return null;
      }




      /// <summary>
      /// Same pattern as PumpDefinitionTypeObject, with three efficiency selections:
      /// E.ConstantEfficiencyType uses member [0] and E.MultipleEfficiencyPointsType uses member
      /// [2].
      /// </summary>
      public PumpEfficiencyTypeObject PumpEfficiencyTypeObject()
      {
         //these should be in the same order as the enum.
         switch (PumpEfficiencyType)
         {
            case E.ConstantEfficiencyType: return new PumpEfficiencyTypeObject_ConstantEfficiencyType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpEfficiencyTypeField).GetEnumeratedMembers()[0], Id);
            case E.BestEfficiencyPointType: return new PumpEfficiencyTypeObject_BestEfficiencyPointType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpEfficiencyTypeField).GetEnumeratedMembers()[1], Id);
            case E.MultipleEfficiencyPointsType: return new PumpEfficiencyTypeObject_MultipleEfficiencyPointsType((ISupportElementManager)Manager, ((IEnumeratedField)IdahoPumpDefinitionElementManager.PumpEfficiencyTypeField).GetEnumeratedMembers()[2], Id);
         }
         // Returned for any stored efficiency value outside the three listed cases.
         return null;
      }




      /// <summary>
      /// The getter unboxes with a (double) cast, so it throws InvalidCastException if the field
      /// holds a boxed value of another type, such as an int.
      /// </summary>
      public double DesignDischarge
      {
         get { return (double) IdahoPumpDefinitionElementManager.DesignDischargeField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.DesignDischargeField.SetValue(Id, value); }
      }

      public double DesignHead
      {
         get { return (double) IdahoPumpDefinitionElementManager.DesignHeadField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.DesignHeadField.SetValue(Id, value); }
      }

      /// <summary>
      /// Returns the object the field holds for this Id, cast to ICollectionFieldListManager; the
      /// setter stores the given instance through the field.
      /// </summary>
      public ICollectionFieldListManager DischargeEfficiencyCurve
      {
         get { return (ICollectionFieldListManager) IdahoPumpDefinitionElementManager.DischargeEfficiencyCurveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.DischargeEfficiencyCurveField.SetValue(Id, value); }
      }

      /// <summary>
      /// Like the other double properties, the value is read and written per Id through the
      /// manager's field, with no range check in this class.
      /// </summary>
      public double IdahoPumpDefinition_FullSpeed
      {
         get { return (double) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_FullSpeedField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_FullSpeedField.SetValue(Id, value); }
      }

      /// <summary>
      /// The bool cast throws if the stored value is not a boxed bool.
      /// </summary>
      public bool IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow
      {
         get { return (bool) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlowField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlowField.SetValue(Id, value); }
      }

      public bool IdahoPumpDefinition_IsVariableSpeedDrive
      {
         get { return (bool) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_IsVariableSpeedDriveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_IsVariableSpeedDriveField.SetValue(Id, value); }
      }

      public double IdahoPumpDefinition_MotorEfficiency
      {
         get { return (double) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_MotorEfficiencyField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_MotorEfficiencyField.SetValue(Id, value); }
      }

      public double IdahoPumpDefinition_PumpAndMotorInertia
      {
         get { return (double) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_PumpAndMotorInertiaField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_PumpAndMotorInertiaField.SetValue(Id, value); }
      }

      public bool IdahoPumpDefinition_ReverseSpinAllowed
      {
         get { return (bool) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_ReverseSpinAllowedField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_ReverseSpinAllowedField.SetValue(Id, value); }
      }

      /// <summary>
      /// Stored as int, so the getter's (int) unbox fails if the field holds a double or another
      /// numeric type.
      /// </summary>
      public int IdahoPumpDefinition_SpecificSpeed
      {
         get { return (int) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_SpecificSpeedField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_SpecificSpeedField.SetValue(Id, value); }
      }

      public double IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow
      {
         get { return (double) IdahoPumpDefinitionElementManager.IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlowField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlowField.SetValue(Id, value); }
      }

      public double MaxOperatingDischarge
      {
         get { return (double) IdahoPumpDefinitionElementManager.MaxOperatingDischargeField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.MaxOperatingDischargeField.SetValue(Id, value); }
      }

      public double MaxOperatingHead
      {
         get { return (double) IdahoPumpDefinitionElementManager.MaxOperatingHeadField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.MaxOperatingHeadField.SetValue(Id, value); }
      }

      /// <summary>
      /// The pump curve collection is fetched fresh from the field on each get, and no copy is made
      /// here.
      /// </summary>
      public ICollectionFieldListManager PumpCurve
      {
         get { return (ICollectionFieldListManager) IdahoPumpDefinitionElementManager.PumpCurveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.PumpCurveField.SetValue(Id, value); }
      }

      /// <summary>
      /// This stored selection drives the switch in PumpDefinitionTypeObject; setting it changes
      /// which type object the next call returns.
      /// </summary>
      public PumpDefinitionTypeEnum PumpDefinitionType
      {
         get { return (PumpDefinitionTypeEnum) IdahoPumpDefinitionElementManager.PumpDefinitionTypeField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.PumpDefinitionTypeField.SetValue(Id, value); }
      }

      /// <summary>
      /// Drives the switch in PumpEfficiencyTypeObject in the same way.
      /// </summary>
      public PumpEfficiencyTypeEnum PumpEfficiencyType
      {
         get { return (PumpEfficiencyTypeEnum) IdahoPumpDefinitionElementManager.PumpEfficiencyTypeField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.PumpEfficiencyTypeField.SetValue(Id, value); }
      }

      public ICollectionFieldListManager PumpFlowDepthCurve
      {
         get { return (ICollectionFieldListManager) IdahoPumpDefinitionElementManager.PumpFlowDepthCurveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.PumpFlowDepthCurveField.SetValue(Id, value); }
      }

      /// <summary>
      /// Read-only: the class defines no setter, so the count can only come from the manager's
      /// field for this Id.
      /// </summary>
      public int PumpFlowDepthCurveCount
      {
         get { return (int) IdahoPumpDefinitionElementManager.PumpFlowDepthCurveCountField.GetValue(Id); }
      }

      public ICollectionFieldListManager PumpFlowVolumeCurve
      {
         get { return (ICollectionFieldListManager) IdahoPumpDefinitionElementManager.PumpFlowVolumeCurveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.PumpFlowVolumeCurveField.SetValue(Id, value); }
      }

      /// <summary>
      /// Read-only count taken from its own field on the manager, with no setter in this class.
      /// </summary>
      public int PumpFlowVolumeCurveCount
      {
         get { return (int) IdahoPumpDefinitionElementManager.PumpFlowVolumeCurveCountField.GetValue(Id); }
      }

      public double ShutoffHead
      {
         get { return (double) IdahoPumpDefinitionElementManager.ShutoffHeadField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.ShutoffHeadField.SetValue(Id, value); }
      }

      public ICollectionFieldListManager SpeedEfficiencyCurve
      {
         get { return (ICollectionFieldListManager) IdahoPumpDefinitionElementManager.SpeedEfficiencyCurveField.GetValue(Id); }
         set { IdahoPumpDefinitionElementManager.SpeedEfficiencyCurveField.SetValue(Id, value); }
      }

      /// <summary>
      /// Read-only count, read from the manager through its own field.
      /// </summary>
      public int SpeedEfficiencyCurveCount
      {
         get { return (int) IdahoPumpDefinitionElementManager.SpeedEfficiencyCurveCountField.GetValue(Id); }
      }



      /// <summary>
      /// Casts the base Manager to the concrete manager type that owns all the fields used above.
      /// Every property and both factory methods depend on it, and the cast throws
      /// InvalidCastException on first use if Manager is some other type.
      /// </summary>
      private IdahoPumpDefinitionElementManager IdahoPumpDefinitionElementManager
      {
         get { return (IdahoPumpDefinitionElementManager) Manager; }
      }
   }
}
