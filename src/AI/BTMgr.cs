using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using AI.Generic;

namespace AI
{
    // 行为树管理 按名字保存树的数据 每个怪物用 NewTreeInst 建一棵自己的树
    public class BTMgr : Singleton<BTMgr>
    {
        private Dictionary<string, JsonData> m_dicTrees = new Dictionary<string, JsonData>();

        /// <summary>
        /// Reads a JSON array of trees in BehaviourTree.ReadJson's format ({name, node}). A tree of
        /// the same name replaces the old one, so loading the same text again is harmless. A tree
        /// that can't be built (e.g. a bad node type name) is logged and not kept.
        /// </summary>
        public void Load(string json)
        {
            JsonData trees = JsonMapper.ToObject(json);
            for (int i = 0; i < trees.Count; ++i)
            {
                string name = trees[i]["name"].ToString();
                try
                {
                    // 先试建一次 节点类型错误在读入时就报出来
                    new BehaviourTree().ReadJson(trees[i]);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("BTMgr: tree {0} can't be built: {1}", name, e.Message);
                    continue;
                }
                m_dicTrees[name] = trees[i];
            }
        }

        // 新建一棵树实例 节点各自独立 没有这个名字时返回 null
        public BehaviourTree NewTreeInst(string name)
        {
            JsonData data;
            if (!m_dicTrees.TryGetValue(name, out data))
            {
                Debug.LogErrorFormat("BTMgr: no tree named {0}", name);
                return null;
            }

            BehaviourTree tree = new BehaviourTree();
            tree.ReadJson(data);
            return tree;
        }
    }
}
