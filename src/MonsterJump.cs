using UnityEngine;
using AI;
using AI.Generic;
using AI.CompositeNode;
using AI.ConditionNode;
using AI.Actions;
using AI.Context;


using UnityEngine.UI;

/// <summary>
/// Enemy driven by a behaviour tree loaded from a text asset, whose jump step ends on landing.
/// </summary>
public class MonsterJump : BTContext {

	public TextAsset			text;

	private BehaviourTree		tree;
	private Animator 			m_animator;
	private Rigidbody2D			m_rigidBody;	
	private bool				m_bJumping;
	private bool				m_bJumpFinished;
	private bool				m_bLeftGround;

	// Use this for initialization
	void Start () {
		m_bJumping = false;
		m_bJumpFinished = false;
		if(text != null){
			// Without a text asset no tree exists and Update does nothing.
			Singleton<BTMgr>.Instance.Load(text.text);
			tree = Singleton<BTMgr>.Instance.NewTreeInst(m_strBehaviourName);
		}

		m_animator = GetComponent<Animator>();

		m_rigidBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if(tree != null){
			tree.Run(this);
		}
	}

	public override void onJump(float HForce, float VForce) {
		m_bJumping = true;
		m_bJumpFinished = false;
		m_bLeftGround = false;

		if(m_rigidBody != null) {
			// Horizontal force is negated, so a positive HForce pushes the enemy toward negative
			// x.
			m_rigidBody.AddForce(new Vector2(-1.0f * HForce, VForce));
		}
	}

	public override void onIdle() {
		if(m_animator != null) {
			m_animator.SetFloat("Speed", 0);
		}
	}

	public override bool isOneStepFinished() {	
		return m_bJumpFinished;
	}

	void OnCollisionStay2D(Collision2D other) {
		if(T_UtilityMgr.isColliderLayer(other.gameObject.layer)) {
			if(m_animator != null && !m_animator.GetBool("Ground")) {
				m_animator.SetBool("Ground", true);
			}

			// Only a landing after onJump has left the ground finishes the step; touching ground
			// before any jump, or before the jump leaves it, leaves it unfinished.
			if(m_bJumping && m_bLeftGround) {
				m_bJumpFinished = true;
				m_bJumping = false;
			}
		}
	}

	void OnCollisionExit2D(Collision2D other) {
		// Leaving any collider clears Ground, even one that is not on a ground layer.
		if(m_animator != null && m_animator.GetBool("Ground")) {
			m_animator.SetBool("Ground", false);
		}
		// A jump has left the ground only when it leaves a ground-layer collider.
		if(m_bJumping && T_UtilityMgr.isColliderLayer(other.gameObject.layer)) {
			m_bLeftGround = true;
		}
	}
}
