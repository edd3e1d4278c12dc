/*
 * An import row: a UDXElement with a Checked flag, true by default, that decides whether the
 * import is kept, and a read-only Index giving the position it is deleted from if rejected.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.UserDataExtensions.Domain
{
	public class UDXImportElement : UDXElement 
	{
        private bool m_boolChecked = true;
        private int  m_intIndex = -1;

        public UDXImportElement(int aintDomainElementTypeId, IDomainDataSet adataSet, int aintIndex, NumericPresentationManager npm) :
            base(aintDomainElementTypeId, adataSet, npm)
        {
            m_intIndex = aintIndex;
        }
		
        public bool Checked
        {
            get { return m_boolChecked; }
            set { m_boolChecked = value; }
        }

        public int Index
        {
            get { return m_intIndex; }
        }
	}
}
