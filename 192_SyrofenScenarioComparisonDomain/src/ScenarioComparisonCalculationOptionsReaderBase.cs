/*
 * Reads stored calculation-options comparison results for one comparison and one numerical engine
 * type. Each query resolves the engine type by name to get its numeric ID, then asks the result
 * connection data broker for data keyed by the comparison ID and that ID. Field descriptors from
 * the broker are mapped back to field types against the engine type and the All modeling element
 * type, and any that map to null are dropped. The header is created lazily through an abstract
 * factory and cached. Invalidation resets it only when it derives from the header base class.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;

namespace Syrofen.ScenarioComparison.Domain
{
	/// <summary>
	/// Base implementation for <see cref="IScenarioComparisonCalculationOptionsReader"/> that is data store agnositc.
	/// </summary>
	public abstract class ScenarioComparisonCalculationOptionsReaderBase : IScenarioComparisonCalculationOptionsReader
	{
		/// <summary>
		/// Only stores the values; the broker is not queried until a method or Header is used.
		/// </summary>
		protected ScenarioComparisonCalculationOptionsReaderBase(int comparisonID,
																 string numericalEngineTypeName,
																 IDomainDataSet domainDataSet,
																 IScenarioComparisonResultConnectionDataBroker dataBroker)
		{
			this.comparisonID = comparisonID;
			this.numericalEngineTypeName = numericalEngineTypeName;
			this.domainDataSet = domainDataSet;
			this.dataBroker = dataBroker;
		}

		/// <summary>
		/// Derived classes should implement this to intantiate the database specific comparison calculation options header.
		/// </summary>
		/// <returns></returns>
		protected abstract IScenarioComparisonCalculationOptionsHeader NewScenarioComparisonCalculationOptionsHeader(int comparisonID,
																													  string numericalEngineTypeName,
																													  IScenarioComparisonResultConnectionDataBroker dataBroker,
																													  IDomainDataSet domainDataSet);


		/// <summary>
		/// Call this to notify the reader that it should re-initialize its state from the database.
		/// </summary>
		public void InvalidateCalculationOptionsTypeResultDiffs()
		{
			// When Header has not been read yet, header is null and nothing needs resetting.
			if (header is ScenarioComparisonCalculationOptionsHeaderBase)
				((ScenarioComparisonCalculationOptionsHeaderBase)header).InvalidateCalculationOptionsTypeResultDiffs();
		}


		#region IScenarioComparisonCalculationOptionsReader Members

		public IScenarioComparisonCalculationOptionsHeader Header
		{
			get
			{
				if (header == null)
				{
					// Created at most once; invalidation resets its cached state rather than
					// replacing the object.
					header = NewScenarioComparisonCalculationOptionsHeader(ComparisonID, NumericalEngineTypeName, ResultConnectionDataBroker, DomainDataSet);
				}

				return header;
			}
		}

        public FieldTypeCollection GetCalculationOptionsFields()
        {
            IDomainDataSetType modelingDomainDataSetType = DomainDataSet.DomainDataSetType();

            INumericalEngineType numericalEngineType = modelingDomainDataSetType.NumericalEngineType(NumericalEngineTypeName);

            // Each entry pairs an int key with a list of descriptors; only the descriptor list is
            // used to rebuild the field type.
            IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldTypeDescriptors = ResultConnectionDataBroker.GetCalculationOptionsResultFields(ComparisonID, numericalEngineType.Id);
        
            // The capacity is the entry count, but fewer field types come back when a descriptor
            // list maps to null.
            FieldTypeCollection fieldTypes = new FieldTypeCollection(fieldTypeDescriptors.Count);

            foreach (KeyValuePair<int, IList<FieldTypeDescriptor>> keyValuePair in fieldTypeDescriptors)
            {
                IFieldType fieldType = FieldTypeDescriptorLibrary.GetModelingElementFieldType(keyValuePair.Value, numericalEngineType, modelingDomainDataSetType.ModelingElementType(ModelingElementType.All));

				if (fieldType != null)
				{
					fieldTypes.Add(fieldType);
				}
            }

            return fieldTypes;
        }

        public FieldTypeCollection GetSubCollectionFieldTypes(IFieldType collectionFieldType)
        {
            IDomainDataSetType modelingDomainDataSetType = DomainDataSet.DomainDataSetType();

            INumericalEngineType numericalEngineType = modelingDomainDataSetType.NumericalEngineType(NumericalEngineTypeName);

            // Same mapping as GetCalculationOptionsFields, but limited to the sub fields of the
            // given collection field.
            IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldTypeDescriptors = ResultConnectionDataBroker.GetCalculationOptionsResultSubCollectionFields(ComparisonID, numericalEngineType.Id, collectionFieldType);
            
            FieldTypeCollection fieldTypes = new FieldTypeCollection(fieldTypeDescriptors.Count);

            foreach (KeyValuePair<int, IList<FieldTypeDescriptor>> keyValuePair in fieldTypeDescriptors)
            {
                IFieldType fieldType = FieldTypeDescriptorLibrary.GetModelingElementFieldType(keyValuePair.Value, numericalEngineType, modelingDomainDataSetType.ModelingElementType(ModelingElementType.All));

				if (fieldType != null)
				{
					fieldTypes.Add(fieldType);
				}
            }

            return fieldTypes;
        }

		public IList<int> GetCollectionIndicesDiffs(IFieldType subCollectionFieldType, int? indexAtParentCollection)
		{
			INumericalEngineType numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType(NumericalEngineTypeName);

			// Both the sub-collection field type and indexAtParentCollection are passed through to
			// the broker unchanged.
			return ResultConnectionDataBroker.GetCalculationOptionsResultCollectionIndicesDiffs(ComparisonID, numericalEngineType.Id, subCollectionFieldType, indexAtParentCollection);
		}

		#endregion

		protected int ComparisonID
		{
			get { return comparisonID; }
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}

		protected string NumericalEngineTypeName
		{
			get { return numericalEngineTypeName; }
		}

		protected IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
		{
			get { return dataBroker; }
		}

		private int comparisonID;
		private IDomainDataSet domainDataSet;
		private string numericalEngineTypeName;
		private IScenarioComparisonCalculationOptionsHeader header;
		private IScenarioComparisonResultConnectionDataBroker dataBroker;
	}
}
