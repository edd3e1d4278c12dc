/*
 * Reads the custom report options section. It skips end elements and reads the header block, then
 * skips end elements again and reads the footer block, so the header must come first in the file.
 * Id 7, Version 1 and the Name are fixed values returned through IStorageElement.
 */
#region Using Directives

using System;
using System.Xml;
using Syrofen.Support.Storage;
using Syrofen.Framework.Application;


#endregion

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	public class CustomReportOptionsStorageElement : WcdXmlStorageElementBase, IStorageElement
	{
		public CustomReportOptionsStorageElement( IProjectApplicationModel applicationModel )
			: base( applicationModel )
		{
		}

		#region IStorageElement Members

		public int Id
		{
			get { return 7; }
		}

		public int Version
		{
			get { return 1; }
		}
		public string Name
		{
			get { return "CustomReportOptionsSection"; }
		}

		public void Read(IStorageReadStream stream, int version)
		{
			IStorageXmlReadStream xstream = stream as IStorageXmlReadStream;

			// Moves from the section node to the first start node inside it, which is read as the
			// header.
			do 
			{
				xstream.NextContentNode();
			}
			while( xstream.NodeType == XmlNodeType.EndElement );
			CustomReportHeaderStorageAtom readHeaderAtom = new CustomReportHeaderStorageAtom( ProjectApplicationModel );
			readHeaderAtom.Read(stream, version);

			// Steps past whatever end elements the header left behind, so the footer atom starts
			// on the footer's own start node.
			do 
			{
				xstream.NextContentNode();
			}
			while( xstream.NodeType == XmlNodeType.EndElement );
			CustomReportFooterStorageAtom readFooterAtom = new CustomReportFooterStorageAtom( ProjectApplicationModel );
			readFooterAtom.Read(stream, version);
		}

		#endregion
	}
}
