/*
 * Base type for action nodes; on its own it just returns SUCCESS.
 */
namespace AI.Generic
{
    // 动作节点
    public class BTNodeAction : BTNode
    {
        public BTNodeAction()
        {
            m_strName = "Action";
        }
    }
}
