/*
 * Creates flex table manager elements by passing every argument unchanged to the
 * FlexTableManagerElement constructor. The method is virtual, so a derived factory can return a
 * different element for the same inputs.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
   /// <summary> Class used to create new Flex Table Manager Elements. </summary>
   public class FlexTableManagerElementFactory : IFlexTableManagerElementFactory
   {
      #region ' Public Methods '
      public virtual FlexTableManagerElement NewFlexTableManagerElement(IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement, bool isEditable)
      {
         return new FlexTableManagerElement(domainDataSet, manager, flexTableElementRow, parentElement, isEditable);
      }

      #endregion
   }
}
