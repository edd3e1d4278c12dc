/*
 * Common base for the WCD XML section readers. It holds the project application model and,
 * optionally, an element type map, and reaches the current project through the model. Reading is
 * eager, with LazyRead false. SkipSection lets a reader move past a section it does not parse.
 */
#region Using Directives

using System;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
#endregion

namespace Syrofen.WcdXmlReader.Support.StorageElements
{
	public abstract class WcdXmlStorageElementBase
	{
		private IProjectApplicationModel m_applicationModel;
		private IElementTypeMap m_elementTypeMap;

		public WcdXmlStorageElementBase( IProjectApplicationModel applicationModel )
		{
			m_applicationModel = applicationModel;
		}

		public WcdXmlStorageElementBase( IProjectApplicationModel applicationModel, IElementTypeMap elementTypeMap )
		{
			m_applicationModel = applicationModel;
			m_elementTypeMap = elementTypeMap;
		}

		#region IStorageElement Members

		public void PostRead()
		{
		}

		public bool LazyRead
		{
			get { return false; }
		}

		public void Write(IStorageWriteStream astream)
		{
			throw new NotImplementedException();
		}

		protected IProjectApplicationModel ProjectApplicationModel
		{
			get { return m_applicationModel; }
		}

		protected IProject CurrentProject
		{
			// Looked up on each access, so readers act on the project that is current at read
			// time, not at construction.
			get { return ProjectApplicationModel.ProjectManager.CurrentProject; }
		}

		protected IElementTypeMap ElementTypeMap
		{
			get { return m_elementTypeMap; }
		}

		/// <summary>
		/// Moves the stream from a section's start to its end, past all that it holds, so that the
		/// file's next section is read next.
		/// </summary>
		protected static void SkipSection( IStorageXmlReadStream stream )
		{
			// An empty element such as <Section/> has no end node, so the stream is already at the
			// section's end.
			if ( stream.IsEmptyElement )
			{
				return;
			}
			string name = stream.Name;
			// Stops on the end element whose name matches the start node, or when NextContentNode
			// returns false at the end of input.
			while ( stream.NextContentNode() && !( stream.NodeType == System.Xml.XmlNodeType.EndElement && stream.Name == name ) )
			{
			}
		}
		#endregion
	}
}
