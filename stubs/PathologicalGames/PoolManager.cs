// Stand-in for PathologicalGames PoolManager (PoolManager asset): the static entry to all pools.
namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}
