/*
 * Base type for composite nodes; on its own it just returns SUCCESS.
 */
namespace AI.Generic
{
    // 组合节点
    public class BTNodeComposite : BTNode
    {
        public BTNodeComposite()
        {
            m_strName = "Composite";
        }
    }
}
