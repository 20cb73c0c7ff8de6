using UnityEngine;
using AI.Generic;

namespace AI.Context
{
    /// <summary>
    /// Per-enemy receiver of tree commands. The base methods do nothing, report every step as
    /// finished and say the target never tramples.
    /// </summary>
    public class BTContext : MonoBehaviour
    {
        public string m_strBehaviourName;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        // 通知掉头
        public virtual void onFlip()
        {

        }

        // 通知移动
        public virtual void onMove(float fSpeed)
        {

        }

        // 通知小怪待机
        public virtual void onIdle()
        {
        }

        // 通知小怪跳跃
        public virtual void onJump(float Hforce, float VForce)
        {
        }

        // 通知觉悟 开始可以上身了
        public virtual void onTrampledStart()
        {

        }

        // 通知觉悟： 上身动作结束
        public virtual void onTrampledEnd()
        {

        }

        // 问是否能开始下一步动作
        public virtual bool isOneStepFinished()
        {
            // The default never holds back the next step.
            return true;
        }

        // 问目标玩家 你现在能被踩嘛
        public virtual bool isTargetCanTrample()
        {
            return false;
        }

        // 问目标玩家 你现在踩我嘛
        public virtual bool isTargetInTrampling()
        {
            return false;
        }
    }
}
