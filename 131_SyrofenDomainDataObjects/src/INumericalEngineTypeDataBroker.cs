/*
 * Declares storage for numerical engine types, each added under a domain data set type and looked
 * up by name or ID. Each engine type keeps a calculation class name and a calculation assembly
 * name as two separate strings, and a product filter as a string array.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface INumericalEngineTypeDataBroker : ITypeDataBroker
	{
        int GetId(string name);

		bool Exists(int numericalEngineTypeID);
		bool Exists(string name);

        int Add(string name, int domainDataSetTypeID);

		HmIDCollection NumericalEngineTypeIDs();
        HmIDCollection SupportedResultRecordTypeIDs(int numericalEngineTypeID);

        string GetCalculationClassName(int numericalEngineTypeID);
        void SetCalculationClassName(int numericalEngineTypeID, string calculationClassName);

        string GetCalculationAssemblyName(int numericalEngineTypeID);
        void SetCalculationAssemblyName(int numericalEngineTypeID, string calculationAssemblyName);

        String[] GetFilteringByProduct(int id);
        void SetFilteringByProduct(int id, String[] products);

	}
}
