namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents Syrofen's company information.
    /// </summary>
    public interface ICompanyInformation
    {
        /// <summary>
        /// Gets Syrofen's company name.
        /// </summary>
        string CompanyName { get; }

        /// <summary>
        /// Gets Syrofen's company address.
        /// </summary>
        string CompanyAddress { get; }

        /// <summary>
        /// Gets Syrofen's company's city and state.
        /// </summary>
        string CompanyCityState { get; }

        /// <summary>
        /// Gets Syrofen's company phone number.
        /// </summary>
        string CompanyPhone { get; }

        /// <summary>
        /// Gets Syrofen's company fax number.
        /// </summary>
        string CompanyFax { get; }

        /// <summary>
        /// Gets Syrofen's cpmpany e-mail address.
        /// </summary>
        string CompanyEmail { get; }

        /// <summary>
        /// Gets Syrofen's company web site address.
        /// </summary>
        string CompanyWebLink { get; }
    }
}
