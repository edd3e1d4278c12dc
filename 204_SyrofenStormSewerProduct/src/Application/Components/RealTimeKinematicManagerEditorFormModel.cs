/*
 * Validates R, T and K values entered in the RTK manager form. It returns a localized message on
 * failure, or an empty string when the input passes. Each public Validate method clears
 * aerrorString, delegates to one private check and returns that check's result. The checks also
 * write their outcome into the shared astring field, so both fields hold the latest result. The
 * form lazily owns a list view control model for the element id given to the constructor and
 * disposes it only if it was built.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components
{
    public class RealTimeKinematicManagerEditorFormModel : SyrofenFormModel
    {

        private RealTimeKinematicManagerListViewControlModel m_controlmodelRealTimeKinematicListViewControl = null;




        /// <summary>
        /// Shared scratch fields. astring holds the last private check's result and aerrorString
        /// the last public validation's result; both are overwritten on every call.
        /// </summary>
        string astring = string.Empty;
        string aerrorString = string.Empty;


        /// <summary>
        /// Initializes a new instance of the <see cref="RealTimeKinematicManagerEditorFormModel"/> class.
        /// </summary>
        /// <param name="aapplicationModel">The aapplication model.</param>
        /// <param name="elementID">The element ID.</param>
        public RealTimeKinematicManagerEditorFormModel(IApplicationModel aapplicationModel, int elementID)
            : base("RealTimeKinematicManagerFormModel", aapplicationModel)
        {
            SelectedElementId = elementID;
        }

        #region Public Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // Uses the field so the control model is disposed only if the property ever created
            // it. Reading the property here would build one needlessly.
            if (m_controlmodelRealTimeKinematicListViewControl != null)
            {
                m_controlmodelRealTimeKinematicListViewControl.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Validates the RTK.
        /// </summary>
        /// <param name="rValues">The r values.</param>
        public string ValidateRTK(double[] rValues)
        {
            aerrorString = string.Empty;
            aerrorString = CheckRValidations(rValues);

            return aerrorString;
        }

        /// <summary>
        /// Validates the rapid RTK.
        /// </summary>
        /// <param name="rapidR">The rapid R.</param>
        /// <param name="rapidT">The rapid T.</param>
        /// <param name="rapidK">The rapid K.</param>
        public string ValidateRapidRTK(double rapidR, double rapidT, double rapidK)
        {
            aerrorString = string.Empty;
            aerrorString = CheckRapidInflow(rapidR, rapidT, rapidK);
            return aerrorString;
        }

        /// <summary>
        /// Validates the mod RTK.
        /// </summary>
        /// <param name="modR">The mod R.</param>
        /// <param name="modT">The mod T.</param>
        /// <param name="modK">The mod K.</param>
        public string ValidateModRTK(double modR, double modT, double modK)
        {
            aerrorString = string.Empty;
            aerrorString = CheckModInfiltration(modR, modT, modK);
            return aerrorString;
        }

        /// <summary>
        /// Validates the slow RTK.
        /// </summary>
        /// <param name="slowR">The slow R.</param>
        /// <param name="slowT">The slow T.</param>
        /// <param name="slowK">The slow K.</param>
        public string ValidateSlowRTK(double slowR, double slowT, double slowK)
        {
            aerrorString = string.Empty;
            aerrorString = CheckSlowInfiltration(slowR, slowT, slowK);
            return aerrorString;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the real time kinematic list view control model.
        /// </summary>
        /// <value>The real time kinematic list view control model.</value>
        public RealTimeKinematicManagerListViewControlModel RealTimeKinematicListViewControlModel
        {
            get
            {
                // Built on first read with the current SelectedElementId. The id is an int passed
                // by value, so changing SelectedElementId afterwards does not affect an instance
                // that already exists.
                if (m_controlmodelRealTimeKinematicListViewControl == null)
                {
                    m_controlmodelRealTimeKinematicListViewControl = new RealTimeKinematicManagerListViewControlModel(DomainApplicationModel, SelectedElementId);
                }

                return m_controlmodelRealTimeKinematicListViewControl;
            }
        }

        public int SelectedElementId { get; set; } 

        #endregion
        #region Private Methods

        private string CheckRapidInflow(double rapidR, double rapidT, double rapidK)
        {
            astring = string.Empty;

            // Fails only when R is positive and T or K is exactly zero. Example: R 0.3, T 0, K 2
            // returns the message. An R of 0, a negative R or a NaN R passes whatever T and K are,
            // because the greater-than test is false.
            if (rapidR > 0.0)
            {
                if (rapidT == 0.0 || rapidK == 0.0)
                {
                    astring= TextManager.Current["RTKRNotZeroButTorKZeroValidationMessage"];
                    return astring;
                }
                else
                {
                    astring = string.Empty;
                    return astring;
                }
            }
            else
            {
                astring = string.Empty;
                return astring;
            }
        }
        private string CheckModInfiltration(double modR, double modT, double modK)
        {
            astring = string.Empty;

            // Same rule as the rapid check: a positive R needs nonzero T and K, and a negative T
            // or K is accepted.
            if (modR > 0.0)
            {
                if (modT == 0.0 || modK == 0.0)
                {
                    astring = TextManager.Current["RTKRNotZeroButTorKZeroValidationMessage"];
                    return astring;
                }
                else
                {
                    astring = string.Empty;
                    return astring;
                }
            }
            else
            {
                astring = string.Empty;
                return astring;
            }
        }
        private string CheckSlowInfiltration(double slowR, double slowT, double slowK)
        {
            astring = string.Empty;

            if (slowR > 0.0)
            {
                // Unlike the rapid and mod checks, K must be strictly positive here. For example,
                // R 0.3, T 1, K -0.5 fails this check but would pass the rapid one.
                if (slowT == 0.0 || slowK <= 0.0)
                {
                    astring = TextManager.Current["RTKRNotZeroButTorKZeroValidationMessage"];
                    return astring;
                }
                else
                {
                    astring = string.Empty;
                    return astring;
                }
            }
            else
            {
                astring = string.Empty;
                return astring;
            }
        }
        private string CheckRValidations(double[] rValues)
        {

            astring = string.Empty;

            // The comparison is strict, so 0.5 + 0.25 + 0.25 = 1.0 passes and 0.5 + 0.4 + 0.2 =
            // 1.1 fails. A NaN entry makes the sum NaN, the comparison false, and the values pass.
            if ((rValues[0] + rValues[1] + rValues[2] > 1))
            {
                astring = TextManager.Current["RTKRValuesSumGreaterThanOneValidationMessage"];
                return astring;
            }
            else
            {
                astring = string.Empty;
                return astring;
            }
        }
        
        #endregion

    }
}
