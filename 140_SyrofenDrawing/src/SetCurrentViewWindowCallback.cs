/*
 * Declares a callback that receives a view window as two corner points, the lower-left corner
 * first and then the upper-right.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public delegate void SetCurrentViewWindowCallback(GeometryPoint lowerLeft,
        GeometryPoint upperRight);

}
