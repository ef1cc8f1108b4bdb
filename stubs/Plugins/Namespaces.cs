// Stand-in for the namespaces of plugins the game imports but uses nothing from: each needs a type to exist for `using`.
namespace P31.Extensions
{
	internal class Placeholder
	{
	}
}

namespace VoxelBusters.NativePlugins
{
	internal class Placeholder
	{
	}
}

namespace PathologicalGames
{
	internal class Placeholder
	{
	}
}

namespace System.WP8
{
	internal class Placeholder
	{
	}
}
