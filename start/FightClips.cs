using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

/// <summary>
/// The fight's driver: calls the fight's methods that wait for a clip's animation event, as the clip would.
/// </summary>
static class FightClips
{
	/// <summary>Called after each frame.</summary>
	public static void Step()
	{
	}
}
