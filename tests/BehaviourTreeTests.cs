using System.Collections.Generic;
using System.Linq;
using AI;
using AI.Context;
using AI.Generic;
using UnityEngine;
using Xunit;

// The rules of the tree nodes and BTMgr that the monsters rest on, through trees loaded from JSON.
public class BehaviourTreeTests : GameScene
{
	const string Sequence = "AI.CompositeNode.BTNodeSequence", Selector = "AI.CompositeNode.BTNodeSelector",
		Parallel = "AI.CompositeNode.BTNodeParallel", Random = "AI.CompositeNode.BTNodeRandom",
		Flip = "AI.Actions.BTNodeActionFlip", Idle = "AI.Actions.BTNodeActionIdle",
		CanTrample = "FENRIVIK.Condition.ConditionBeTrample", Jump = "FENRIVIK.Action.TargetJump";

	// A monster that writes down the commands it gets; the tree asks it the trample and step state.
	class Recorder : BTContext
	{
		public readonly List<string> Calls = new List<string>();
		public bool TargetOnTop;
		public bool StepFinished;
		public override void onFlip() { Calls.Add("flip"); }
		public override void onIdle() { Calls.Add("idle"); }
		public override void onJump(float h, float v) { Calls.Add("jump"); }
		public override bool isTargetCanTrample() { return TargetOnTop; }
		public override bool isOneStepFinished() { return StepFinished; }
	}

	static string Node(string type, params string[] child)
	{
		return Leaf(type, "{}").Replace("[]", "[" + string.Join(",", child) + "]");
	}

	static string Leaf(string type, string arg)
	{
		return "{\"type\":\"" + type + "\",\"arg\":" + arg + ",\"child\":[]}";
	}

	static string Tree(string name, string node)
	{
		return "{\"name\":\"" + name + "\",\"node\":" + node + "}";
	}

	static BehaviourTree Load(string node)
	{
		Singleton<BTMgr>.Instance.Load("[" + Tree("t", node) + "]");
		return Singleton<BTMgr>.Instance.NewTreeInst("t");
	}

	static Recorder NewRecorder()
	{
		return new GameObject("Monster").AddComponent<Recorder>();
	}

	static void Run(BehaviourTree tree, Recorder ctx, int ticks)
	{
		for (int i = 0; i < ticks; i++)
			tree.Run(ctx);
	}

	// Sequence stops at the first failure, selector at the first success and falls through a
	// failure, parallel runs every child whatever they return; one child a tick, then from the top.
	[Fact]
	public void SequenceSelectorAndParallelFollowTheirRules()
	{
		Recorder ctx = NewRecorder();
		BehaviourTree sequence = Load(Node(Sequence, Node(Flip), Node(CanTrample), Node(Idle)));
		Run(sequence, ctx, 6);
		Assert.Equal(new[] { "flip", "flip", "flip" }, ctx.Calls);

		BehaviourTree selector = Load(Node(Selector, Node(Sequence, Node(CanTrample), Node(Flip)), Node(Idle)));
		ctx.Calls.Clear();
		Run(selector, ctx, 4);
		Assert.Equal(new[] { "idle", "idle" }, ctx.Calls);
		ctx.Calls.Clear();
		ctx.TargetOnTop = true;
		Run(selector, ctx, 4);
		Assert.Equal(new[] { "flip" }, ctx.Calls);

		BehaviourTree parallel = Load(Node(Parallel, Node(CanTrample), Node(Flip), Node(Idle)));
		ctx.Calls.Clear();
		ctx.TargetOnTop = false;
		Run(parallel, ctx, 8);
		Assert.Equal(new[] { "flip", "idle", "flip", "idle" }, ctx.Calls);
	}

	// Random draws one child on entry, every time it starts, and keeps a running child.
	[Fact]
	public void RandomDrawsAChildAndKeepsItWhileItRuns()
	{
		Recorder ctx = NewRecorder();
		BehaviourTree tree = Load(Node(Random, Leaf(Jump, "{\"JumpTimes\":1}"), Node(Flip)));
		int ticks = 0;
		while (ticks < 200 && !ctx.Calls.Contains("jump"))
		{
			tree.Run(ctx);
			ticks++;
		}
		Assert.Equal(ticks, ctx.Calls.Count);
		Assert.Equal("jump", ctx.Calls.Last());

		Run(tree, ctx, 20);
		Assert.Equal(ticks, ctx.Calls.Count);

		ctx.StepFinished = true;
		Run(tree, ctx, 100);
		Assert.Contains("flip", ctx.Calls.Skip(ticks));
		Assert.Contains("jump", ctx.Calls.Skip(ticks));
	}

	// Float arguments, given as numbers or as strings, read the same on a device whose culture
	// writes a comma decimal.
	[Fact]
	public void FloatArgumentsReadTheSameInACommaCulture()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			FENRIVIK.Action.TargetJump jump = (FENRIVIK.Action.TargetJump)Load(
				Leaf(Jump, "{\"JumpHorizontalForce\":\"1.5\",\"JumpVerticalForce\":2.5}")).m_cRoot;
			Assert.Equal(1.5f, jump.JumpHorizontalForce);
			Assert.Equal(2.5f, jump.JumpVerticalForce);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	// A tree with a node type that doesn't exist is logged and not kept, the others of the text are;
	// loading a text again is harmless and each monster gets its own tree instance.
	[Fact]
	public void BadNodeTypeIsRejectedAndEachMonsterGetsItsOwnTree()
	{
		string text = "[" + Tree("bad", Node(Sequence, Node("AI.Actions.BTNodeActionNoSuch"))) + ","
			+ Tree("good", Node(Sequence, Node(Flip), Node(Idle))) + "]";
		BTMgr mgr = Singleton<BTMgr>.Instance;
		mgr.Load(text);
		mgr.Load(text);
		Assert.Contains("Error: BTMgr: tree bad can't be built", Log.ToString());
		Assert.Null(mgr.NewTreeInst("bad"));

		Recorder ctx = NewRecorder();
		BehaviourTree first = mgr.NewTreeInst("good");
		BehaviourTree second = mgr.NewTreeInst("good");
		first.Run(ctx);
		second.Run(ctx);
		first.Run(ctx);
		Assert.Equal(new[] { "flip", "flip", "idle" }, ctx.Calls);
	}
}
