/*
 * Holds a named tree and its root node. ReadJson builds the root from the "node" object by
 * reflection and lets it read its whole subtree. Each Run call gives the root one RunNode call, so
 * a caller must invoke it repeatedly to advance nodes that return RUNNING.
 */
using System;
using LitJson;
using System.Linq;
using AI.Context;

namespace AI.Generic
{
    public class BehaviourTree
    {
        public string m_strName;
        public BTNode m_cRoot;
        public BehaviourTree() { }

        public void ReadJson(JsonData json)
        {
            m_strName = json["name"].ToString();
            m_cRoot = null;
            // Without a "node" key the root stays null and Run does nothing.
            if(json.Keys.Contains("node"))
            {
                string jsonType = json["node"]["type"].ToString();
                Type type = Type.GetType(jsonType);
                m_cRoot = Activator.CreateInstance(type) as BTNode;
                m_cRoot.ReadJson(json["node"]);
            }
        }

        // 设置根节点
        public void SetRoot(BTNode node)
        {
            m_cRoot = node;
        }

        // 清空树结构
        public void Clear()
        {
            m_cRoot = null;
        }

        // 开始执行
        public void Run(BTContext context)
        {
            if (m_cRoot != null)
            {
                // The result is dropped here. After the root returns SUCCESS or FAILURE it resets,
                // so the next Run starts it over.
                m_cRoot.RunNode(context);
            }
        }
    }
}
