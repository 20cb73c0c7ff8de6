/*
 * Calls the context's onTrampledStart and returns SUCCESS straight away, so the node never stays
 * RUNNING and keeps no state.
 */
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 开始被踩
    public class BTNodeActionTrampledStart : BTNodeAction
    {
        public BTNodeActionTrampledStart()
        {
            m_strName = "TrampledStart";
        }

        public override ActionResult Excute(BTContext context)
        {
            context.onTrampledStart();
            return ActionResult.SUCCESS;
        }
    }
}
