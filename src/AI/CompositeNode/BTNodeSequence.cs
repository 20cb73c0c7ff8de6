using AI.Generic;
using AI.Context;

namespace AI.CompositeNode
{
    /// <summary>
    /// Runs its children in order, one child per call, and stops with FAILURE at the first child
    /// that fails. A SUCCESS moves on to the next child, and the node succeeds once all have
    /// succeeded or if it has none.
    /// </summary>
    public class BTNodeSequence : BTNodeComposite
    {
        private int m_iRuningIndex = 0;
        public BTNodeSequence()
        {
            m_strName = "Sequence";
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
            if (result == ActionResult.FAILURE)
            {
                return ActionResult.FAILURE;
            }
            else if (result == ActionResult.SUCCESS)
            {
                m_iRuningIndex++;
            }

            // A RUNNING child keeps the index and is resumed next call. After a child succeeds,
            // the next child only starts on the following call.
            return ActionResult.RUNNING;
        }
    }
}
