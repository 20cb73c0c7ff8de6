/*
 * A condition that performs no check at all and reports SUCCESS on every call, whatever the
 * context.
 */
using AI.Generic;
using AI.Context;

namespace AI.ConditionNode
{
    // 没有进行任何检查 直接返回SUCCESS
    public class BTNodeConditionNothing : BTNodeCondition
    {
        public BTNodeConditionNothing()
        {
            m_strName = "condition";
        }

        public override ActionResult Excute(BTContext context)
        {
            return ActionResult.SUCCESS;
        }
    }
}
