/*
 * Base for show/hide animators: by default it reports visible and active and ignores Visible
 * writes. It exposes two callbacks that subclasses raise when showing or hiding ends.
 */
using UnityEngine;

public class DialogInOut : MonoBehaviour
{
    public virtual bool Visible
    {
        get
        {
            return true;
        }
        set
        {
        }
    }
    //------------------------------------------------------
    public virtual bool IsActive
    {
        get
        {
            return true;
        }
    }
    //------------------------------------------------------
	public delegate void delegateInOutEnd();
	public delegateInOutEnd 	_EvShowingEnd;
	public delegateInOutEnd		_EvHidingEnd;
	//------------------------------------------------------
	public virtual void Reset()
	{
		print("Metoda niezdefiniowana");
	}
}
