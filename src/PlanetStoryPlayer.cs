/*
 * Shows story objects one at a time through one scene-wide instance. AddStory instantiates a story
 * under this transform and starts it at once when nothing is showing; otherwise the story joins a
 * first-in-first-out queue. A story moves from HIDE to SCALE_IN, ACTIVE and SCALE_OUT. The fade
 * animations drive the transitions by calling EvAnimEndScaleIn and EvAnimEndScaleOut through
 * PlanetStory, while Update only polls input in ACTIVE. Gameplay input is off while stories run
 * and is restored when the queue drains.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetStoryPlayer : MonoBehaviour
{
	/// <summary>
	/// Invoked by EvAnimEndScaleOut when the queue is empty.
	/// </summary>
	public	static	System.Action	EventEndStory;
	
	public 	GameObject				_BtnBackToMainMenu;
	
	public	AudioSource				_SfxStoryShow;
	public	AudioSource				_SfxStoryHide;
	public	AudioSource				_SfxStoryClick;
	
	public float		_TimeScaleInOut = 0.5f;
	
	public static PlanetStoryPlayer instance;
	
	private float		m_fTimer;

	List<GameObject>	m_vStoryQueue = new List<GameObject>();
	
	GameObject			m_GOCurrentStory;
	
	EState 				m_eState 	= EState.HIDE;
	
	private Vector3		m_vInitScale;
	
	public bool IsActive
	{
		get
		{
			if (m_eState == EState.ACTIVE)
			{
				return true;
			}
			else
			{
				return false;
			
			
			}
		}
	}
	
	void Awake()
	{
		// A second instance logs an error but still replaces the static reference.
		if (instance != null)
		{
			Debug.LogError("Juz jest instancja PlanetStoryPlayer !!!!");
		}
		
		instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_eState)
		{
		case EState.HIDE:
			break;
		case EState.SCALE_IN:
			break;
		case EState.SCALE_OUT:
			break;
		case EState.ACTIVE:
			UpdateShow();
			break;
		default:
			break;
		}
	}

	#region Update state
	/// <summary>
	/// Scales linearly up to the initial scale; e.g. 0.25 s into 0.5 gives half scale, and the
	/// timer is clamped at the end.
	/// </summary>
	private void UpdateScaleIn ()
	{
		m_fTimer += Time.deltaTime;
		
		if (m_fTimer >= _TimeScaleInOut)
		{
			m_eState = EState.ACTIVE;
			m_fTimer = _TimeScaleInOut;
		}
		
		m_GOCurrentStory.transform.localScale = m_vInitScale * (m_fTimer / _TimeScaleInOut);
	}
	
	
	private void UpdateScaleOut ()
	{
		m_fTimer -= Time.deltaTime;

		if (m_fTimer <= 0f)
		{
			m_GOCurrentStory.transform.localScale = Vector3.zero;
			Destroy(m_GOCurrentStory);
			
			m_fTimer = 0f;
			
			if (m_vStoryQueue.Count > 0)
			{
				InitNextStory();
			}
			else
			{
				m_eState = EState.HIDE;
				
				GameplayInput.IsActive = true;

                StageSelector.instance.EvEndStory();
			}
		}
		else
		{
			m_GOCurrentStory.transform.localScale = m_vInitScale * (m_fTimer / _TimeScaleInOut);
		}
	}
	
	private void UpdateShow()
	{
		// && binds tighter than ||, so a click always closes, while Escape closes only when the
		// back-to-menu button is inactive.
		if (Input.GetMouseButtonDown(0) || !_BtnBackToMainMenu.activeSelf && Input.GetKeyDown(KeyCode.Escape))
		{			
			m_eState = EState.SCALE_OUT;
			
			m_fTimer = _TimeScaleInOut;

			m_GOCurrentStory.animation.Play("PlanetStoryFadeOut");
			
			_SfxStoryClick.Play();
			_SfxStoryHide.Play();
		}
	}
	#endregion
	
	private void InitNextStory()
	{
		if (m_vStoryQueue.Count > 0)
		{
			m_GOCurrentStory = m_vStoryQueue[0];
			m_vStoryQueue.RemoveAt(0);

			m_vInitScale = m_GOCurrentStory.transform.localScale;
			
			m_eState = EState.SCALE_IN;
			
			m_GOCurrentStory.animation.Play("PlanetStoryFadeIn");
            _SfxStoryShow.Play();
		}
	}
	
	public void AddStory(GameObject goStory)
	{
		GameObject goStoryNew = Instantiate(goStory, transform.position, Quaternion.identity) as GameObject;
		goStoryNew.transform.parent = transform;

		// Input is turned off only for the first story; queued ones rely on it staying off.
		if (m_eState == EState.HIDE)
		{
			m_GOCurrentStory = goStoryNew;

			m_vInitScale = m_GOCurrentStory.transform.localScale;
			
			m_GOCurrentStory.animation.Play("PlanetStoryFadeIn");
            _SfxStoryShow.Play();

			GameplayInput.IsActive = false;
			
			m_eState = EState.SCALE_IN;
		}
		else
		{
			m_vStoryQueue.Add(goStoryNew);
		}
	}
	
	// Call from animation:
	public void EvAnimEndScaleIn()
	{
		m_eState = EState.ACTIVE;
	}
	
	public void EvAnimEndScaleOut()
	{
		// Destroy GO
		Destroy(m_GOCurrentStory);
		
		if (m_vStoryQueue.Count > 0)
		{
			InitNextStory();
		}
		else
		{
			m_eState = EState.HIDE;
			
			GameplayInput.IsActive = true;
			
			if (EventEndStory != null)
			{
				EventEndStory();
			}
		}
	}

	/// <summary>
	/// Same close steps as a click, without checking the current state.
	/// </summary>
	public void EvBtnBackPressed()
	{
        m_eState = EState.SCALE_OUT;
		
		m_fTimer = _TimeScaleInOut;
		
		m_GOCurrentStory.animation.Play("PlanetStoryFadeOut");
		
		_SfxStoryClick.Play();
		_SfxStoryHide.Play();
	}
	
	enum EState
	{
		HIDE,
		SCALE_IN,
		ACTIVE,
		SCALE_OUT
	}
	
}
