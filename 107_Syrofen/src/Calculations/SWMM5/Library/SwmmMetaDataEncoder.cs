/*
 * Stores outfall metadata as integer pairs in one caller-supplied dictionary, with a process-wide
 * instance reached through Initialize, Current and PurgeInstance. Negated outfall IDs key the
 * connected link, and the sign of the stored link ID carries its direction. Plain outfall IDs key
 * a boundary element ID. Lookups report a miss by returning false and NO_VALUE.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5.Library
{
    public class SwmmMetaDataEncoder
    {
        public const int NO_VALUE = -9999999;

        private IDictionary _ElementCodes;
        private static SwmmMetaDataEncoder _CurrentInstance;
        
        #region Construction

        /// <summary>
        /// The dictionary itself is kept, so added entries land in the caller's dictionary.
        /// </summary>
        public SwmmMetaDataEncoder(IDictionary elementCodes)
        {
            _ElementCodes = elementCodes;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null before Initialize and again after PurgeInstance.
        /// </summary>
        public static SwmmMetaDataEncoder Current
        {
            get { return _CurrentInstance; }
        }

        #endregion
        #region Static Methods

        public static void Initialize(IDictionary elementCodes)
        {
            _CurrentInstance = new SwmmMetaDataEncoder(elementCodes);
        }

        #endregion

        #region Public Methods
       
        /// <summary>
        /// Example: outfall 7, link 12, outgoing stores key −7 with value −12, and
        /// GetBasicOutfallData(7) then returns 12 and false. IDictionary.Add throws on a key
        /// already present, so each outfall is added only once.
        /// </summary>
        public void AddBasicOutfall(int outfallID, int connectedLinkID, bool isIncoming)
        {
            int val = isIncoming ? connectedLinkID : -connectedLinkID;
            _ElementCodes.Add(-outfallID, val);
        }

        public bool GetBasicOutfallData(int outfallID, out int connectedLinkID, out bool isIncoming)
        {
            if(_ElementCodes.Contains(-outfallID))
            {
                int val = (int)_ElementCodes[-outfallID];
                isIncoming = val>0;
                connectedLinkID = Math.Abs(val);
                return true;
            }

            connectedLinkID = NO_VALUE;
            isIncoming = false;
            return false;
        }

        public void SetOutfallIsBoundaryElement(int outfallID, int boundaryElementID)
        {
            _ElementCodes.Add(outfallID, boundaryElementID);
        }

        public bool GetOutfallIsBoundaryElement(int outfallID, out int boundaryElementID)
        {
            if (_ElementCodes.Contains(outfallID))
            {
                boundaryElementID = (int)_ElementCodes[outfallID];
                return true;
            }

            boundaryElementID = NO_VALUE;
            return false;
        }
        #endregion

        public static void PurgeInstance()
        {
            _CurrentInstance = null;
        }
    }
}
