// Stand-in for PathologicalGames SpawnPool (PoolManager asset): a MonoBehaviour whose transform
// holds the pooled instances, with one PrefabPool per prefab name.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		private Dictionary<string, PrefabPool> m_prefabPools = new Dictionary<string, PrefabPool>();

		public Dictionary<string, PrefabPool> prefabPools
		{
			get { return m_prefabPools; }
		}

		/// <summary>
		/// Adds the prefab pool and preloads its instances (inactive, under this pool). A prefab
		/// already pooled keeps its pool (a warning is logged).
		/// </summary>
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			string name = prefabPool.prefab.name;
			if (m_prefabPools.ContainsKey(name))
			{
				Debug.LogWarning("SpawnPool " + poolName + ": prefab " + name + " is already pooled");
				return;
			}
			prefabPool.spawnPool = this;
			m_prefabPools[name] = prefabPool;
			prefabPool.PreloadInstances();
		}

		/// <summary>
		/// An active instance of prefab: a despawned one if any, else a new one, else (at
		/// limitAmount with limitFIFO) the oldest spawned one again; null at the limit without FIFO.
		/// A prefab without a prefab pool gets one with default settings.
		/// </summary>
		public Transform Spawn(Transform prefab)
		{
			PrefabPool prefabPool;
			if (!m_prefabPools.TryGetValue(prefab.name, out prefabPool))
			{
				prefabPool = new PrefabPool(prefab);
				CreatePrefabPool(prefabPool);
			}
			return prefabPool.SpawnInstance();
		}

		/// <summary>
		/// Deactivates a spawned instance and keeps it for reuse; despawned instances above
		/// cullAbove are destroyed cullDelay seconds later when cullDespawned.
		/// </summary>
		public void Despawn(Transform instance)
		{
			foreach (PrefabPool prefabPool in m_prefabPools.Values)
			{
				if (prefabPool.DespawnInstance(instance))
					return;
			}
			Debug.LogError("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " was not spawned by this pool");
		}

		public void DespawnAll()
		{
			foreach (PrefabPool prefabPool in m_prefabPools.Values)
			{
				foreach (Transform instance in prefabPool.spawned)
					prefabPool.DespawnInstance(instance);
			}
		}

		internal void StartCull(PrefabPool prefabPool)
		{
			StartCoroutine(CullDespawned(prefabPool));
		}

		private IEnumerator CullDespawned(PrefabPool prefabPool)
		{
			yield return new WaitForSeconds(prefabPool.cullDelay);
			prefabPool.CullDespawned();
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}
	}
}
