/*
 * Enumerated variant of the time-variant formula result field; it adds the IEnumeratedField
 * contract and passes all constructor arguments straight through to ECEResultTimeVariantFieldBase.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
   public abstract class ECEResultTimeVariantEnumeratedFieldBase : ECEResultTimeVariantFieldBase , IEnumeratedField
   {
      #region IEnumeratedField Members

      public IEnumeratedMember[] GetEnumeratedMembers()
      {
         throw new Exception("The method or operation is not implemented.");
      }

      #endregion

      public ECEResultTimeVariantEnumeratedFieldBase( IDomainDataSet domainDataSet, IFieldType attributeType,
         IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
         IResultRecordType resultRecordType, IECEResultFieldCache eceResultFieldCache )
         : base( domainDataSet, attributeType, scenarioManager, numericalEngineType, resultRecordType, eceResultFieldCache) { }
   }
}
