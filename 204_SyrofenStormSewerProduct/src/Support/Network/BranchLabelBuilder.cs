/*
 * Builds new text labels for the pipe edges of a storm sewer network, pairing each edge's element
 * ID with a label made of a branch number, a separator and a zero-padded pipe number. A network
 * parser is created from the data set through a sewer helper. Its branches and then its loops are
 * walked in index order, and each edge gets a pipe number from its position within its branch or
 * loop. Numbering rules come from the setting passed to each call, and the only stored state is
 * the application model given to the constructor.
 */
using System;
using System.Collections.Generic;

using Syrofen.Calculations;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Framework.Application;

using Syrofen.StormSewer;

namespace Syrofen.StormSewerProduct.Support.Network
{
    public class BranchLabelBuilder
    {
        #region Fields


        /// <summary>
        /// Application model handed to the sewer network helper each time labels are built.
        /// </summary>
        protected IDomainApplicationModel _AppModel;

        #endregion

        #region members
        /// <summary>
        /// Immutable result pair holding the element ID of one edge and the label computed for it.
        /// </summary>
        public class BranchLabelItem
        {
            #region Constructors
            public BranchLabelItem(int elementID, string updatedLabel)
            {
                ElementID = elementID;
                UpdatedLabel = updatedLabel;
            }

            #endregion //Constructors

            #region Independent Properties (2)


            public int ElementID { get; private set; }


            public string UpdatedLabel { get; private set; }

            #endregion
        }
        #endregion
        #region methods

        #region Constructors

        public BranchLabelBuilder(IDomainApplicationModel appModel)
        {
            _AppModel = appModel;
        }
        #endregion
        /// <summary>
        /// Returns one item per edge visited, with all branch edges first and loop edges after
        /// them.
        /// </summary>
        public List<BranchLabelItem> GetBranchLabelsForNetwork(IDomainDataSet dataSet, BranchLabelingSetting settings)
        {

            List<BranchLabelItem> updatedLabelList = new List<BranchLabelItem>();

            SewerDWNetworkHelper sewerDWNetworkHelper = new SewerDWNetworkHelper(_AppModel, true);
            IHFLDNetworkParser networkParser;
            try
            {
                // The helper fills networkParser through the out parameter. A null parser is
                // turned into an exception so the loops below never run without a network, and any
                // exception reaches the caller.
                ParsingResultTypeEnum ret =  sewerDWNetworkHelper.CreateDWNetworkParser(dataSet, out networkParser);
                if (networkParser == null)
                {
                    throw new System.Exception();
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            
            int branchCount = networkParser.NumberOfBranches;
            for (int indBranch = 0; indBranch < branchCount; indBranch++)
            {
                IHBranch hbranch = networkParser.GetBranch(indBranch);
                int iNumberOfEdge = hbranch.NumberOfEdges;
                // Branch numbers step by the increment from the start. With start 1 and increment
                // 1, branch index 0 gets "1" and index 4 gets "5".
                string labelBranchNumber = (indBranch * settings.BranchNumberIncrement + settings.BranchStartNumber).ToString();

                for (int indEdge = 0; indEdge < iNumberOfEdge; indEdge++)
                {  
                    // Edge IDs from the branch can be negative, so the absolute value is stored as
                    // the element ID.
                    int edgeID = Math.Abs(hbranch.GetEdgeID(indEdge));

                    string labelPipeNumber = (indEdge * settings.PipeNumberIncrement + settings.PipeStartNumber).ToString();
                    // With pipe start 0, increment 1 and 3 places, edge index 7 gives "7", which
                    // is padded to "007". A number such as "1234" is already longer and stays
                    // whole.
                    if (labelPipeNumber.Length < settings.NumberOfDecimalPlaces)
                    {
                        labelPipeNumber = labelPipeNumber.PadLeft(settings.NumberOfDecimalPlaces, '0');
                    }
                    string updatedLabel = labelBranchNumber + settings.SeparatorString + labelPipeNumber;

                    updatedLabelList.Add(new BranchLabelItem(edgeID, updatedLabel));
                }

            }

   
            int loopCount = networkParser.NumberOfLoops;
            for (int indLoop = 0; indLoop < loopCount; indLoop++)
            {
                IHBranch hbranch = networkParser.GetLoop(indLoop);

                int iNumberOfEdge = hbranch.NumberOfEdges;
                // Loops continue the branch numbering after the last branch. With 5 branches,
                // start 1 and increment 1, loop index 0 gets branch number 6.
                string labelBranchNumber = ((indLoop + branchCount) * settings.BranchNumberIncrement + settings.BranchStartNumber).ToString();


                for (int indEdge = 0; indEdge < iNumberOfEdge; indEdge++)
                {  
                    int edgeID = Math.Abs(hbranch.GetEdgeID(indEdge));

                    string labelPipeNumber = (indEdge * settings.PipeNumberIncrement + settings.PipeStartNumber).ToString();
                    if (labelPipeNumber.Length < settings.NumberOfDecimalPlaces)
                    {
                        labelPipeNumber = labelPipeNumber.PadLeft(settings.NumberOfDecimalPlaces, '0');
                    }
                    string updatedLabel = labelBranchNumber + settings.SeparatorString + labelPipeNumber;

                    updatedLabelList.Add(new BranchLabelItem(edgeID, updatedLabel));
                }

            }

            return updatedLabelList;

        }

        #endregion
    }
}
