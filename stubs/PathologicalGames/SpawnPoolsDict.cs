// Stand-in for PathologicalGames SpawnPoolsDict (PoolManager asset): the pools by name. A pool
// leaves it when its GameObject is destroyed (also when the host wipes the scene without messages).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		private Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

		/// <summary>
		/// A new pool on its own GameObject (poolName + "Pool") under owner; null (and an error)
		/// when the name is taken.
		/// </summary>
		public SpawnPool Create(string poolName, GameObject owner)
		{
			if (ContainsKey(poolName))
			{
				Debug.LogError("PoolManager: a pool named " + poolName + " already exists");
				return null;
			}
			GameObject go = new GameObject(poolName + "Pool");
			if (owner != null)
				go.transform.SetParent(owner.transform, false);
			SpawnPool pool = go.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			m_pools[poolName] = pool;
			return pool;
		}

		public bool ContainsKey(string poolName)
		{
			SpawnPool pool;
			if (!m_pools.TryGetValue(poolName, out pool))
				return false;
			if (pool == null)
			{
				m_pools.Remove(poolName);
				return false;
			}
			return true;
		}

		public SpawnPool this[string poolName]
		{
			get
			{
				if (!ContainsKey(poolName))
					throw new KeyNotFoundException("PoolManager: no pool named " + poolName);
				return m_pools[poolName];
			}
		}

		public void DespawnAll()
		{
			foreach (SpawnPool pool in new List<SpawnPool>(m_pools.Values))
			{
				if (pool != null)
					pool.DespawnAll();
			}
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool current;
			if (pool.poolName != null && m_pools.TryGetValue(pool.poolName, out current) && (object)current == pool)
				m_pools.Remove(pool.poolName);
		}
	}
}
