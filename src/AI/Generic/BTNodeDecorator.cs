/*
 * Base type for decorator nodes; on its own it just returns SUCCESS.
 */
namespace AI.Generic
{
    // 修饰节点 只有一个子节点
    public class BTNodeDecorator : BTNode
    {
        public BTNodeDecorator()
        {
            m_strName = "Decorator";
        }
    }
}
