/*
 * List manager for import rows, whose elements are UDXImportElement objects created from copies of
 * source elements.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;

namespace Syrofen.UserDataExtensions.Domain
{
	public class UDXImportElementManager : UDXElementManager
	{
        public UDXImportElementManager(int aintDomainElementTypeId, IDomainDataSet adataSet, NumericPresentationManager npm) : base(aintDomainElementTypeId, adataSet, npm, null)
		{}

        public override UDXElement ElementAt(int Id)
        {
            return (UDXImportElement)ListManager[Id];
        }

        /// <summary>
        /// Given a source element and an index, this creates an import row that copies the source's
        /// properties. The row is marked new, and shared when more than one type id is listed.
        /// SetDefaults is cleared so that defaults do not overwrite the copied values. Any other
        /// arguments give a blank row whose Index is the current Count.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            if (aarrayArgs.Length == 2)
            {
                UDXElement udx = (UDXElement)aarrayArgs[0];
                UDXImportElement element = new UDXImportElement(udx.ElementTypeId, DomainDataSet, (int)aarrayArgs[1], NumericPresentationManager);
                element.Alternative = udx.Alternative;
                element.Category = udx.Category;
                element.DataType = udx.DataType;
                element.DefaultValue = udx.DefaultValue;
                element.Description = udx.Description;
                element.Dimension = udx.Dimension;
                element.EnumeratedElementManager = udx.EnumeratedElementManager;
                element.FieldOrder = udx.FieldOrder;
                element.Formatter = udx.Formatter;
                element.Label = udx.Label;
                element.Name = udx.Name;
                element.SharedDomainElementTypeIds = udx.SharedDomainElementTypeIds;
                element.StorageUnitIndex = udx.StorageUnitIndex;
                element.IsNew = true;
                element.IsShared = element.SharedDomainElementTypeIds.Count > 1;

                SetDefaults = false;

                return element;
            }
            return new UDXImportElement(ElementTypeId, DomainDataSet, Count, NumericPresentationManager);
        }
    }
}
