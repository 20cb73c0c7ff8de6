/*
 * Reads player input and passes it to the PlayerControllerBase on the same object. Update latches
 * a jump request, either a button press or a pending auto-jump. FixedUpdate sends the horizontal
 * axis, the jump flag and the auto-jump force once, then clears them. The no-input flag stops both
 * methods.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerController : MonoBehaviour
{
	private PlayerControllerBase	m_Character;
	private bool 					m_Jump;
	private float					m_fAutoJumpForce;
	private bool 					m_bNoInput;

	private void Awake()
	{
		m_Character = GetComponent<PlayerControllerBase>();
	}


	private void Update()
	{
		if (!m_Jump && !m_bNoInput){
			// Latching here keeps a press made between physics steps, because GetButtonDown is
			// true for one frame only.
			m_Jump = m_fAutoJumpForce > 0 || CrossPlatformInputManager.GetButtonDown("Jump");
		}
	}


	// Fixed update is called in sync with physics
	private void FixedUpdate()
	{
		if(m_bNoInput) return ;
		
		bool crouch = false;

		float fHrztAxis = CrossPlatformInputManager.GetAxis("HorizontalXBox");	//搖桿的 X軸
		// The gamepad axis is used unless it is inside the 0.2 dead zone. Otherwise the keyboard
		// axis is read and gets the same dead zone, so readings of 0.1 and then 0.15 give 0.
		if(Mathf.Abs(fHrztAxis) < 0.2f) {
			fHrztAxis = CrossPlatformInputManager.GetAxis("Horizontal");
		}

		if(Mathf.Abs(fHrztAxis) < 0.2f) {
			fHrztAxis = 0;
		}

		m_Character.Move(fHrztAxis, crouch, m_Jump, m_fAutoJumpForce);
		m_Jump = false;
		m_fAutoJumpForce = 0;
	}

	public void startAutoJump(float fForce){
		m_fAutoJumpForce = fForce;
	}

	public void setInputState(bool bNoInput){
		m_bNoInput = bNoInput;
		if(m_bNoInput){
			m_Character.stopPlayer();
		}
	}

	public void playerMovieMode(bool bMovie){
		m_bNoInput = bMovie;
		m_Character.playerMovieMode(bMovie);
	}

	public void initPlayer() {
		m_Character.initPlayer();
	}
}
