using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.OpenGLDynamicRendering52;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.MappingLibrary;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Draws two filled halves from fixed coordinates. The right half mirrors the left in x, and
    /// both share one y array.
    /// </summary>
    public class ScadaElementDrawingSymbol : DrawingSymbolBase
    {
        #region Static & Member Variables

        /// <summary>
        /// m_xLeft and m_xRight must match m_y entry for entry, with 61 points each. The first and
        /// last points are equal, which closes the loop.
        /// </summary>
        private double[] m_xLeft =
        {
            0.0,0.0,-3.0,-3.0,0.0,0.0,
            -0.0470106955888369,-0.0962996436561475,-0.157075664359468,-0.211430333113993,-0.267417489093601,-0.319371867148948,
            -0.364794028965477,-0.403455377481408,-0.430728785009296,-0.446634311574839,-0.451659596913739,-0.447433781104369,
            -0.433947779947748,-0.417451820945673,-0.381184020544528,-0.333817041535503,-0.272718254106163,-0.199696946734622,
            -0.127801432038139,-0.0607889535933684,0.0,0.0,-0.131810444754927,-0.290889092899581,
            -0.429610074221232,-0.618129086537295,-0.802933831932317,-0.977500260864244,-1.16048062480929,-1.64221425968752,
            -1.50453897027223,-1.32495568844728,-1.11956364660338,-0.881889754123368,-0.628510132863042,-0.416488505020075,
            -0.176226244063866,0.0,0.0,-0.339795421590807,-0.649142654152356,-1.04695817261463,
            -1.37773988568312,-1.65643212604041,-1.92660753965681,-2.18011264302888,-2.72231961956566,-2.46061081470045,
            -2.21203249610563,-1.93706445438285,-1.51994088981423,-1.10159414430992,-0.73648730022736,-0.311610069279907,
            0.0
        };

        /// <summary>
        /// This y array is shared by both halves, so changing any entry alters both sides together.
        /// </summary>
        private readonly double[] m_y =
        {
            1.91713567364732,3,3,-3,-3,-2.1340323576012,
            -2.13157925918268,-2.1236469929938,-2.1058392813787,-2.08148920344326,-2.04635717020209,-2.00174462783641,
            -1.9486847575277,-1.88540101143776,-1.81827472323902,-1.74956139057942,-1.68237379650271,-1.62073456989659,
            -1.55713131540958,-1.50994903665787,-1.44010331137,-1.37813321712754,-1.32234494396277,-1.27726023344212,
            -1.24917347962975,-1.23482459823981,-1.23071523540422,-0.363822893396559,-0.369643186971265,-0.390907614678772,
            -0.422636941976737,-0.486914180685657,-0.576531309425407,-0.690209230456477,-0.848797248862784,-0.339889178679556,
            -0.214398379162644,-0.0775044464974532,0.0489310143144967,0.162072751648919,0.249169355825186,0.298277328780763,
            0.329588671143345,0.336707859893276,1.12849827746807,1.10861646787871,1.05786613057046,0.944111446587548,
            0.803576921692814,0.647720571557876,0.457498635279747,0.235231041324221,0.808023734404429,1.04029402313579,
            1.22606719003666,1.39881537457675,1.60562270027602,1.75566495410494,1.84496952862765,1.90371400005568,
            1.91713567364732
        };

        /// <summary>
        /// Every entry here must equal the negated m_xLeft entry, or the symbol loses its mirror
        /// symmetry.
        /// </summary>
        private readonly double[] m_xRight =
        {
            0.0,0.0,3.0,3.0,0.0,0.0,
            0.0470106955888369,0.0962996436561475,0.157075664359468,0.211430333113993,0.267417489093601,0.319371867148948,
            0.364794028965477,0.403455377481408,0.430728785009296,0.446634311574839,0.451659596913739,0.447433781104369,
            0.433947779947748,0.417451820945673,0.381184020544528,0.333817041535503,0.272718254106163,0.199696946734622,
            0.127801432038139,0.0607889535933684,0.0,0.0,0.131810444754927,0.290889092899581,
            0.429610074221232,0.618129086537295,0.802933831932317,0.977500260864244,1.16048062480929,1.64221425968752,
            1.50453897027223,1.32495568844728,1.11956364660338,0.881889754123368,0.628510132863042,0.416488505020075,
            0.176226244063866,0.0,0.0,0.339795421590807,0.649142654152356,1.04695817261463,
            1.37773988568312,1.65643212604041,1.92660753965681,2.18011264302888,2.72231961956566,2.46061081470045,
            2.21203249610563,1.93706445438285,1.51994088981423,1.10159414430992,0.73648730022736,0.311610069279907,
            0.0
        };

        #endregion // Static & Member Variables

        #region Constructors

        public ScadaElementDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.ScadaElement;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        /// <summary>
        /// Each half is filled separately, so the central cut-outs between them stay open.
        /// </summary>
        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            recorder.DrawSolidTessellatedPolygon(m_xLeft, m_y);
            recorder.DrawSolidTessellatedPolygon(m_xRight, m_y);
        }

        protected override string DXFBlockName => @"SCADAELEMENT";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
