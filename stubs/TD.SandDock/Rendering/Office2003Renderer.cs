// Stand-in for TD.SandDock (outside docking library): the renderer classes a manager is given.
// The stand-in's containers paint with the system colours whatever renderer is set.
namespace TD.SandDock.Rendering
{
	public abstract class RendererBase
	{
	}

	public class Office2003Renderer : RendererBase
	{
	}
}
