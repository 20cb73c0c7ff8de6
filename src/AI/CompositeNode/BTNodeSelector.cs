/*
 * Tries its children in order, one child per call, and stops at the first SUCCESS. A FAILURE moves
 * on to the next child, and once every child has failed, or there are none, the node fails.
 */
using AI.Generic;
using AI.Context;

namespace AI.CompositeNode
{
    public class BTNodeSelector : BTNodeComposite
    {
        private int m_iRuningIndex = 0;
        public BTNodeSelector()
        {
            m_strName = "Selector";
        }

        public override void OnEnter(BTContext context)
        {
            m_iRuningIndex = 0;
        }

        public override ActionResult Excute(BTContext context)
        {
            if (m_iRuningIndex >= m_lstChildren.Count)
            {
                return ActionResult.FAILURE;
            }

            BTNode node = m_lstChildren[m_iRuningIndex];
            ActionResult result =  node.RunNode(context);
            if (result == ActionResult.SUCCESS)
            {
                return ActionResult.SUCCESS;
            }
            else if (result == ActionResult.FAILURE)
            {
                m_iRuningIndex++;
            }

            // A RUNNING child keeps the index, so it is resumed next call. For example, if A fails
            // and B succeeds, the first call returns RUNNING and the second returns SUCCESS.
            return ActionResult.RUNNING;
        }
    }
}
