using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the engine's touches (or the mouse, as touch 0, when there are none) into the game's input:
/// static events for gameplay, and presses, drags, releases and the back key for the scene's
/// DialogManager. Nothing is reported while IsActive is false.
/// </summary>
[AddComponentMenu("Scripts/Inne/GameInput")]
public class GameInput : MonoBehaviour
{
	public static event Action<int> EventTouchDown;
	public static event Action<int> EventTouchPressed;
	public static event Action EventBtnBackPressed;

	/// <summary>
	/// A release counts as a click on a dialog when the touch moved less than this many pixels.
	/// </summary>
	public float _ClickMaxMove = 20.0f;

	private static bool m_bIsActive = true;
	private static Vector3 m_vMouseDelta;
	private Vector3 m_vLastMousePos;
	private Dictionary<int, Vector3> m_vDownPos = new Dictionary<int, Vector3>();
	private DialogManager m_CODialogManager;

	public static bool IsActive
	{
		get { return m_bIsActive; }
		set { m_bIsActive = value; }
	}

	/// <summary>
	/// Screen position of the touch with this id.
	/// </summary>
	public static Vector3 GetPosition(int nID)
	{
		if (Input.touchCount > 0)
			return InputExtension.GetTouchPosition(InputExtension.GetTouchIndex(nID));
		return Input.mousePosition;
	}

	/// <summary>
	/// Screen movement of the touch with this id since the last frame.
	/// </summary>
	public static Vector3 DeltaPosition(int nID)
	{
		if (Input.touchCount > 0)
			return Input.touches[InputExtension.GetTouchIndex(nID)].deltaPosition;
		return m_vMouseDelta;
	}

	public static bool GetMouseButtonUp(int nID)
	{
		if (Input.touchCount > 0)
			return m_bIsActive && InputExtension.GetTouchUp(InputExtension.GetTouchIndex(nID));
		return m_bIsActive && Input.GetMouseButtonUp(nID);
	}

	void Update()
	{
		Vector3 vMouse = Input.mousePosition;
		m_vMouseDelta = Input.GetMouseButtonDown(0) ? Vector3.zero : vMouse - m_vLastMousePos;
		m_vLastMousePos = vMouse;

		if (!m_bIsActive)
			return;

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				switch (touch.phase)
				{
				case TouchPhase.Began:
					TouchDown(touch.fingerId, touch.position);
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					TouchPressed(touch.fingerId, touch.position);
					break;
				default:
					TouchUp(touch.fingerId, touch.position);
					break;
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
				TouchDown(0, vMouse);
			else if (Input.GetMouseButton(0))
				TouchPressed(0, vMouse);
			if (Input.GetMouseButtonUp(0))
				TouchUp(0, vMouse);
		}

		// On the key's down frame, so a dialog opened by it does not also see the key's release.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GetDialogManager())
				m_CODialogManager.EvKeyBackPressed();
			// A stage's confirmation takes Back as its NO alone.
			if (EventBtnBackPressed != null && !(GUICamera.instance && GUICamera.instance.IsDialogConfirmVisible()))
				EventBtnBackPressed();
		}
	}

	/// <summary>
	/// The scene's DialogManager, looked up again after a scene change; none in a scene without
	/// dialogs.
	/// </summary>
	DialogManager GetDialogManager()
	{
		if (!m_CODialogManager)
			m_CODialogManager = FindObjectOfType(typeof(DialogManager)) as DialogManager;
		return m_CODialogManager;
	}

	void TouchDown(int nID, Vector3 vPos)
	{
		m_vDownPos[nID] = vPos;
		if (GetDialogManager() && m_CODialogManager.NumOpenedDialogs > 0)
			m_CODialogManager.EvMouseButtonDown(nID, vPos);
		if (EventTouchDown != null)
			EventTouchDown(nID);
	}

	void TouchPressed(int nID, Vector3 vPos)
	{
		if (GetDialogManager())
			m_CODialogManager.EvMouseButton(nID, vPos);
		if (EventTouchPressed != null)
			EventTouchPressed(nID);
	}

	void TouchUp(int nID, Vector3 vPos)
	{
		Vector3 vDownPos;
		bool bClicked = m_vDownPos.TryGetValue(nID, out vDownPos) && Vector3.Distance(vDownPos, vPos) < _ClickMaxMove;
		m_vDownPos.Remove(nID);
		if (GetDialogManager())
			m_CODialogManager.EvMouseButtonUp(nID, vPos, bClicked);
	}
}
