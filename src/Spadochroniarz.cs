/*
 * Swings the object about Y between _AngleFrom and _AngleTo along _SwingCurve, and drifts _Zrenica
 * toward random points on a circle of radius _ZrenicaMaxDist around its starting local position.
 */
using UnityEngine;

public class Spadochroniarz : MonoBehaviour
{
	public AnimationCurve _SwingCurve;
	public Transform _Zrenica;
	public float _AngleFrom = -30;
	public float _AngleTo = 30;
	public float _Speed = 5;
	public float _ZrenicaSpeed = 0.01f;
	public float _ZrenicaFrequency = 2;
	public float _ZrenicaMaxDist = 0.2f;

	float m_fDelta;

	Transform m_COTransform;
	float m_fTimer=0;

	Vector3 m_vZrenicaInitPos;
	Vector3 m_vZrenicaDestPoint;
	Vector3 m_vDir;

	float m_fZrenicaTimer = 0;
	int m_nZrenicaCounter = 0;
	// Use this for initialization
	void Awake ()
	{
		m_COTransform = transform;
		m_fDelta = _AngleTo-_AngleFrom;
		m_COTransform.rotation = Quaternion.Euler(0,_AngleFrom,0);
		m_vZrenicaInitPos = _Zrenica.localPosition;
		m_vZrenicaDestPoint = m_vZrenicaInitPos;
		m_vDir = Vector3.right*_ZrenicaMaxDist;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_fTimer +=Time.deltaTime*_Speed;
		// Curve value 0 gives _AngleFrom and 1 gives _AngleTo, so with -30 and 30 a value of 0.5
		// gives 0; the timer grows without bound, so repetition comes from the curve's wrap mode.
		transform.rotation = Quaternion.Euler(0,_AngleFrom + _SwingCurve.Evaluate(m_fTimer)*m_fDelta,0);

		m_fZrenicaTimer += Time.deltaTime;
		if (m_fZrenicaTimer >= _ZrenicaFrequency){
            m_fZrenicaTimer = 0;
            m_nZrenicaCounter++;
            // A new point is picked on four intervals, and on the fifth only the counter resets,
            // so the current target is kept one extra interval.
            if (m_nZrenicaCounter <= 4)
            {
            	m_vZrenicaDestPoint = m_vZrenicaInitPos+Quaternion.Euler(0,Random.Range(0,360),0)*m_vDir;
            }
            else
            {
                m_nZrenicaCounter = 0;
            }
		}
		
		if (_Zrenica.localPosition != m_vZrenicaDestPoint)
		{
			_Zrenica.localPosition = Vector3.MoveTowards(_Zrenica.localPosition,m_vZrenicaDestPoint,_ZrenicaSpeed);
		}
	}
}
