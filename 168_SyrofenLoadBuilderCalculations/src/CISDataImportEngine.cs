/*
 * Reads customer consumption from a delimited text file and turns it into demand per model node
 * for a load-build result. InitializeMethod must supply the file path and InitializeProject the
 * data set, customer element type and node field before Run is called. Run reads the file twice:
 * ComputeLineCount counts its lines to size the progress display, then a second pass gives the
 * header to ParseHeader and each later line to ParseLine. Parsed rows are checked against the
 * model, summed into per-node, per-type totals, and written to the result together with a
 * customer-to-node map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


namespace Syrofen.LoadBuilder.Calculations
{
   public class CISDataImportEngine : LoadBuildDemandEngineMethodBase
   {
      #region Data Members

      /// <summary>
      /// Exact titles that ParseHeader looks for in the first line of the file. The customer key
      /// and consumption titles are required; the type title is optional.
      /// </summary>
      private static string CustomerIDColumn = "CUSTOMER_KEY";
      private static string ConsumptionColumn = "CONSUMPTION";
      private static string TypeColumn = "TYPE";

      private string m_fileName;
      private IElementType m_customerType;
      private Syrofen.Support.Support.IField m_associatedNodeField;

      private IDomainDataSet m_DomainDataSet;

      #endregion

      #region Public Methods

      /// <summary>
      /// Stores the path that both ComputeLineCount and Run open, so it must be called before Run.
      /// </summary>
      public void InitializeMethod(string fileName, Syrofen.Support.Units.UnitConversionManager.UnitIndex unit)
      {
         m_fileName = fileName;
      }

      /// <summary>
      /// Stores the data set and customer type that IsCustomer checks IDs against, and the field
      /// whose value Run reads to find each customer's node.
      /// </summary>
      public void InitializeProject(IDomainDataSet pProject, IElementType customerType, Syrofen.Support.Support.IField associatedNodeField)
      {
         m_DomainDataSet = pProject;
         m_customerType = customerType;
         m_associatedNodeField = associatedNodeField;
      }

      #endregion

      #region Protected Methods

      /// <summary>
      /// Reads the file line by line and gives each customer's consumption to the node that the
      /// customer is associated with, summed per node and type. A customer key that names no
      /// customer of the model, or a customer with no associated node, is skipped. Types are
      /// listed in the order they first appear. Returns false at once if the user cancels.
      /// </summary>
      protected override bool Run(LoadBuildDemandResult pResult)
      {
         // The progress total is every line in the file, header included. That matches one step
         // for the header and one step for each data line that follows.
         CalculationStarted(ComputeLineCount());

         IList<string> demandTypes = new List<string>();
         // Maps a node ID to a map from type index to summed consumption. Each type index is a
         // position in demandTypes.
         IDictionary<int, IDictionary<int, double>> nodeToTypeDemands = new Dictionary<int, IDictionary<int, double>>();
         // Nodes in the order they are first met, so node results are added in file order rather
         // than dictionary order.
         IList<int> nodeOrder = new List<int>();
         // If a customer appears on several lines, its last line decides which node it maps to.
         IDictionary<object, int> customerToNode = new Dictionary<object, int>();

         using (StreamReader reader = new StreamReader(m_fileName))
         {
            IList<int> dataPositions = null;
            char separator = ',';
            // An empty file yields an empty header. ParseHeader then finds neither required title
            // and throws.
            ParseHeader(reader.ReadLine() ?? string.Empty, ref dataPositions, ref separator);
            // positions[i] gives the role of column i: 1 for customer key, 2 for consumption, 3
            // for type, 0 for ignored.
            int[] positions = dataPositions.ToArray();

            bool cancel = false;
            CalculationUpdateStep(ref cancel);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
               CalculationUpdateStep(ref cancel);
               if (cancel)
               {
                  return false;
               }

               string customerKey = null;
               double consumption = 0.0;
               string typeName = null;
               // ParseLine returns false only for blank lines, which are skipped. A malformed line
               // makes it throw and ends the import.
               if (!ParseLine(line, positions, separator, ref customerKey, ref consumption, ref typeName))
               {
                  continue;
               }

               int customerID;
               if (!int.TryParse(customerKey, out customerID) || !IsCustomer(customerID))
               {
                  continue;
               }
               object associatedNode = m_associatedNodeField.GetValue(customerID);
               // A field value that is not an int, or that is 0, means the customer has no node
               // and its line adds nothing.
               int nodeID = associatedNode is int ? (int)associatedNode : 0;
               if (nodeID == 0)
               {
                  continue;
               }
               customerToNode[customerID] = nodeID;

               // Type indexes follow first appearance. For types "A", "B", "A" in that order, the
               // lines get indexes 0, 1, 0.
               int typeIndex = demandTypes.IndexOf(typeName);
               if (typeIndex == -1)
               {
                  typeIndex = demandTypes.Count;
                  demandTypes.Add(typeName);
               }
               IDictionary<int, double> typeDemands;
               if (!nodeToTypeDemands.TryGetValue(nodeID, out typeDemands))
               {
                  typeDemands = new Dictionary<int, double>();
                  nodeToTypeDemands[nodeID] = typeDemands;
                  nodeOrder.Add(nodeID);
               }
               double demand;
               // When the type is absent, TryGetValue leaves demand at 0.0, so the first line for
               // a node and type starts its sum from zero.
               typeDemands.TryGetValue(typeIndex, out demand);
               typeDemands[typeIndex] = demand + consumption;
            }
         }

         // When no line contributed, one default type is still declared, so the result never has
         // zero demand types.
         if (demandTypes.Count == 0)
         {
            demandTypes.Add(TextManager.Current["hlc.info.DefaultDemandTypeName"]);
         }

         pResult.Begin();
         pResult.InitializeDemandTypes(demandTypes.ToArray());
         foreach (int nodeID in nodeOrder)
         {
            // The array is sized for every type. A slot stays null for each type the node never
            // received.
            LoadBuildDemandResultPair[] pairs = new LoadBuildDemandResultPair[demandTypes.Count];
            foreach (KeyValuePair<int, double> typeDemand in nodeToTypeDemands[nodeID])
            {
               pairs[typeDemand.Key] = new LoadBuildDemandResultPair(typeDemand.Value, typeDemand.Key, nodeID, pResult);
            }
            pResult.AddNodeResult(new LoadBuildNodeResult(nodeID, pairs, pResult));
         }
         pResult.End();

         // The customer-to-node map is filled after End, outside the Begin/End bracket used for
         // the node results.
         foreach (KeyValuePair<object, int> customer in customerToNode)
         {
            pResult.MeterIDToNodeIDMap[customer.Key] = customer.Value;
         }

         CalculationFinished();
         return true;
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// True when the ID is an element of the model of the customer type.
      /// </summary>
      private bool IsCustomer(int elementID)
      {
         if (!m_DomainDataSet.Exists(elementID))
         {
            return false;
         }
         // Reads the element's type ID from the support or the domain side, matching the kind of
         // customer type that was configured.
         int typeID = m_customerType is ISupportElementType
            ? m_DomainDataSet.SupportElementTypeID(elementID)
            : m_DomainDataSet.DomainElementTypeID(elementID);
         return typeID == m_customerType.Id;
      }

      /// <summary>
      /// Splits a data line on the separator that ParseHeader found and assigns the cells by role.
      /// A row shorter than the header leaves the missing roles at their defaults: customer key
      /// null, consumption 0.0. Cells past the header's width are ignored. Consumption is parsed
      /// with the current culture, so "12.5" reads as 12.5 only where '.' is the decimal separator.
      /// </summary>
      private bool ParseLine(string line, int[] dataPositions, char separator, ref string pCustomerID,
         ref double pConsumptionValue, ref string typeName)
      {
         if (string.IsNullOrEmpty(line)) return false;

         string[] rowData = line.Split(separator);
         // The default type is set before the loop, so a row with no type column or an empty type
         // cell falls into the default type.
         typeName = TextManager.Current["hlc.info.DefaultDemandTypeName"];

         int cellCount = rowData.Length;
         // A line that contains no separator at all is rejected rather than skipped.
         if (cellCount < 2)
         {
            throw new ApplicationException(TextManager.Current["hlc.error.CISImportIncompleteLine", line]);
         }

         // Reads only the columns that both the row and the header have.
         int minPosition = Math.Min(cellCount, dataPositions.Length);
         for (int i = 0; i < minPosition; i++)
         {
            switch (dataPositions[i])
            {
               case 1: pCustomerID = rowData[i]; break;
               case 2:
                  {
                     if (false == double.TryParse(rowData[i], NumberStyles.Float, CultureInfo.CurrentCulture, out pConsumptionValue))
                     {
                        throw new ApplicationException(TextManager.Current["hlc.error.CISImportConsumptionValueNotUnderstood", rowData[i]]);
                     }
                     break;
                  }
               case 3:
                  {
                     if (false == string.IsNullOrEmpty(rowData[i]))
                     {
                        typeName = rowData[i];
                     }
                     break;
                  }
               default: break;
            }
         }

         return true;
      }

      /// <summary>
      /// Finds which required or optional title begins the header and takes the character right
      /// after it as the separator. It then ranks the other titles by their position in the header
      /// and marks each header field with its role. For "CUSTOMER_KEY;CONSUMPTION;TYPE",
      /// consumption is at 13 and type at 25, so parseOrder is [1,2,3]. The separator is
      /// header[12], which is ';', and the positions come out as [1,2,3].
      /// </summary>
      private void ParseHeader(string header, ref IList<int> pDataPositions, ref char pSeparator)
      {
         /*
          * 1 == CustomerID
          * 2 == Consumption
          * 3 == Type
          */

         int[] parseOrder;
         // Length of the title at position 0, which is also the index of the separator.
         int columnTitleLength;
         // Start of the second title in header order. It must lie past the separator.
         int minNextPosition;

         int customerIDPosition = header.IndexOf(CISDataImportEngine.CustomerIDColumn);
         int consumptionPosition = header.IndexOf(CISDataImportEngine.ConsumptionColumn);
         int typePosition = header.IndexOf(CISDataImportEngine.TypeColumn);

         // The type column is optional; the other two titles must occur somewhere in the header.
         if (customerIDPosition == -1 || consumptionPosition == -1) throw new ApplicationException(TextManager.Current["hlc.error.CISImportHeaderNotUnderstood"]);

         if (customerIDPosition == 0) // CustomerId is position 0
         {
            parseOrder = new int[3];

            parseOrder[0] = 1;
            // A header holding only the customer title has no character left to serve as the
            // separator.
            if (header.Length <= CISDataImportEngine.CustomerIDColumn.Length) throw new ApplicationException(TextManager.Current["hlc.error.CISImportHeaderMissingConsumptionColumn"]);
            columnTitleLength = CISDataImportEngine.CustomerIDColumn.Length;

            // Type comes before consumption, so the expected order is customer key, then type,
            // then consumption.
            if (typePosition != -1 && consumptionPosition >= typePosition)
            {
               minNextPosition = typePosition;
               parseOrder[1] = 3;
               parseOrder[2] = 2;
            }
            else
            {
               minNextPosition = consumptionPosition;
               parseOrder[1] = 2;
               // A 0 in the third slot means there is no third column to match.
               parseOrder[2] = typePosition != -1 ? 3 : 0;
            }
         }
         else if (consumptionPosition == 0) // consumption is at position 0
         {
            parseOrder = new int[3];

            parseOrder[0] = 2;
            columnTitleLength = CISDataImportEngine.ConsumptionColumn.Length;

            // Consumption starts the header and type comes before the customer key.
            if (typePosition != -1 && customerIDPosition >= typePosition)
            {
               minNextPosition = typePosition;
               parseOrder[1] = 3;
               parseOrder[2] = 1;
            }
            else
            {
               minNextPosition = customerIDPosition;
               parseOrder[1] = 1;
               parseOrder[2] = typePosition != -1 ? 3 : 0;
            }
         }
         else if (typePosition == 0)
         {
            // The header starts with type, so both required titles follow it and the earlier of
            // the two is matched second.
            parseOrder = new int[3];
            parseOrder[0] = 3;
            columnTitleLength = CISDataImportEngine.TypeColumn.Length;
            if (customerIDPosition < consumptionPosition)
            {
               minNextPosition = customerIDPosition;
               parseOrder[1] = 1;
               parseOrder[2] = 2;
            }
            else
            {
               minNextPosition = consumptionPosition;
               parseOrder[1] = 2;
               parseOrder[2] = 1;
            }
         }
         else throw new ApplicationException(TextManager.Current["hlc.error.CISImportHeaderNotUnderstood"]);

         // Needs at least one character between the first title and the next one. For
         // "CUSTOMER_KEYCONSUMPTION", minNextPosition is 12, which equals the title length, so the
         // header is rejected.
         if (minNextPosition <= columnTitleLength) throw new ApplicationException(TextManager.Current["hlc.error.CISImportHeaderNotUnderstood"]);

         char separator = header[columnTitleLength];

         pSeparator = separator;

         string[] fieldNames = header.Split(separator);
         pDataPositions = new List<int>(fieldNames.Length);
         int customerIDFieldCount = 0;

         // Compares each field exactly with the next title expected by parseOrder. A match records
         // that title's code and advances the counter. Any other field gets 0. For
         // "TYPE,NAME,CUSTOMER_KEY,CONSUMPTION", parseOrder is [3,1,2] and the positions come out
         // as [3,0,1,2].
         for (int i = 0; i < fieldNames.Length; i++)
         {
            string comparisonString = null;
            switch (parseOrder[customerIDFieldCount])
            {
               case 1: comparisonString = CISDataImportEngine.CustomerIDColumn; break;
               case 2: comparisonString = CISDataImportEngine.ConsumptionColumn; break;
               case 3: comparisonString = CISDataImportEngine.TypeColumn; break;
               default: break;
            }

            int parseType = comparisonString != null && comparisonString.Equals(fieldNames[i])
               ? parseOrder[customerIDFieldCount++]
               : 0;

            pDataPositions.Add(parseType);
            // Stops after the third match. With no type column, parseOrder[2] is 0, so nothing
            // further matches and every remaining field gets 0.
            if (customerIDFieldCount == 3) break;
         }
      }

      /// <summary>
      /// Reads the whole file once through its own reader, only to count lines. The count includes
      /// the header.
      /// </summary>
      private int ComputeLineCount()
      {
         int lineCount = 0;
         var reader = new StreamReader(this.m_fileName);
         using (reader)
         {
            while (false == reader.EndOfStream)
            {
               reader.ReadLine();
               lineCount++;
            }
         }
         return lineCount;
      }
      #endregion
   }
}
