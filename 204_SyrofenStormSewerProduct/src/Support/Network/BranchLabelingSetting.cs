/*
 * Holds the numbering rules for branch labels: start numbers and increments for branches and
 * pipes, the separator, and the minimum width of the pipe number. BranchLabelBuilder reads these
 * values while labelling a network. Preview renders a sample label from the current values, and
 * ValidateBranchLabelingSettingData collects one localized message for each value out of range.
 * Write and Read persist the six settings as XML attributes. Read falls back to the same defaults
 * the fields start with when an attribute is missing, and the storage interface members report a
 * fixed ID, name and version.
 */
using System;

using System.Text;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Network
{
    public class BranchLabelingSetting : IStorageElement, IStorageAtom, INamable
    {
        #region Private data members

        /// <summary>
        /// Storage ID returned by Id. It is set once in the constructor and is neither written nor
        /// read by the storage methods.
        /// </summary>
        private int m_intID;
        /// <summary>
        /// First branch number; the builder gives it to branch index 0.
        /// </summary>
        private int m_branchStartNumber = 1;
        private int m_branchNumberIncrement = 1;
        /// <summary>
        /// First pipe number within each branch or loop; it starts at 0, so the first pipe of a
        /// branch is numbered zero unless the user changes it.
        /// </summary>
        private int m_pipeStartNumber;
        private int m_pipeNumberIncrement = 1;
        private string m_separatorString = ".";
        /// <summary>
        /// Minimum width of the pipe number. Shorter numbers are left-padded with zeros, and longer
        /// ones are kept whole.
        /// </summary>
        private int m_numberOfDecimalPlaces = 3;
        private string m_preview = string.Empty;

        #endregion

        #region Constructors

        public BranchLabelingSetting()
        {
            m_intID = 67;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Get or set Branch Start Number.
        /// </summary>
        public int BranchStartNumber
        {
            get
            {
                return m_branchStartNumber;
            }
            set
            {
                m_branchStartNumber = value;
            }
        }

        /// <summary>
        /// Get or set Branch Number Increment.
        /// </summary>
        public int BranchNumberIncrement
        {
            get
            {
                return m_branchNumberIncrement;
            }
            set
            {
                m_branchNumberIncrement = value;
            }
        }

        /// <summary>
        /// Get or set Pipe Start Number.
        /// </summary>
        public int PipeStartNumber
        {
            get
            {
                return m_pipeStartNumber;
            }
            set
            {
                m_pipeStartNumber = value;
            }
        }

        /// <summary>
        /// Get or set Pipe Number Increment.
        /// </summary>
        public int PipeNumberIncrement
        {
            get
            {
                return m_pipeNumberIncrement;
            }
            set
            {
                m_pipeNumberIncrement = value;
            }
        }

        /// <summary>
        /// Get or set Separator String.
        /// </summary>
        public string SeparatorString
        {
            get
            {
                return m_separatorString;
            }
            set
            {
                m_separatorString = value;
            }
        }

        /// <summary>
        /// Get or set Number Of Decimal Places.
        /// </summary>
        public int NumberOfDecimalPlaces
        {
            get
            {
                return m_numberOfDecimalPlaces;
            }
            set
            {
                m_numberOfDecimalPlaces = value;
            }
        }


        /// <summary>
        /// Get or set Preview.
        /// </summary>
        public string Preview
        {
            // Builds the sample from one increment past each start, with the same padding and
            // separator the builder uses. With the defaults (branch start 1 and increment 1, pipe
            // start 0 and increment 1, separator ".", 3 places) it shows "2.001".
            get
            {
                StringBuilder labelTemplateStringBuilder = new StringBuilder();
                
                string labelBranchNumber = (BranchNumberIncrement + BranchStartNumber).ToString();
                
                string labelPipeNumber = (PipeNumberIncrement + PipeStartNumber).ToString();
                if (labelPipeNumber.Length < NumberOfDecimalPlaces)
                {
                    labelPipeNumber = labelPipeNumber.PadLeft(NumberOfDecimalPlaces, '0');
                }

                labelTemplateStringBuilder.Append(labelBranchNumber);
                labelTemplateStringBuilder.Append(SeparatorString);
                labelTemplateStringBuilder.Append(labelPipeNumber);

                return labelTemplateStringBuilder.ToString();

            }
            // Assignments are ignored, so the value read back always follows the other properties.
            set
            {
                // Because it is readonly
            }
        }

        
       #endregion

        #region Business Methods

        /// <summary>
        /// Validate branch labeling settings.
        /// </summary>
        /// <param name="message">Validation error messages.</param>
        /// <returns>Settings legal or not.</returns>
        public bool ValidateBranchLabelingSettingData(out string message)
        {
            // Each failing check appends one localized message followed by a carriage return, so
            // several problems are reported together in one string.
            string errorMessage = string.Empty;

            // Start numbers may be zero but not negative, while both increments and the width must
            // be at least one.
            if (m_branchStartNumber < 0)
            {
                errorMessage += TextManager.Current["ValueCannotBeSmallerThan", TextManager.Current["BranchStartNumber"], "zero"];
                errorMessage += "\r";
            }
            
            if (m_branchNumberIncrement < 1)
            {
                errorMessage += TextManager.Current["ValueMustBeGreaterThanZero", TextManager.Current["BranchNumberIncrement"]];
                errorMessage += "\r";
            }

            if (m_pipeStartNumber < 0)
            {
                errorMessage += TextManager.Current["ValueCannotBeSmallerThan", TextManager.Current["PipeStartNumber"], "zero"];
                errorMessage += "\r";
            }

            if (m_pipeNumberIncrement < 1)
            {
                errorMessage += TextManager.Current["ValueMustBeGreaterThanZero", TextManager.Current["PipeNumberIncrement"]];
                errorMessage += "\r";
            }

            if (m_numberOfDecimalPlaces < 1)
            {
                errorMessage += TextManager.Current["ValueMustBeGreaterThanZero", TextManager.Current["NumberOfDecimalPlaces"]];
                errorMessage += "\r";
            }
  
            message = errorMessage;

            // The setting counts as valid only when no check added text, in which case message is
            // empty.
            return message.Length < 1;
        }

        #endregion

        #region Storage

        /// <summary>
        /// The stream is cast to the XML write stream, so a stream of any other kind throws an
        /// invalid cast. Preview and the ID are not written.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            stream.WriteAttribute("BranchStartNumber", m_branchStartNumber);
            stream.WriteAttribute("BranchNumberIncrement", m_branchNumberIncrement);
            stream.WriteAttribute("PipeStartNumber", m_pipeStartNumber);
            stream.WriteAttribute("PipeNumberIncrement", m_pipeNumberIncrement);
            stream.WriteAttribute("SeparatorString", m_separatorString);
            stream.WriteAttribute("NumberOfDecimalPlaces", m_numberOfDecimalPlaces);
            
        }

        /// <summary>
        /// Each attribute's default equals the field's initial value, so a missing attribute leaves
        /// the same setting a new instance would have.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            m_branchStartNumber = stream.ReadIntAttribute("BranchStartNumber", 1);
            m_branchNumberIncrement = stream.ReadIntAttribute("BranchNumberIncrement", 1);
            m_pipeStartNumber = stream.ReadIntAttribute("PipeStartNumber", 0);
            m_pipeNumberIncrement = stream.ReadIntAttribute("PipeNumberIncrement", 1);
            m_separatorString = stream.ReadStringAttribute("SeparatorString", ".");
            m_numberOfDecimalPlaces = stream.ReadIntAttribute("NumberOfDecimalPlaces", 3);
        }

        /// <summary>
        /// Read leaves every field complete, so no fix-up is needed after loading.
        /// </summary>
        public void PostRead()
        {
        }

        #endregion

        #region	Independent Properties

        public int Id
        {
            get { return m_intID; }
        }

        /// <summary>
        /// This element is always read eagerly rather than on demand.
        /// </summary>
        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 1; }
        }

        public string Name
        {
            get { return "BranchLabelingSetting"; }
        }

        #endregion		
    }
}
