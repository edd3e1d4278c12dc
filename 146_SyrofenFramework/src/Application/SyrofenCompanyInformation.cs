/*
 * Implements ICompanyInformation by looking up each value from TextManager.Current under a fixed
 * key on every get. Nothing is cached, so the values always follow the current text resources.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class SyrofenCompanyInformation : ICompanyInformation
    {
        public SyrofenCompanyInformation()
        {
            
        }

        public string CompanyName
        {
            // Each getter here follows the same pattern, and only the lookup key differs between
            // them.
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyName"]; }
        }

        public string CompanyAddress
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyAddress"]; }
        }

        public string CompanyCityState
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyCityState"]; }
        }

        public string CompanyPhone
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyPhone"]; }
        }

        public string CompanyFax
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyFax"]; }
        }

        public string CompanyEmail
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyEmail"]; }
        }

        public string CompanyWebLink
        {
            get { return TextManager.Current["hfa.SyrofenCompanyInformationCompanyWebLink"]; }
        }
    }
}
