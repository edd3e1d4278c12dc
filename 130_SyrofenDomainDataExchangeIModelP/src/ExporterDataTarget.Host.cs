using System;
using Syrofen.Domain.DataExchange.IModel.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	// The half of ExporterDataTarget that holds the custom actions the map driver names
	// (AttachCellLibrary before the first element, AttachReferences after the last) and the
	// symbology given to an element's graphics.
	public abstract partial class ExporterDataTarget
	{
		/// <summary>
		/// Attaches the cell library the context names for the design file's dimension, so that
		/// node cells can be placed.
		/// </summary>
		public void AttachCellLibrary()
		{
			String fileName = m_is3DDgn ? m_currentContext.Dgn3DCellLibFileName : m_currentContext.Dgn2DCellLibFileName;
			if (!String.IsNullOrEmpty(fileName))
			{
				Module1.mdlCell_attachLibrary(fileName);
			}
		}

		/// <summary>
		/// Attaches each reference the context lists (background drawings and rasters) at its
		/// origin and scale.
		/// </summary>
		public void AttachReferences()
		{
			if (m_currentContext.References == null)
			{
				return;
			}
			foreach (Reference reference in m_currentContext.References)
			{
				Module1.mdlRefFile_attach(reference.FileName, reference.Origin.X, reference.Origin.Y, reference.Scale);
			}
		}

		protected virtual void AssignSymbology(ElementSymbology elementSymbology, IntPtr graphics)
		{
			Module1.mdlElement_setSymbology(graphics, elementSymbology.Color, elementSymbology.Weight, elementSymbology.Style);
			Module1.mdlElement_setLevel(graphics, elementSymbology.LevelId);
		}
	}
}
