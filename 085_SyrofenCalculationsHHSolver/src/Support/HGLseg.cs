using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// HYDRAULIC GRADE LINE - individual channel segment within an x-section
    /// </summary>
    /// <remarks></remarks>
    public struct HGLseg : ICloneable<HGLseg>
    {
        #region Fields

        /// <summary>
        /// Channel type code grouped in ranges: 1-4 closed, 5-8 open, 9-12 natural.
        /// </summary>
        public int mChanType;                 // channel type: 1-4=closed, 5-8=open, 9-12=natural
        public double Station;                // station of cross section
        public double ie;                     // invert elevation of this segment
        public double TopChn;                 // max elevation of channel segment
        public double Schn;                   // longitudinal slope of channel segment
        public double Diam;
        public double HT;
        public double P;
        public double BaseWidth;
        public double Lss;
        public double Rss;
        public double Afull;
        public double BotDist;
        public double BotRad;
        public double CornRad;
        public double TopRad; //probably not using TopRad
        public double N;                      // manning's n
        public double Ke;                     // user defined entrance loss coef for each subchannel
        public double Depth;                  // depth of water surface above invert for this channel segment
        public double Radius;                 // hyd radius  Rc = Ac/Pc for this channel segment
        public double AreaFull;               // area when channel flowes full
        public double TopWidth;               // width of channel near wo surface
        public double Wp;                     // wetted perimiter of channel segment
        public double HD;                     // max depth to flow
        public double R;                      // hydraulic radius when channel is flowing
        public double Lsub;                   // segment length (overland) for computing overbank capacity
        public double Ksub;                   // segment conveyance (overland) for computing overbank capacity
        public double Qsub;                   // subchannel flow
        public double ASub;                   // subchannel area (overland) for computing overbank capacity
        public double Vsub;                   // subchannel flow velocity

        #endregion Fields

        #region Methods

        /// <summary>
        /// Every field is a value type, so this field-by-field copy is fully independent of the
        /// source.
        /// </summary>
        public HGLseg Clone()
        {
            return new HGLseg()
                            {
                                mChanType = this.mChanType,
                                Station = this.Station,
                                ie = this.ie,
                                TopChn = this.TopChn,
                                Schn = this.Schn,
                                Diam = this.Diam,
                                HT = this.HT,
                                P = this.P,
                                BaseWidth = this.BaseWidth,
                                Lss = this.Lss,
                                Rss = this.Rss,
                                Afull = this.Afull,
                                BotDist = this.BotDist,
                                BotRad = this.BotRad,
                                CornRad = this.CornRad,
                                TopRad = this.TopRad,
                                N = this.N,
                                Ke = this.Ke,
                                Depth = this.Depth,
                                Radius = this.Radius,
                                AreaFull = this.AreaFull,
                                TopWidth = this.TopWidth,
                                Wp = this.Wp,
                                HD = this.HD,
                                R = this.R,
                                Lsub = this.Lsub,
                                Ksub = this.Ksub,
                                Qsub = this.Qsub,
                                ASub = this.ASub,
                                Vsub = this.Vsub
                            };
        }

        #endregion Methods
    }
}
