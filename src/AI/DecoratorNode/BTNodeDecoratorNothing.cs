/*
 * Adds nothing to BTNodeDecorator, so running it simply returns SUCCESS.
 */
namespace AI.DecoratorNode
{
    // 什么也不做的修饰节点
    public class BTNodeDecoratorNothing : AI.Generic.BTNodeDecorator
    {
        public BTNodeDecoratorNothing() { }
    }
}
