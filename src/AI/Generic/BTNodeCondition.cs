/*
 * Base type for condition nodes; on its own it just returns SUCCESS.
 */
using UnityEngine;

namespace AI.Generic
{
    // 条件节点
    public class BTNodeCondition : BTNode
    {
        public BTNodeCondition()
        {
            m_strName = "Condition";
        }
    }
}
