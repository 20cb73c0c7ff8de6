/*
 * Swings the object about z between its start angle and the start plus or minus m_fRotation,
 * driven by a set of switches. Each DoTrigger from a listed switch toggles that switch's flag.
 * Without trigger-once every call swings; with it, the single swing waits until all flags are
 * true, then SendMessage tells the switches. onDoTrigger reverses direction and works out the
 * distance left, and Update turns at m_fSpeed degrees per second until that distance is covered.
 */
using UnityEngine;

public class TriggerDrawBridge : SMComponent, ITriggerTarget {

	public float			m_fRotation = 60f;
	public bool				m_bClockwise = true;		
	public float			m_fSpeed = 20f;
	public bool				m_bTriggerOnce;
	public GameObject[]		m_triggerSwitch;

	private bool			m_bAlreadyTriggered;
	private bool			m_bTurning;					// 指轉動過程
	private float			m_fNeedTurnAngles;			
	private float			m_fCurRotation;				
	private float			m_fInitRotation;			

	private bool			m_bCurClockWise;			
	private Vector3			m_vInitAngles;

	private int				m_iCurSignal = -1;
	private int				m_iInitSignal = -1;
	private bool[]			m_triggerState;

	private string			m_strDefaultAudio = "Play_sfx_spin";

	// Use this for initialization
	void Start () {
		m_fInitRotation = transform.eulerAngles.z;

		// The current direction starts opposite to the configured one, so the first onDoTrigger
		// flips it and the first swing goes the configured way.
		m_bCurClockWise = !m_bClockwise;
		m_vInitAngles = transform.eulerAngles;

		// Sign of the first swing: clockwise is -1 (decreasing z), so a start of 0 with a 60 swing
		// ends at -60, which is 300.
		m_iInitSignal = m_bClockwise ? -1 : 1;

		initTriggerState();
	}

	override public void Reset() {
		m_bTurning = false;
		transform.eulerAngles = m_vInitAngles;
		m_bAlreadyTriggered = false;

		m_bCurClockWise = !m_bClockwise;

		initTriggerState();
	}

	void Update () {
		if(m_bTurning){
			float fDetlaAngle = Time.deltaTime * m_iCurSignal * m_fSpeed;
			m_fCurRotation += fDetlaAngle;

			// When the summed turn reaches the needed angle, the angle snaps to its exact end:
			// start plus sign times rotation on the outward swing, or the start angles on the
			// return, so the last frame's step can't overshoot.
			if(m_fNeedTurnAngles <= Mathf.Abs(m_fCurRotation)) {
				m_bTurning = false;
				
				if(m_bClockwise == m_bCurClockWise) {
					transform.eulerAngles = new Vector3 (m_vInitAngles.x, m_vInitAngles.y, m_fInitRotation + (m_iCurSignal*m_fRotation));
				}
				else {
					transform.eulerAngles = m_vInitAngles;
				}
			}else{
				transform.Rotate(0, 0, fDetlaAngle);
			}
		}
	}

	void initTriggerState(){
		int iCnt = m_triggerSwitch.Length;
		m_triggerState = new bool [iCnt];
		for(int i = 0; i < iCnt; i++){
			m_triggerState[i] = false;
		}
	}

	bool triggerObj(GameObject obj){
		for(int i = 0; i < m_triggerSwitch.Length; i++){
			// Only the first matching entry is toggled; an object not in the list returns false
			// and DoTrigger ignores it.
			if(m_triggerSwitch[i] == obj){
				m_triggerState[i] = !m_triggerState[i];
				return true;
			}
		}
		return false;
	}

	public void DoEnterTrigger(){}

	public void DoExitTrigger(){}

	public void DoTrigger(GameObject obj = null, TriggerInfo value = null){
		if(triggerObj(obj)){
			if(m_bTriggerOnce == false) {
				onDoTrigger();
			}
			else{
				for(int i = 0; i < m_triggerState.Length; i++){
					if(m_triggerState[i] == false){
						return;
					}
				}
				if((m_bTriggerOnce && m_bAlreadyTriggered == false) || !m_bTriggerOnce){
					m_bAlreadyTriggered = true;
					onDoTrigger();
					alreadyTriggered();
				}
			}
		}
	}

	void alreadyTriggered(){
		for(int i = 0; i < m_triggerSwitch.Length; i++){
			if(m_triggerSwitch[i] != null){
				m_triggerSwitch[i].SendMessage("alreadyTriggered", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void onDoTrigger(){
		m_fCurRotation = 0;
		float fEndAngle = 0;		// 0~360
		float fCurAngle = transform.eulerAngles.z;
		m_bCurClockWise = !m_bCurClockWise;
		m_iCurSignal = m_bCurClockWise ? -1 : 1;
		
		//----速度固定的緣故，所以用簡單的方式計算
		float fStartAngle = m_bClockwise == m_bCurClockWise ? m_fInitRotation : m_fInitRotation + (m_iInitSignal*m_fRotation);
		
		if(m_bCurClockWise) {
			// End of the turn is the start minus the swing, e.g. start 300 and swing 60 gives
			// 240; if that exceeds the current angle the distance wraps through 0.
			fEndAngle = (fStartAngle-m_fRotation)%360f;
			if(fEndAngle > fCurAngle){
				m_fNeedTurnAngles = fCurAngle + (360 - fEndAngle);
			}else{
				m_fNeedTurnAngles = Mathf.Abs(fEndAngle - fCurAngle);
			}
		}else{
			// Counterclockwise ends at start plus the swing; e.g. start 300 and swing 60 give 0,
			// and from a current angle of 300 the distance wraps to 0 + 60 = 60.
			fEndAngle = (fStartAngle+m_fRotation)%360f;
			if(fEndAngle < fCurAngle){
				m_fNeedTurnAngles = fEndAngle + (360 - fCurAngle);
			}else{
				m_fNeedTurnAngles = Mathf.Abs(fEndAngle - fCurAngle);
			}
		}
		// Keeps the distance under 360, so a full turn becomes 0 and finishes on the next frame.
		m_fNeedTurnAngles %= 360f;

		m_bTurning = true;

		playAudio(m_strDefaultAudio);
	}
}
