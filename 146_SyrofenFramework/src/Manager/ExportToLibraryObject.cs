/*
 * Carries one engineering-library Guid, which stays Guid.Empty until a caller sets
 * EngineeringLibraryGuid.
 */
using System;


namespace Syrofen.Framework.Manager
{
	public class ExportToLibraryObject
	{
        private Guid m_guidEngineeringLibrary = Guid.Empty;
 

		public ExportToLibraryObject()
		{  }



        

        public Guid EngineeringLibraryGuid
        {
          get { return m_guidEngineeringLibrary; }
          set { m_guidEngineeringLibrary= value; }
        }
   }
}
