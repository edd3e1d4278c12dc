/*
 * Enumerated variant of the non-time-variant formula result field; it adds the IEnumeratedField
 * contract and forwards every constructor argument unchanged to ECEResultNonTimeVariantFieldBase.
 */
using System;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultNonTimeVariantEnumeratedFieldBase : ECEResultNonTimeVariantFieldBase , IEnumeratedField
   {

      #region IEnumeratedField Members

      public IEnumeratedMember[] GetEnumeratedMembers()
      {
         throw new Exception("The method or operation is not implemented.");
      }

      #endregion

      public ECEResultNonTimeVariantEnumeratedFieldBase(IDomainDataSet domainDataSet, IFieldType attributeType,
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,
         IECEResultFieldCache eceResultFieldCache)
         : base( domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache) { }
   }
}
