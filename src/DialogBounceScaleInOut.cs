/*
 * Scales a dialog in along the _BounceAnim curve and back out linearly, with the per-frame updates
 * run by the base DialogScaleInOut state machine through m_eState and m_fTimer. If the dialog is
 * hidden while still scaling in, the timer is remapped through the curve so that the linear
 * scale-out starts from the size currently on screen.
 */
using UnityEngine;

public class DialogBounceScaleInOut : DialogScaleInOut
{
    public AnimationCurve _BounceAnim;

	public override bool Visible
	{
		get { return m_eState != EState.HIDE_SCALE; }
		set
		{
			if(value == true)
			{
				this.gameObject.SetActive(true);

				if( m_eState == EState.HIDE_SCALE || m_eState == EState.SCALE_OUT )
					m_eState = EState.SCALE_IN;
			}
			else
			{
				if( m_eState == EState.ACTIVE || m_eState == EState.SCALE_IN )
				{
					if( m_eState == EState.SCALE_IN )
						m_fTimer = _BounceAnim.Evaluate(m_fTimer / _FadeInOutTime) * _FadeInOutTime;

					m_eState = EState.SCALE_OUT;
				}
			}
		}
	}
	
	protected override void UpdateScaleOut()
	{
		m_fTimer -= Time.deltaTime;
		
		if(m_fTimer > 0.0f)
		{
			SetScale(m_fTimer / _FadeInOutTime);
		}
		else
		{
			m_fTimer = 0.0f;
			SetScale(0.0f);
			m_eState = EState.HIDE_SCALE;

			if( _EvHidingEnd != null)
				_EvHidingEnd();

			this.gameObject.SetActive(false);
		}
	}
	
	protected override void UpdateScaleIn()
	{
		m_fTimer += Time.deltaTime;			
		
		if(m_fTimer < _FadeInOutTime)
		{
			SetScale(_BounceAnim.Evaluate(m_fTimer / _FadeInOutTime));
		}
		else
		{
			m_fTimer = _FadeInOutTime;
			SetScale(1.0f);
			m_eState = EState.ACTIVE;

			if( _EvShowingEnd != null)
				_EvShowingEnd();
		}
	}

	protected override void SetScale(float fScale)
	{
		m_COTransform.localScale = m_vInitScale * fScale;
	}
}
