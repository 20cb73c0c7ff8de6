/*
 * Runs its children one after another, one child per call. It moves to the next child whenever the
 * current one finishes, whatever the result, and returns SUCCESS only after the index has passed
 * the last child.
 */
using AI.Generic;
using AI.Context;

namespace AI.CompositeNode
{
    // 并行节点
    public class BTNodeParallel : BTNodeComposite
    {
        private int m_iRuningIndex = 0;
        public BTNodeParallel()
        {
            m_strName = "Parallel";
        }

        public override void OnEnter(BTContext context)
        {
            m_iRuningIndex = 0;
        }

        public override ActionResult Excute(BTContext context)
        {
            if (m_iRuningIndex >= m_lstChildren.Count)
            {
                return ActionResult.SUCCESS;
            }

            BTNode node = m_lstChildren[m_iRuningIndex];
            ActionResult result = node.RunNode(context);
            if (result != ActionResult.RUNNING)
            {
                m_iRuningIndex++;
            }

            // A finished child's SUCCESS or FAILURE is not passed up, so a child that fails still
            // just advances the index.
            return ActionResult.RUNNING;
        }
    }
}
