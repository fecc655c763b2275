/*
 * Power-up button that the player drags left to fire the held power-up. A click in MODE_NORMAL
 * with a power-up set starts the drag. Releasing after more than _NumPixelsDrag pixels leftward
 * activates it through PowerUpManager and loads the next cached one. A shorter release eases the
 * button back along _AnimReturn and shows a hint for _HintActiveTime seconds. Setting
 * ActivePowerUp picks the icon's UV frame and shows or hides the object.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIButtonPowerUp")]
public class GUIButtonPowerUp : MonoBehaviour 
{
	public FastGUITextureC	 _COFastGUI;
	public AnimationCurve _AnimReturn;
	public GameObject _Hint;
	public int _NumPixelsDrag = 20;
	public float _ReturnTime = 0.5f;
	public float _HintActiveTime = 1.0f;
	
	private bool m_bButtonPressed;
	private bool m_bHintEnabled;
	private float m_fHintTimer;
	private Vector3 m_vLastPosPressed;
	private PowerUpStage m_COActivePowerUp;
	private Vector3 	 m_vInitBtnPos;
	private Transform 	 m_COTransform;
	private float m_fReturnTimer;
	private Vector3 m_vReturnDir;
	private Vector3 m_vLastMousePos;
	
	public PowerUpStage ActivePowerUp
	{
		get 
		{
			return m_COActivePowerUp;
		}
		set 
		{ 
			m_COActivePowerUp = value;
			// A null power-up deactivates the GameObject, which also stops Update until a new one
			// is set.
			if(m_COActivePowerUp != null)
			{
				Visible = true;
				SetPowerUp(m_COActivePowerUp.PowerUpType);
			}else
			{	
				Visible = false;
			}
		}
	}
	
	void Awake()
	{
		m_COTransform = transform;
		m_vInitBtnPos = m_COTransform.localPosition;
		Visible = false;
	}

	public void EvClick()
	{		
		if(Level.instance.StageState == Level.EGameState.MODE_NORMAL && m_COActivePowerUp != null)
		{
			m_bButtonPressed = true;
			
			m_vLastPosPressed = Input.mousePosition;
			m_vLastMousePos = m_vLastPosPressed;
		}
	}
	
	public void SetPowerUp(PowerUpStage.EPowerUp eCurrPowerUp)
	{
		SetPowerUp(eCurrPowerUp, _COFastGUI);
	}
	
	public void SetPowerUp(PowerUpStage.EPowerUp ePowerUp, FastGUITextureC coFastGUI)
	{
		switch(ePowerUp)
		{
		// Each rectangle is 0.09375 wide and 0.1875 tall in UV units, given top-left to
		// bottom-right with y downward, as FastGUITextureC flips it.
		case PowerUpStage.EPowerUp.EARTHQUAKE:
			coFastGUI.UvStart = new Vector2(0.625f, 0.5f);
			coFastGUI.UvEnd = new Vector2(0.71875f, 0.6875f);
			break;
		case PowerUpStage.EPowerUp.MONEY_RAIN:
			coFastGUI.UvStart = new Vector2(0.71875f, 0.5f);
			coFastGUI.UvEnd = new Vector2(0.8125f, 0.6875f);
			break;		
		case PowerUpStage.EPowerUp.UPGRADE_ALL_TOWERS:
			coFastGUI.UvStart = new Vector2(0.625f, 0.6875f);
			coFastGUI.UvEnd = new Vector2(0.71875f, 0.875f);
			break;		
		case PowerUpStage.EPowerUp.METEOR_SHOWER:
			coFastGUI.UvStart = new Vector2(0.71875f, 0.6875f);
			coFastGUI.UvEnd = new Vector2(0.8125f, 0.875f);
			break;		
		case PowerUpStage.EPowerUp.SLOW_CLOUD:
			coFastGUI.UvStart = new Vector2(0.8125f, 0.5f);
			coFastGUI.UvEnd = new Vector2(0.90625f, 0.6875f);
			break;		
		case PowerUpStage.EPowerUp.STORM_CLOUD:
			coFastGUI.UvStart = new Vector2(0.8125f, 0.6875f);
			coFastGUI.UvEnd = new Vector2(0.90625f, 0.875f);
			break;		
		case PowerUpStage.EPowerUp.MONSTER_CRASHER:
			coFastGUI.UvStart = new Vector2(0.90625f, 0.6875f);
			coFastGUI.UvEnd = new Vector2(1, 0.875f);
			break;		
		case PowerUpStage.EPowerUp.TORNADO:
			coFastGUI.UvStart = new Vector2(0.90625f, 0.5f);
			coFastGUI.UvEnd = new Vector2(1, 0.6875f);
			break;
		default:
				// Unhandled types log an error and get a zero-size rectangle, so all four corners
				// sample the same texel.
				UnityEngine.Debug.LogError("Power Up nie jest obsluzony - "+ePowerUp);
			coFastGUI.UvStart = new Vector2();
			coFastGUI.UvEnd = new Vector2();
			break;
		}
		coFastGUI.UpdateUVs();
	}
	
	public bool Visible
	{
		get 
		{
			return this.gameObject.activeSelf;
		}
		set
		{
			this.gameObject.SetActive(value);
			
			// The hint hides with the button but never shows with it; only a short drag shows it.
			if(value == false)
				_Hint.SetActive(value);
		}
	}
	
	void Update()
	{
		if(m_bHintEnabled)
		{
			m_fHintTimer += Time.deltaTime;
			if(m_fHintTimer >= _HintActiveTime)
			{
				_Hint.SetActive(false);
				m_bHintEnabled = false;
				m_fHintTimer = 0.0f;
			}
		}
		if(m_bButtonPressed)
		{
			UpdatePressed();
		}else
		{
			if(m_fReturnTimer > 0.0f)
			{
				m_fReturnTimer -= Time.deltaTime;
				if(m_fReturnTimer > 0.0f)
				{	
					// Here m_vLastPosPressed holds the release localPosition, not the mouse
					// position EvClick stored; with _ReturnTime 0.5 and 0.125 left, the curve is
					// evaluated at 0.75.
					m_COTransform.localPosition = m_vLastPosPressed + m_vReturnDir * _AnimReturn.Evaluate(1.0f-(m_fReturnTimer/_ReturnTime));
				}else
				{
					m_COTransform.localPosition = m_vInitBtnPos;
				}
			}	
		}
	}

	void UpdatePressed()
	{
		// Entering TUTORIAL mid-drag cancels the drag and snaps the button home without activating
		// anything.
		if(Level.instance.StageState == Level.EGameState.TUTORIAL)
		{
			m_bButtonPressed = false;
			m_COTransform.localPosition = m_vInitBtnPos;
			m_fReturnTimer = 0.0f;
		}		
		else if(Input.GetMouseButtonUp(0))
		{
			m_bButtonPressed = false;
			// Only leftward travel counts: pressed at x 300 and released at x 270 gives 30, above
			// 20, and fires; releasing at 290 or further right sends the button back.
			if(m_vLastPosPressed.x - Input.mousePosition.x > _NumPixelsDrag)
			{
				TSingleton<PowerUpManager>.singleton.ActivatePowerUp(m_COActivePowerUp);
				ActivePowerUp = TSingleton<PowerUpManager>.singleton.GetCashedPowerUp();
				m_COTransform.localPosition = m_vInitBtnPos;
				m_fReturnTimer = 0.0f;
			}else
			{
				m_vLastPosPressed = m_COTransform.localPosition;
				m_vReturnDir = m_vInitBtnPos - m_vLastPosPressed;
				m_fReturnTimer = _ReturnTime;
				m_fHintTimer = 0.0f;
				m_bHintEnabled = true;
				_Hint.SetActive(true);
			}
		}
		else if(Input.GetMouseButton(0))
		{
			// The button follows the pointer by the world-space difference between this frame's
			// and last frame's mouse positions, both projected through Camera.allCameras[1].
			Vector3 diff = Camera.allCameras[1].ScreenToWorldPoint(Input.mousePosition) - Camera.allCameras[1].ScreenToWorldPoint(m_vLastMousePos);

			m_COTransform.position += diff;
			m_vLastMousePos = Input.mousePosition;
		}
	}
}
