using UnityEngine;
using AI.Generic;
using AI.Context;

namespace AI.Actions
{
    // 移动 以 MoveDis 的速度向前走 MoveTime 秒
    public class BTNodeActionMove : BTNodeAction
    {
        // 移动速度 传给 onMove
        public float MoveDis;
        // 移动时间（秒）
        public float MoveTime;
        private float m_fCurTime;

        public BTNodeActionMove()
        {
            m_strName = "Move";
        }

        public override void OnEnter(BTContext context)
        {
            m_fCurTime = 0.0f;
        }

        /// <summary>
        /// Calls onMove every tick until MoveTime has passed. A target that can trample breaks the
        /// walk off with FAILURE, so the tree's stomp branch runs at once.
        /// </summary>
        public override ActionResult Excute(BTContext context)
        {
            if (context.isTargetCanTrample())
            {
                return ActionResult.FAILURE;
            }

            context.onMove(MoveDis);
            m_fCurTime += Time.deltaTime;
            if (m_fCurTime >= MoveTime)
            {
                return ActionResult.SUCCESS;
            }

            return ActionResult.RUNNING;
        }
    }
}
