/*
 * Tells the context to go idle through onIdle and succeeds on the same call, keeping no state
 * between ticks.
 */
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 待机 通知后马上结束 要停留多久用 BTNodeActionWait
    public class BTNodeActionIdle : BTNodeAction
    {
        public BTNodeActionIdle()
        {
            m_strName = "Idle";
        }

        public override ActionResult Excute(BTContext context)
        {
            context.onIdle();
            return ActionResult.SUCCESS;
        }
    }
}
