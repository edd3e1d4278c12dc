// Stand-in for the maker's i-model application library (Bentley.Applications.iModel): the
// protection settings of a package i-model, which the job carries to the publishing message.
namespace Bentley.Applications.iModel
{
    public class PackageProtection
    {
        /// <summary>The password that opens the package; null for none.</summary>
        public string Password { get; set; }
    }
}
