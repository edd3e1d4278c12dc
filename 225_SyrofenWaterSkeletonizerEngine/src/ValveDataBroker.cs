/*
 * Works on valves of one element type chosen by the valveType name passed to the constructor: it
 * tests type membership, deletes records and reads labels through a manager and fields bound once
 * in InitializeFields.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public partial class ValveDataBroker
   {
      IDomainElementManager ValveManager;
      IDomainDataSet dataSet;
      
      IField valveSettingField;
      IField isActiveField;
      IField minorLossField;
      IField initialSettingsField;
      IField valveStatusField;
      IGeometryPointField geometryField;
      IHmIDToObjectDictionary pointMap;
      string valveType;
      IField labelField;

      /// <summary>
      /// valveType is stored before InitializeFields runs because the manager lookup uses it.
      /// </summary>
      public ValveDataBroker(IDomainDataSet dataSet, string valveType)
      {
         this.valveType = valveType;
         this.dataSet = dataSet;
         InitializeFields();
      }

      /// <summary>
      /// Compares the ID's element type with this manager's type, so the result depends on the
      /// valveType given at construction.
      /// </summary>
      public bool ContainsValve(int id)
      {
         return this.dataSet.DomainElementTypeID(id) == this.ValveManager.DomainElementType().Id;
      }

      public void DeleteValve(int id)
      {
         IListManager listMan = ValveManager;
         listMan.Delete(id);
      }

      public string GetValveLabel(int id)
      {
         return this.labelField.GetValue(id) as string;
      }

      private void InitializeFields()
      {
         this.ValveManager = dataSet.DomainElementManager(this.valveType);
         this.valveSettingField = ValveManager.DomainElementField("ValveSetting", "InitialSettings");
         this.geometryField = (IGeometryPointField)ValveManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry") ;
         this.isActiveField = ValveManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         this.minorLossField = ValveManager.DomainElementField("Physical_CompositeMinorLoss", "Physical");
         // Binds the same field name and source as valveSettingField.
         this.valveStatusField = ValveManager.DomainElementField("ValveSetting", "InitialSettings");
         this.labelField = this.ValveManager.ModelingElementField("Label");
      }
   }
}
