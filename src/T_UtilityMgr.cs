/*
 * Static helpers that classify objects by layer, looked up by name on every call, and by exact tag
 * string. Awake only calls an empty Init.
 */
using UnityEngine;

public class T_UtilityMgr : Singleton<T_UtilityMgr> {

	// Use this for initialization
	void Awake () {
		Init();
	}

	void Init(){}

	 /// <summary>
	 /// True only for the three clip layers and the two platform layers.
	 /// </summary>
	 public static bool isColliderLayer(int layerValue)
    {
        if (layerValue == LayerMask.NameToLayer("FarClip") ||
				layerValue == LayerMask.NameToLayer("MiddleClip") || 
				layerValue == LayerMask.NameToLayer("NearClip") ||
				layerValue == LayerMask.NameToLayer("PlatformPlayer") ||
			    layerValue == LayerMask.NameToLayer("PlatformShadow")
				)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool isRoleLayer(int layerValue)
    {
        if (layerValue == LayerMask.NameToLayer("Player") ||
                layerValue == LayerMask.NameToLayer("Shadow"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Exact, case-sensitive tag matches. Player and Shadow are the two tags that isRole accepts.
    /// </summary>
    public static bool isPlayer(string tag)
    {
        return tag == "Player" ? true : false;
    }
    public static bool isShadow(string tag)
    {
        return tag == "Shadow" ? true : false;
    }

    public static bool isRole(string tag)
    {
        return isPlayer(tag) || isShadow(tag);
    }

    public static bool isMonsterLayer(int layerValue)
    {
        return layerValue == LayerMask.NameToLayer("Monster");
    }
}
