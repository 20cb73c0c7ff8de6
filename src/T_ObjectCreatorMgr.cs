/*
 * Spawns pooled star objects at a world position by type. Awake registers the only spawnable type
 * under a pool name. The first CreateObjByType call for that type loads the prefab from Resources
 * and creates a named SpawnPool with preload, cull and limit settings; later calls reuse the pool
 * found in PoolManager.Pools. Each spawned instance is moved to the position and, if it carries
 * SpawnStar, launched with the pool name.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class T_ObjectCreatorMgr : Singleton<T_ObjectCreatorMgr>
{
    public enum eObjCreatorType : int
    {
        E_OBJ_CREATOR_NONE = 0,

        E_OBJ_CREATOR_STAR,

        E_OBJ_CREATOR_CNT
    }

    public static string m_strStarPath = "Prefabs/Level/Component/SpawnStar";

    /// <summary>
    /// Maps each type to its pool name. Only types added in Awake can be spawned, so
    /// CreateObjByType returns false for any other type, including E_OBJ_CREATOR_NONE and
    /// E_OBJ_CREATOR_CNT.
    /// </summary>
    private Dictionary<eObjCreatorType, string> m_aPoolNames = new Dictionary<eObjCreatorType, string>();
    /// <summary>
    /// Caches loaded prefab transforms per type, so Resources.Load runs only until a load succeeds.
    /// </summary>
    private Dictionary<eObjCreatorType, Transform> m_aSpawnPrefab = new Dictionary<eObjCreatorType, Transform>();
    // Use this for initialization
    void Awake()
    {
        m_aPoolNames.Add(eObjCreatorType.E_OBJ_CREATOR_STAR, "SpawnStar");
    }

    public bool CreateObjByType(T_ObjectCreatorMgr.eObjCreatorType type, Vector3 pos)
    {
        //在有效值范围内
        if (!m_aPoolNames.ContainsKey(type))
            return false;
        SpawnPool pool;
        //如果既有的对象池中不存在该类型的key
        if (!PoolManager.Pools.ContainsKey(m_aPoolNames[type]))
        {
            //如果没有
            if (!m_aSpawnPrefab.ContainsKey(type))
            {
                // Every type loads the star prefab path. If the load fails, the method returns
                // false before any pool is created, so the next call tries again.
                GameObject pPrefab = (GameObject)Resources.Load(m_strStarPath);
                if (pPrefab == null)
                    return false;
                m_aSpawnPrefab[type] = pPrefab.transform;
            }

            //创建对象池
            pool = PoolManager.Pools.Create(m_aPoolNames[type], gameObject);
            if (pool != null)
            {
                //对象预加载
                PrefabPool prefabPool = new PrefabPool(m_aSpawnPrefab[type]);
                prefabPool.preloadAmount = 5;//初始化5个实例化对象
                prefabPool.cullDespawned = true;//回收不需要的对象
                prefabPool.cullAbove = 10;//不再需要的对象池中保存实例化对象的数量
                prefabPool.cullDelay = 1;
                prefabPool.limitInstances = true;//限制创建新的实例化对象
                prefabPool.limitAmount = 20;//限制数量（限制正在激活的实例化对象）
                // Once 20 instances are active, spawning reuses the oldest active one instead of
                // refusing.
                prefabPool.limitFIFO = true;//先进先出
                pool.CreatePrefabPool(prefabPool);
            }
        }
        else
        {
            pool = PoolManager.Pools[m_aPoolNames[type]];
        }
        //从既有的对象池中获取预置件或获取的预置件的克隆
        Transform starTfm = pool.Spawn(m_aSpawnPrefab[type]);
        //改变坐标
        starTfm.position = pos;
        //设置星星生成器的参数
        SpawnStar script = starTfm.GetComponent<SpawnStar>();
        if (script != null)
        {
            // Receives the same name that keys this pool in PoolManager.Pools.
            script.LaunchStar(pos, m_aPoolNames[type]);
        }

        return true;
    }
}
