/*
 * Base node of the behaviour tree. It keeps the child list, builds itself and its subtree from
 * JSON, and drives each node's lifecycle. ReadJson fills public fields from the "arg" object, then
 * creates each child from its "type" string by reflection and lets the child read its own part.
 * RunNode wraps the virtual OnEnter, Excute and OnExit hooks, which subclasses override, while
 * composites read m_lstChildren directly.
 */
using System.Collections.Generic;
using LitJson;
using System.Reflection;
using AI.Context;
using System;
using System.Globalization;

namespace AI.Generic
{
    // 节点抽象类
    public class BTNode
    {
        protected string m_strType = "";           // 类型
        protected BTNode m_cParent = null;        // 父节点
        protected string m_strName = "BTNode";            // 节点名称
        protected Dictionary<string, string> m_args = new Dictionary<string, string>();
        protected List<BTNode> m_lstChildren = new List<BTNode>();            // 孩子节点列表
        /// <summary>
        /// NONE while idle and RUNNING between OnEnter and OnExit; RunNode checks it to decide
        /// whether to enter.
        /// </summary>
        private ActionResult m_eState = ActionResult.NONE;

        public BTNode()
        {
            // The full type name is the form that ReadJson and BehaviourTree pass to Type.GetType
            // to recreate nodes.
            m_strType = GetType().FullName;
            // Subclass constructors run after this one and replace the name with a fixed label
            // such as "Sequence".
            m_strName = GetType().Name;
        }

        public void ReadJson(JsonData json)
        {
            m_strType = json["type"].ToString();
            JsonData args = json["arg"];
            for (int i = 0; i < args.Count; ++i)
            {
            }

            // Only public fields can be filled from arg. Values come in as strings and are parsed
            // for int, float, bool and string fields; numbers are written and read with the
            // invariant culture, the dot decimal of the data files.
            FieldInfo[] infos = GetType().GetFields();
            foreach (var info in infos)
            {
                // A public field whose name is not a key in "arg" keeps its default value.
                if(args.Keys.Contains(info.Name))
                {
                    JsonData arg = args[info.Name];
                    string value = arg.IsDouble ? ((double)arg).ToString(CultureInfo.InvariantCulture) : arg.ToString();
                    object newValue = null;
                    if(info.FieldType == typeof(int))
                    {
                        newValue = int.Parse(value);
                    }
                    if(info.FieldType == typeof(float))
                    {
                        newValue = float.Parse(value, CultureInfo.InvariantCulture);
                    }
                    if(info.FieldType == typeof(bool))
                    {
                        newValue = bool.Parse(value);
                    }
                    if (info.FieldType == typeof(string))
                    {
                        newValue = value;
                    }

                    // For a field of any type other than int, float, bool or string, newValue is
                    // still null at this point.
                    info.SetValue(this, newValue);
                }
            }

            // Children are appended in JSON order, and composites run them in that order.
            for (int i = 0; i < json["child"].Count;++i)
            {
                string ctype = json["child"][i]["type"].ToString();
                // Each child's "type" must be a name Type.GetType can resolve, such as the full
                // name the constructor stores.
                Type ct = Type.GetType(ctype);
                BTNode node = Activator.CreateInstance(ct) as BTNode;
                node.ReadJson(json["child"][i]);
                node.m_cParent = this;
                AddChild(node);
            }
        }

        // 执行接口 由节点来决定是执行与否
        public ActionResult RunNode(BTContext context)
        {
            // Enter only on the first call after the node was idle, so a node that stays RUNNING
            // is not re-entered.
            if(m_eState == ActionResult.NONE)
            {
                // 进入状态
                OnEnter(context);
                m_eState = ActionResult.RUNNING;
            }

            ActionResult res = Excute(context);
            // Any finished result resets the node. A composite that finished therefore starts
            // again from its first child the next time it is run.
            if(res != ActionResult.RUNNING)
            {
                // 离开状态
                OnExit(context);
                m_eState = ActionResult.NONE;
            }

            return res;
        }

        public virtual void OnEnter(BTContext context)
        {

        }

        public virtual ActionResult Excute(BTContext context)
        {
            return ActionResult.SUCCESS;
        }

        public virtual void OnExit(BTContext context)
        {

        }

        public string GetTypeName()
        {
            return m_strType;
        }

        public void SetTypeName(string type)
        {
            m_strType = type;
        }

        public string GetName()
        {
            return m_strName;
        }

        // 删除孩子节点
        public void RemoveChild(BTNode node)
        {
            m_lstChildren.Remove(node);
        }

        // 添加孩子节点
        public void AddChild(BTNode node)
        {
            m_lstChildren.Add(node);
        }

        // 插入在最后执行的节点
        public void InsertChild(BTNode prenode, BTNode node)
        {
            // Children are matched by reference. The new node goes in front of prenode, so [A,B,C]
            // with prenode B becomes [A,X,B,C].
            int index = m_lstChildren.FindIndex(delegate (BTNode a)
            {
                return a == prenode;
            });
            m_lstChildren.Insert(index, node);
        }

        // 替换
        public void ReplaceChild(BTNode prenode, BTNode node)
        {
            // The new node takes prenode's position, so the run order of the other children does
            // not change.
            int index = m_lstChildren.FindIndex(delegate (BTNode a)
            {
                return a == prenode;
            });
            m_lstChildren[index] = node;
        }

        // 是否包含节点
        public bool ContainChild(BTNode node)
        {
            return m_lstChildren.Contains(node);
        }
    }
}
