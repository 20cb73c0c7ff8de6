/*
 * Adds up Time.deltaTime from the zero set in OnEnter and returns RUNNING until WaitTime seconds
 * have passed and isOneStepFinished is true.
 */
using UnityEngine;
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 等待 至少 WaitTime 秒 并且当前这一步动作已完成（isOneStepFinished）
    public class BTNodeActionWait : BTNodeAction
    {
        // 等待时间（秒）
        public float WaitTime;
        private float m_fCurTime;

        public BTNodeActionWait()
        {
            m_strName = "Wait";
        }

        public override void OnEnter(BTContext context)
        {
            m_fCurTime = 0.0f;
        }

        public override ActionResult Excute(BTContext context)
        {
            m_fCurTime += Time.deltaTime;
            // With WaitTime 0.5 and 0.2 s frames, the third tick is the earliest SUCCESS.
            if (m_fCurTime >= WaitTime && context.isOneStepFinished())
            {
                return ActionResult.SUCCESS;
            }

            return ActionResult.RUNNING;
        }
    }
}
