using UnityEngine;
using System;

/// <summary>
/// Base of the dialogs that DialogManager keys by GameObject name. It shows and hides through
/// _DialogInOut (or by activating its object when there is none) and reports the ends of both to the
/// subclass and to DialogManager. A click that DialogManager routes here presses the child collider
/// under the pointer, by its object's name.
/// </summary>
public class TDialog : MonoBehaviour
{
	public DialogInOut	_DialogInOut	= null;
	public bool			_IsModal		= false;

	// Invoked by EvEndShowing, and by subclasses that replace it.
	public Action<string>	EvDialogEndShowing;
	public event Action<string>	EvDialogEndHiding;
	public event Action<string>	EvDialogDestroyed;
	//--------------------------------------------------
	public bool IsModal
	{
		get { return _IsModal; }
	}
	//--------------------------------------------------
	/// <summary>
	/// Shown and not moving in or out.
	/// </summary>
	public bool IsActive
	{
		get { return _DialogInOut ? _DialogInOut.IsActive : gameObject.activeSelf; }
	}
	//--------------------------------------------------
	public virtual bool Visible
	{
		get { return _DialogInOut ? _DialogInOut.Visible : gameObject.activeSelf; }
		set
		{
			if (_DialogInOut)
			{
				_DialogInOut.Visible = value;
			}
			else
			{
				// Without a transition, showing and hiding end at once.
				gameObject.SetActive(value);
				if (value)
					EvEndShowing();
				else
					EvEndHiding();
			}
		}
	}
	//--------------------------------------------------
	public virtual void Awake()
	{
		if (_DialogInOut)
		{
			_DialogInOut._EvShowingEnd += EvEndShowing;
			_DialogInOut._EvHidingEnd += EvEndHiding;
		}
	}
	//--------------------------------------------------
	public virtual void OnDestroy()
	{
		if (_DialogInOut)
		{
			_DialogInOut._EvShowingEnd -= EvEndShowing;
			_DialogInOut._EvHidingEnd -= EvEndHiding;
		}
		if (EvDialogDestroyed != null)
			EvDialogDestroyed(name);
	}
	//--------------------------------------------------
	public virtual void EvEndShowing()
	{
		if (EvDialogEndShowing != null)
			EvDialogEndShowing(name);
	}
	//--------------------------------------------------
	public virtual void EvEndHiding()
	{
		if (EvDialogEndHiding != null)
			EvDialogEndHiding(name);
	}
	//--------------------------------------------------
	public virtual void EvKeyESCPressed()
	{
	}
	//--------------------------------------------------
	public void EvGotFocus()
	{
	}
	//--------------------------------------------------
	public void EvLostFocus()
	{
	}
	//--------------------------------------------------
	public virtual bool EvMouseButtonDown(int nID, Vector3 vPos, Camera coCamera)
	{
		return true;
	}
	//--------------------------------------------------
	public virtual void EvMouseButtonUp(int nID, Vector3 vPos, Camera coCamera)
	{
	}
	//--------------------------------------------------
	public virtual void EvMouseButton(int nID, Vector3 vPos, Camera coCamera)
	{
	}
	//--------------------------------------------------
	/// <summary>
	/// vPos is the screen point. The nearest active child collider under it (not the dialog's own
	/// collider) is the pressed button; nothing is pressed while the dialog moves in or out.
	/// </summary>
	public void EvMouseClick(int nID, Vector3 vPos, Camera coCamera)
	{
		if (!IsActive)
			return;

		Ray rRay = coCamera.ScreenPointToRay(vPos);
		RaycastHit COHit;
		float fNearest = float.PositiveInfinity;
		Collider COButton = null;
		foreach (Collider COCollider in GetComponentsInChildren<Collider>())
		{
			if (COCollider.gameObject != gameObject && COCollider.Raycast(rRay, out COHit, fNearest))
			{
				fNearest = COHit.distance;
				COButton = COCollider;
			}
		}
		if (COButton)
			ButtonPressed(COButton.name);
	}
	//--------------------------------------------------
	protected virtual void ButtonPressed(string strName)
	{
	}
	//--------------------------------------------------
	protected GameObject GetButton(string strName)
	{
		Transform COButton = transform.FindChildRecursively(strName);
		return COButton ? COButton.gameObject : null;
	}
}
