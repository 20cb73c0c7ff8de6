/*
 * Picks one child at random each time the node is entered, then forwards every call to that child
 * and returns its result.
 */
using AI.Generic;
using AI.Context;

namespace AI.CompositeNode
{
    // 随机节点
    public class BTNodeRandom : BTNodeComposite
    {
        private int m_iRunningIndex = 0;
        public BTNodeRandom()
        {
            m_strName = "Random";
        }

        public override void OnEnter(BTContext context)
        {
            // With int arguments the upper bound is excluded, so three children give index 0, 1 or
            // 2.
            m_iRunningIndex = UnityEngine.Random.Range(0, m_lstChildren.Count);
            base.OnEnter(context);
        }

        public override ActionResult Excute(BTContext context)
        {
            return m_lstChildren[m_iRunningIndex].RunNode(context);
        }
    }
}
