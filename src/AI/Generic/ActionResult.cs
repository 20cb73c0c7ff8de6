/*
 * Lists the outcomes a node's Excute can report; NONE is 0, the default value.
 */
namespace AI.Generic
{
    // 节点执行结果
    public enum ActionResult
    {
        NONE,
        RUNNING,
        SUCCESS,
        FAILURE,
    }
}
