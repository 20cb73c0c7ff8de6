/*
 * A condition node that checks once, on entry, whether the target can be trampled or is being
 * trampled. Every Excute then returns that cached answer as SUCCESS or FAILURE until the node is
 * entered again.
 */
using UnityEngine;

using AI.Generic;
using AI.Context;

namespace FENRIVIK.Condition
{
    // 目标是否可被踩踏或正在踩踏
    public class ConditionBeTrample : BTNodeCondition
    {
		private bool m_bCanTrample;

        public ConditionBeTrample()
        {
           
        }

		public override void OnEnter(BTContext context)
		{
			m_bCanTrample = context.isTargetCanTrample() || context.isTargetInTrampling();
		}

        public override ActionResult Excute(BTContext context)
        {
			if (m_bCanTrample)
			{
				return ActionResult.SUCCESS;
			}

			return ActionResult.FAILURE;
        }
       
    }
} /*FENRIVIK.Condition*/
