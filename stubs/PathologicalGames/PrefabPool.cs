// Stand-in for PathologicalGames PrefabPool (PoolManager asset): the instances of one prefab and
// the settings the callers set (preload, limit, FIFO, cull).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount;
		public bool limitInstances;
		public int limitAmount;
		public bool limitFIFO;
		public bool cullDespawned;
		public int cullAbove;		// total (spawned + despawned) instances kept
		public int cullDelay;		// seconds

		internal SpawnPool spawnPool;

		private List<Transform> m_spawned = new List<Transform>();	// oldest first
		private List<Transform> m_despawned = new List<Transform>();
		private bool m_bCullPending;

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		// copies, oldest first
		public List<Transform> spawned
		{
			get { return new List<Transform>(m_spawned); }
		}

		public int totalCount
		{
			get { return m_spawned.Count + m_despawned.Count; }
		}

		internal void PreloadInstances()
		{
			int amount = preloadAmount;
			if (limitInstances && amount > limitAmount)
				amount = limitAmount;
			while (totalCount < amount)
			{
				Transform instance = NewInstance();
				instance.gameObject.SetActive(false);
				m_despawned.Add(instance);
			}
		}

		internal Transform SpawnInstance()
		{
			Transform instance;
			m_despawned.RemoveAll(t => t == null);
			if (m_despawned.Count > 0)
			{
				instance = m_despawned[0];
				m_despawned.RemoveAt(0);
			}
			else if (!limitInstances || totalCount < limitAmount)
			{
				instance = NewInstance();
			}
			else if (limitFIFO && m_spawned.Count > 0)
			{
				// the oldest active instance is despawned and spawned again
				instance = m_spawned[0];
				m_spawned.RemoveAt(0);
				instance.gameObject.SetActive(false);
			}
			else
			{
				return null;
			}
			m_spawned.Add(instance);
			instance.gameObject.SetActive(true);
			return instance;
		}

		internal bool DespawnInstance(Transform instance)
		{
			if (!m_spawned.Remove(instance))
				return false;
			m_despawned.Add(instance);
			instance.gameObject.SetActive(false);
			if (cullDespawned && !m_bCullPending && totalCount > cullAbove)
			{
				m_bCullPending = true;
				spawnPool.StartCull(this);
			}
			return true;
		}

		internal void CullDespawned()
		{
			m_bCullPending = false;
			// This stub destroys every despawned instance above cullAbove in one pass, unlike
			// PoolManager, which removes at most cullMaxPerPass instances per pass and waits
			// cullDelay seconds before each further pass.
			while (totalCount > cullAbove && m_despawned.Count > 0)
			{
				Transform instance = m_despawned[0];
				m_despawned.RemoveAt(0);
				if (instance != null)
					Object.Destroy(instance.gameObject);
			}
		}

		private Transform NewInstance()
		{
			GameObject go = Object.Instantiate(prefab.gameObject);
			go.transform.SetParent(spawnPool.transform, false);
			return go.transform;
		}
	}
}
