/*
 * Describes an installed engine by its names, versions, paths and icon, with Validate checking it
 * against a given product and returning a message through errorMessage.
 */
using System;

namespace Bentley.IModelToolkit.Api
{
    public interface IIModelEngine
    {
        string Name { get; }

        string Version { get; }

        string DisplayName { get; }

        string DisplayVersion { get; }

        string ProgramPath { get; }

        string ProgramFullPath { get; }

        string WorkspacePath { get; }

        string DisplayIcon { get; }

        bool Validate(IIModelProduct imodelProduct, out string errorMessage);
    }
}
