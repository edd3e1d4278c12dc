/*
 * Builds a domain profile from element ids in a project, returning an int.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Mapping.Support
{
	public interface IProfileDomainManager
	{
		int CreateDomainProfile(HmIDCollection elementids, IDomainProject project);
	}
}
