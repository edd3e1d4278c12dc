/*
 * Lets a tree model give each node a System.Drawing foreground color.
 */
using System.Drawing;

namespace Syrofen.Framework.Adapting
{
    public interface ITreeEditorModelEx
    {
        #region Functions
        Color GetForeColor(ITreeNodeModel anodeModel);
        #endregion    
    }
}
