/*
 * A behaviour-tree action that requests one jump from the context on entry. It then returns
 * RUNNING until isOneStepFinished has been seen JumpTimes times, and returns SUCCESS from then on.
 */
using UnityEngine;
using AI.Generic;
using AI.Context;

namespace FENRIVIK.Action
{
    // 大老鼠（精英小怪）上下来回左右不停的跳、本来目的是防止黑暗精灵黑幕贴身输出、效果不好、偶尔可用。
    public class TargetJump : BTNodeAction
    {
        // 跳跃的横向力
        public float JumpHorizontalForce;
		// 跳跃的纵向力
		public float JumpVerticalForce;
		// 跳跃的次数
		public int JumpTimes;
		// 当前跳跃次数
		private int m_iCurJumpTimes;
		// 是否完成跳跃任务
		private bool m_bOver;
       
        public TargetJump()
        {
            m_strName = "TargetJump";
        }

		public override void OnEnter(BTContext context)
		{
			// The counters reset on every entry so the node can run again.
			m_bOver = false;
			m_iCurJumpTimes = 0;
			context.onJump(JumpHorizontalForce, JumpVerticalForce);
		}

		public override ActionResult Excute(BTContext context)
		{
			if (context.isOneStepFinished())
			{
				m_iCurJumpTimes ++;
			}

			// A JumpTimes of 0 or less succeeds on the first Excute call, before any step
			// finishes.
			if (m_iCurJumpTimes >= JumpTimes)
			{
				m_bOver = true;
			}

			if (m_bOver)
			{
				return ActionResult.SUCCESS;
			}

			return ActionResult.RUNNING;
		}
    }
} /*FENRIVIK.Action*/
