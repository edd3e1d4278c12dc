/*
 * Holds the conduit definitions of one section file in insertion order and exposes them for
 * enumeration. Definitions come in either as parsed source lines or as new sections built from
 * dimensions and point arrays. Each new section gets the lowest free number at or after an
 * internal counter, with 999 as the highest number allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain.SWS;

namespace Syrofen.FenleLix.Domain.SEC
{
    public class FenleLixSECFile : IEnumerable<FenleLixSECConduitDef>
    {
        #region Constants

        public const int MAX_INDEX = 999;

        #endregion

        #region Properties

        public string FilePath
        {
            get;
            set;
        }

        public bool OpenedCorrectly
        {
            get { return _OpenedCorrectly; }
            set { _OpenedCorrectly = value; }
        }

        #endregion

        #region Public Methods

        public void AddNewConduitDefinitionFromSource(string source)
        {
            // Blank or whitespace-only lines are skipped; source must not be null, since Trim is
            // called on it. Numbers are not checked here, so two lines may share an ID.
            if (!string.IsNullOrEmpty(source.Trim()))
            { _ConduitDefinitions.Add(new FenleLixSECConduitDef(source)); }
        }

        public FenleLixSECConduitDef GetConduitDefinitionForID(int id)
        {
            // Returns the first definition with that number in insertion order, or null when none
            // matches.
            return _ConduitDefinitions.FirstOrDefault(def => def.ID == id);
        }

        public IEnumerator<FenleLixSECConduitDef> GetEnumerator()
        {
            return _ConduitDefinitions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _ConduitDefinitions.GetEnumerator();
        }

        public int AddNewSection(bool isOpen,
                                 double rise,
                                 double span,
                                 GeometryPoint[] channelPoints,
                                 GeometryPoint[] coverPoints,
                                 GeometryPoint[] perimeterFlowAreaPoints,
                                 string symbol = "[ ]")
        {
            // Example: with 1, 2 and 4 already read and the counter at 1, the loop stops at 3.
            // Number 3 is assigned and the counter becomes 4, so the next call skips ahead to 5.
            while (_ConduitDefinitions.Any(def => def.ID == _CurrentIndex))
            { _CurrentIndex++; }

            // The number field is three columns wide, so beyond 999 nothing is added and 0 is
            // returned in place of an ID.
            if (_CurrentIndex > 999)
            { return 0; }
            
            // Numbers come from this counter, which skips numbers already held by definitions
            // read through AddNewConduitDefinitionFromSource.
            var circularDef = new FenleLixSECConduitDef(_CurrentIndex++);

            _ConduitDefinitions.Add(circularDef);
            circularDef.SetFieldValue(SECRowField.Symbol, symbol);
            // Rise goes to both Height and ConnectionHeight, and span goes to Width.
            circularDef.SetFieldValue(SECRowField.Height, rise);
            circularDef.SetFieldValue(SECRowField.Width, span);
            circularDef.SetFieldValue(SECRowField.ConnectionHeight, rise);

            // Open sections get flag -1 and base points only; closed sections get flag 0 plus base
            // and cover points.
            if (isOpen)
            {
                circularDef.SetFieldValue(SECRowField.OpenSectionFlag, -1);
                circularDef.SetBasePoints(channelPoints);
            }
            else
            {
                circularDef.SetFieldValue(SECRowField.OpenSectionFlag, 0);
                circularDef.SetBasePoints(channelPoints);
                circularDef.SetCoverPoints(coverPoints);
            }

            // perimeterFlowAreaPoints must hold at least six points.
            circularDef.SetPerimeterAreaPoints(perimeterFlowAreaPoints);

            return circularDef.ID;
        }

        public int Count
        {
            get { return _ConduitDefinitions.Count; }
        }

        #endregion

        /// <summary>
        /// Next number AddNewSection tries; it only ever moves forward.
        /// </summary>
        private int _CurrentIndex = 1;
        private bool _OpenedCorrectly = true;
        private List<FenleLixSECConduitDef> _ConduitDefinitions = new List<FenleLixSECConduitDef>();
    }
}
