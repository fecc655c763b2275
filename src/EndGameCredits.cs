/*
 * Runs an end-game credits scroll. Start sets the active flag and resets the scroll to zero. After
 * that, each frame in which the left button is not held advances the child KineticScroll by
 * AutoScrollSpeed per second and wraps it to zero at MaxScroll. Mouse events from the dialog base
 * go to _Scroll, whose UpdateScroll runs every frame after the auto-advance.
 */
using UnityEngine;

[RequireComponent(typeof(KineticScroll))]
[AddComponentMenu("Scripts/GUI/End Game Credits")]
public class EndGameCredits : TDialog
{
	public KineticScroll _Scroll;
	
	private bool m_bDragObj = false;
	private bool m_bActive = false;
	private KineticScroll m_COKineticScroll = null;
	
	public float AutoScrollSpeed = 0.05f;
	
	public override void Awake()
	{
		// Found on this object or its children, so it may be a different instance from the
		// serialized _Scroll that receives input and UpdateScroll.
		m_COKineticScroll = base.gameObject.GetComponentInChildren<KineticScroll>();
	}

	void Start()
	{
		OnActivate();
	}
	
	void Update()
	{
		if(m_bDragObj == true)
		{
			if(Input.GetMouseButtonUp(0) == true)
				m_bDragObj = false;
		}

		RaycastHit coHit;
		if(m_bActive == true && Input.GetMouseButtonDown(0) && collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),
			out coHit, Mathf.Infinity) == true)
		{
			m_bDragObj = true;
		}
		
		if(m_bActive == true && Input.GetMouseButton(0) == false)
		{
			// With speed 0.05 at 60 fps each frame adds about 0.00083, so covering a MaxScroll of
			// 1 takes 20 seconds.
			m_COKineticScroll.CurrentScroll += AutoScrollSpeed * Time.deltaTime;
			if(m_COKineticScroll.CurrentScroll >= m_COKineticScroll.MaxScroll)
				m_COKineticScroll.CurrentScroll = 0.0f;
		}
		
		_Scroll.UpdateScroll();
	}
	
	
	void Restart()
	{
		m_COKineticScroll.CurrentScroll = 0.0f;
	}
	
	void OnActivate()
	{
		m_bActive = true;
		Restart();
	}
	
	public override bool EvMouseButtonDown (int nID, Vector3 vPos, Camera coCamera)
	{
		_Scroll.EvBtnDown(nID);
		return false;
	}
	
	public override void EvMouseButtonUp (int nID, Vector3 vPos, Camera coCamera)
	{
		_Scroll.EvBtnUp(nID);
	}
	
	public override void EvMouseButton (int nID, Vector3 vPos, Camera coCamera)
	{
		_Scroll.EvBtnPressed(nID);
	}
	
	System.Collections.IEnumerator WaitSecs(float secs)
	{
		yield return new WaitForSeconds(secs);
	}
}
