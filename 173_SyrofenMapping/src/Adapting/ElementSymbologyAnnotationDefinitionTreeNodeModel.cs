/*
 * Tree node for an annotation definition: a leaf whose GetChildren returns null and whose
 * HasChildren is false. Its label can be edited, and its icon index switches between 10 and 11 on
 * the element's Active flag. Element type and group nodes create it with type code 5 in their
 * GetChildren.
 */
using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyAnnotationDefinitionTreeNodeModel
		: ElementSymbologyTreeNodeModel
	{
		#region Fields

		#endregion

		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyAnnotationDefinitionTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
			: base(atype, aelement, aparentNodelModel, alabel, amanagerCollection)
		{
		}
		
		#endregion
		
		#region Protected Methods

		#endregion
		
		#region ITreeNodeModel Interface

		#region Public Methods

		public override ITreeNodeModel[] GetChildren()
		{
			// The result is null rather than an empty array, so callers must test HasChildren or
			// check for null before walking it.
			return null;
		}
		
		#endregion

		#endregion

		#region Properties

		public override int ImageIndex
		{
			get
			{
				if (this.ElementSymbology.Active == true)
				{
					return 10;
				}
				else
				{
					return 11;
				}
			}
		}

		public override bool AllowLabelEdit
		{
			get
			{
				return true;
			}
		}

		public override bool HasChildren
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
