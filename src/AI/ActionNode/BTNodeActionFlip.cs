/*
 * A behaviour-tree action that calls the context's onFlip and returns SUCCESS at once, never
 * RUNNING.
 */
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 掉头
    public class BTNodeActionFlip : BTNodeAction
    {
        public BTNodeActionFlip()
        {
            m_strName = "Flip";
        }

        public override ActionResult Excute(BTContext context)
        {
            context.onFlip();
            return ActionResult.SUCCESS;
        }
    }
}
