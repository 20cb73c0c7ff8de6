/*
 * Calls the context's onTrampledEnd on each execution and always returns SUCCESS, so this node
 * never stays RUNNING.
 */
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 被踩结束
    public class BTNodeActionTrampledEnd : BTNodeAction
    {
        public BTNodeActionTrampledEnd()
        {
            m_strName = "TrampledEnd";
        }

        public override ActionResult Excute(BTContext context)
        {
            context.onTrampledEnd();
            return ActionResult.SUCCESS;
        }
    }
}
