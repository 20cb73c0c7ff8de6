/*
 * Drives a walking monster from a behaviour tree loaded from the text asset. Each frame the tree
 * runs with this component as its context and calls back into the overrides to move, turn, idle
 * and be trampled. Moving first probes a thin box just ahead of the collider against the ground
 * mask. A role entering the head trigger is recorded, which makes the monster trampleable once,
 * and a role touching the body is respawned. Leaving a collision while grounded forgets the
 * recorded role and clears the trample flag.
 */
using UnityEngine;
using AI;
using AI.Generic;
using AI.CompositeNode;
using AI.ConditionNode;
using AI.Actions;
using AI.Context;


public class MonsterNormal : BTContext {

	public TextAsset			text;
	public LayerMask			m_WhatIsGround;

	private BehaviourTree			tree;
	private Animator 				m_animator;
	private GameObject				m_target;
	private Rigidbody2D				m_rigidbody;
	private bool					m_bTargetOnTop;				// 敵人在頭上
	private bool					m_bTrampling;				// 正在被踩
	private bool					m_bAlreadyTrampled;			// 已經被踩過
	private CircleCollider2D		m_collider;

	void Start () {
		if(text != null){
			Singleton<BTMgr>.Instance.Load(text.text);
			if(tree == null) {
				tree = Singleton<BTMgr>.Instance.NewTreeInst(m_strBehaviourName);
			}
		}

		m_animator = GetComponent<Animator>();

		m_rigidbody = GetComponent<Rigidbody2D>();

		m_collider = GetComponent<CircleCollider2D>();
	}

	void Update () {
		if(tree != null){
			tree.Run(this);
		}
	}

	public override void onMove(float fSpeed) {
		// Facing comes from the sign of the x scale: a positive scale walks toward negative x
		// (direction -1), and a flipped negative scale walks toward positive x.
		float direction = -1.0f * Mathf.Sign(transform.localScale.x);
		Vector2 collCenter = m_collider.bounds.center;
		float offX = (collCenter.x + (direction * m_collider.radius * Mathf.Abs(transform.localScale.x)));
		// The probe is a box 0.2 wide and 0.4 tall that starts at the collider's front edge and
		// reaches 0.2 back inward; e.g. centre x 3, radius 0.5, scale 2 and direction -1 give offX
		// 2 and a box from x 2 to 2.2.
		Collider2D[] colliders = Physics2D.OverlapAreaAll(new Vector2(offX, collCenter.y+0.2f), 
															new Vector2(offX + (-1.0f * direction * 0.2f), collCenter.y-0.2f), m_WhatIsGround);

		// Any ground-mask collider in the probe counts as a wall, so the method returns and leaves
		// both velocity and the Speed parameter as they were.
		if(colliders.Length > 0) {return;}

		if(m_rigidbody != null) {
			// Only the horizontal velocity is replaced, so the vertical velocity from gravity or
			// jumps is kept.
			m_rigidbody.velocity = new Vector2(fSpeed * direction, m_rigidbody.velocity.y);
		}
		
		if(m_animator != null) {
			m_animator.SetFloat("Speed", fSpeed);
		}
	}

	public override void onFlip() {
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x * -1, scale.y, scale.z);
	}

	public override void onIdle() {
		if(m_animator != null) {
			m_animator.SetFloat("Speed", 0);
		}
	}

	public override void onTrampledStart() {
		//	開始被踩
		if(m_animator != null) {
			// Spawns a star at the monster, stops its horizontal motion and fires the trample
			// animation; all of this is skipped when there is no animator.
			Singleton<T_ObjectCreatorMgr>.Instance.CreateObjByType(T_ObjectCreatorMgr.eObjCreatorType.E_OBJ_CREATOR_STAR, transform.position);
			m_rigidbody.velocity = new Vector2(0, m_rigidbody.velocity.y);
			m_animator.SetFloat("Speed", 0);
			m_animator.SetTrigger("OnTrample");
			m_bTrampling = true;
		}
	}

	public override void onTrampledEnd() {
		//	結束被踩
		m_bTrampling = false;
		// Once set, isTargetCanTrample stays false until OnCollisionExit2D clears this flag.
		m_bAlreadyTrampled = true;
	}

	public override bool isTargetCanTrample() {
		//	敵人是否可以被踩（在頭上並且沒被踩過）
		if(m_bTargetOnTop && !m_bAlreadyTrampled) {return true;}
		return false;
	}

	public override bool isTargetInTrampling() {
		//	是否正在被踩
		return m_bTrampling;
	}

	void OnTriggerEnter2D(Collider2D other) {
		// 頭上的觸發器：角色踩上來（碰撞體在角色的子物體上，記下角色本身）
		if(T_UtilityMgr.isRole(other.gameObject.tag) && other.transform.parent) {
			m_target = other.transform.parent.gameObject;
			m_bTargetOnTop = true;
		}
	}

	void OnCollisionEnter2D(Collision2D other){

		// A disabled monster neither updates the Ground flag nor respawns roles it touches.
		if(!this.isActiveAndEnabled) { return ; }

		if(T_UtilityMgr.isColliderLayer(other.gameObject.layer)) {
			if(m_animator != null && !m_animator.GetBool("Ground")) {
				m_animator.SetBool("Ground", true);
			}
			
		}
		else if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			// Touching a role with the body respawns that role with the monster death type.
			Singleton<T_GameMgr>.Instance.Respawn(other.gameObject.tag, eDeathType.E_DEATH_MONSTER);
			}
	}

	void OnCollisionStay2D(Collision2D other){

		if(!this.isActiveAndEnabled) { return ; }

		if(T_UtilityMgr.isColliderLayer(other.gameObject.layer)) {
			if(m_animator != null && !m_animator.GetBool("Ground")) {
				m_animator.SetBool("Ground", true);
			}
		}else if(T_UtilityMgr.isRole(other.gameObject.tag)) {
			Singleton<T_GameMgr>.Instance.Respawn(other.gameObject.tag, eDeathType.E_DEATH_MONSTER);
		}
	}

	void OnCollisionExit2D(Collision2D other) {
		if(m_animator != null && m_animator.GetBool("Ground")) {
			m_animator.SetBool("Ground", false);

			// The target is unparented and forgotten, and both flags are reset, only when the
			// Ground flag was set and a role had been recorded.
			if(m_target != null) {
				m_target.transform.SetParent(null);
				m_target = null;
				m_bTargetOnTop = false;

				m_bAlreadyTrampled = false;
            }
		}
	}
}
