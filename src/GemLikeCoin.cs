/*
 * Throws a coin out of a boss and animates its fall, step by step on the logic tick. Activate
 * places it at the boss and picks a throw direction through SetSplineDir. LogicUpdate then runs
 * the state held in m_PrivateData: UpdateFly moves it during STATE_FADE_IN, UpdateActive raises
 * EventFlyLikeGemEnded and disables the component, and UpdateScaleOut shrinks it. All motion state
 * sits in one serializable object, so Save and LoadCoin store and restore it whole.
 */
using UnityEngine;

// Monetke przypisujemy na sztyno do ruchu
[AddComponentMenu("Scripts/Inne/GemLikeCoin")]
public class GemLikeCoin : MonoBehaviour
{
	#region Public Members

	/// <summary>
	/// Raised once per Activate, because UpdateActive disables the component right after firing it
	/// and LogicUpdate skips disabled coins.
	/// </summary>
	public System.Action EventFlyLikeGemEnded;

	public float ActiveTime = 10.0f;
	
	public float MinThrowDist = 0.25f;
	public float MaxThrowDist = 0.4f;

	/// <summary>
	/// UpdateFly derives progress t from the remaining timer divided by this value, and each bounce
	/// resets the timer to it.
	/// </summary>
	public float FlyTime = 1.0f;
	public float _MaxFlyTime = 1.0f;
	public float FlyAmplitude = 2.0f;

	/// <summary>
	/// Length of the first bounce. After each flight it is multiplied by DampingFallDist, and
	/// another bounce follows only while the result is at least MinFallDist. With the defaults,
	/// 0.05 × 0.9 = 0.045 is below 0.2, so the coin lands without bouncing.
	/// </summary>
	public float FallDist = 0.05f;
	public float DampingFallDist = 0.9f;
	public float MinFallDist = 0.2f;

	public int _ShadowSpriteId = 24;

	public float _OffsetFromBottomScreen= 1.5f;

	public float _ScaleOutTime = 0.5f;
	#endregion

	#region Private Members

	/// <summary>
	/// Serializable so JellyPrefs can save and reload the whole flight state as one object.
	/// </summary>
	[System.Serializable]
	public class PrivateData
	{
		public Vector3 m_vVecUp = Vector3.up;
		public Vector3 m_vVecUpShadow = Vector3.up;
		public Vector3 m_vVecShadow = new Vector3(1.0f, 0.0f, -1.0f);
		
		public float m_fFlyTimer = 0.0f;
		public float m_fCurrFallDist;
		public float m_fCurrFlyAmplitude;
		public float m_fScaleOutTime = 0.0f;
		public float m_fCoinScale = 1.0f;
		public Vector3 m_vBottomRightlevelBound;
		public Vector3 m_vFIDestPos=new Vector3();
		public Vector3 m_vFIStartPos=new Vector3();
		public Vector3 m_vPosition;
		
		public float m_ActiveTime = 10.0f;
		public ECoinState m_eCoinState;
		
	}

	private PrivateData m_PrivateData = new PrivateData();


	private Vector3 m_vBasicScale;
	private Transform m_COTransform;

	#endregion

	public bool IsActive
	{
		get { return m_PrivateData.m_eCoinState == ECoinState.STATE_ACTIVE; }
	}
	
	public enum ECoinState
	{
		STATE_FADE_IN=0, // po wyrzuceniu z bossa
		STATE_ACTIVE  =1, // animacja otaczajaca nas w karuzele, w momencie, gdy jestesmy aktywne,
		SCALE_OUT=2,
	}

	void Awake()
	{
		m_COTransform = transform;
		m_vBasicScale = m_COTransform.localScale;
	}

	void Start ()
	{
		// The flight ends early once the coin's z drops below this bound, which is shifted up by
		// _OffsetFromBottomScreen.
		m_PrivateData.m_vBottomRightlevelBound = Level.instance.RightBottomScreenBound;
		m_PrivateData.m_vBottomRightlevelBound.z += _OffsetFromBottomScreen;
		
		// OnDestroy removes this handler, so a destroyed coin is no longer called.
		LogicManager.EventLogicUpdate += LogicUpdate;
	}
	
	void OnDestroy()
	{
		LogicManager.EventLogicUpdate -= LogicUpdate;
	}

	void LogicUpdate()
	{
		// w wypadku, gdy mnoe to gem nie aktywowany, nie usuwamy
		if(!enabled)
			return;

		if(Level.instance.StageState == Level.EGameState.MODE_NORMAL ||
			Level.instance.StageState == Level.EGameState.END_GAME)
		{
			switch(m_PrivateData.m_eCoinState)
			{
			case ECoinState.STATE_FADE_IN:
				UpdateFly();
				break;
			case ECoinState.STATE_ACTIVE:
				UpdateActive();
				break;
			case ECoinState.SCALE_OUT:
				UpdateScaleOut();
				break;
			}
		}
		
		// Runs in every game state, so the transform always follows m_vPosition, including a
		// position restored by LoadCoin.
		m_COTransform.position = m_PrivateData.m_vPosition;
		HelperClass.instance.CalcPosY(m_COTransform);
	}

	void DrawShadow()
	{
		if(m_PrivateData.m_fFlyTimer <= 0.0f)
		{
			SpriteManager.instance.DrawSpriteTS(m_PrivateData.m_vPosition + m_PrivateData.m_vVecUpShadow, m_PrivateData.m_fCoinScale, 1.0f, _ShadowSpriteId);
		}
		else
		{
			float t = 1.0f - (m_PrivateData.m_fFlyTimer/ FlyTime);

			float fPosFromNormal = m_PrivateData.m_fCurrFlyAmplitude * Mathf.Sin(Mathf.PI * t);

			SpriteManager.instance.DrawSpriteTS(m_PrivateData.m_vPosition + m_PrivateData.m_vVecUpShadow + m_PrivateData.m_vVecShadow*fPosFromNormal, m_PrivateData.m_fCoinScale, 1.0f, _ShadowSpriteId);

		}
	}

	void UpdateFly()
	{
		// Update timer
		if(m_PrivateData.m_fFlyTimer > 0.0f)
		{
			// Position is start + dest·t plus an arc along +z of amplitude·sin(πt), which leaves
			// the straight line and returns to it. With FlyTime 1 and 0.5 s left, t = 0.5: halfway
			// along dest, at full amplitude.
			m_PrivateData.m_fFlyTimer -= LogicManager.deltaTime;
		
			// update position wrt flytime
			if(m_PrivateData.m_fFlyTimer > 0.0f)
			{
				// Teraz u¿ywamy sinusa, zaczynajac od wartosci 180stopni, ¿eby startowalo od 0, a konczylo na 1
				// tylko wtedy dostaniemy latanie monety po lini prostej.

				float t = 1.0f - (m_PrivateData.m_fFlyTimer/ FlyTime);

				// ustawiamy pozycje - zakladamy ze dist ma wartosc 1.0f , czyli dt = t
                m_PrivateData.m_vPosition = m_PrivateData.m_vFIStartPos + m_PrivateData.m_vFIDestPos * t + Vector3.forward * m_PrivateData.m_fCurrFlyAmplitude * Mathf.Sin(Mathf.PI * t);
				
				// ustawiamy maks dosieg na Z, niby znika pod 
				if(m_PrivateData.m_vPosition.z < m_PrivateData.m_vBottomRightlevelBound.z)
				{
					m_PrivateData.m_fFlyTimer = 0.0f;
					m_PrivateData.m_eCoinState = ECoinState.STATE_ACTIVE;
				}
			}
			else // gdy secs<0, ustawiamy maksymalna pozycje
			{
				m_PrivateData.m_fFlyTimer = 0.0f;// ustawiamy 0.0f
                // Snaps to the exact end point, since the last tick overshoots the timer.
                m_PrivateData.m_vPosition = m_PrivateData.m_vFIStartPos + m_PrivateData.m_vFIDestPos;
				m_PrivateData.m_eCoinState = ECoinState.STATE_ACTIVE;
				
				// Only the bounce length is always damped; the amplitude is damped by the same
				// factor only when another bounce follows.
				m_PrivateData.m_fCurrFallDist *= DampingFallDist;
				if(m_PrivateData.m_fCurrFallDist >= MinFallDist)
				{
					m_PrivateData.m_fCurrFlyAmplitude *= DampingFallDist;
					
					
					m_PrivateData.m_vFIStartPos = m_PrivateData.m_vPosition;
					
					if(Random.value > 0.5f)
					{
						// The bounce goes along a diagonal toward -z, to the left or right at
						// random, with its length set to the current fall distance.
						m_PrivateData.m_vFIDestPos = new Vector3(1.0f, 0.0f, -1.0f);
					}
					else
					{
						m_PrivateData.m_vFIDestPos = new Vector3(-1.0f, 0.0f, -1.0f);
					}							
					
					m_PrivateData.m_vFIDestPos.Normalize();
					m_PrivateData.m_vFIDestPos *= m_PrivateData.m_fCurrFallDist;
					
					// przywracamy timer lotu po odbiciu
					m_PrivateData.m_fFlyTimer = FlyTime;
					m_PrivateData.m_eCoinState = ECoinState.STATE_FADE_IN;
				}
			}
		}
	}

	void UpdateActive()
	{
		if(EventFlyLikeGemEnded != null) // wysylamy fakt, ze wyrzucilismy monete
			EventFlyLikeGemEnded();

        // Disabling stops further ticks, so the event fires only once.
        enabled = false;
	}
	
	
	void UpdateScaleOut()
	{
		// Scale shrinks linearly. With _ScaleOutTime 0.5 and 0.25 left, the coin is at half its
		// basic scale.
		m_PrivateData.m_fScaleOutTime -= Time.deltaTime; // nie zmieniamy tego, bo to i tak UI i ma byc niezalezne od tego choleznego czasu
		
		if(m_PrivateData.m_fScaleOutTime > 0.0f)
		{
			m_COTransform.localScale = m_vBasicScale * (m_PrivateData.m_fScaleOutTime / _ScaleOutTime);
		}
		else
		{
			m_COTransform.localScale = Vector3.zero;
			enabled = false;
		}
		
	}

	/// <summary>
	/// Picks a throw direction perpendicular to the path in the XZ plane. Below the bound it takes
	/// the perpendicular with non-negative z, so direction (1,0,0) gives (0,0,1). Above the bound
	/// the side is random. The result gets a random length and a random turn of up to 45° either
	/// way.
	/// </summary>
	public void SetSplineDir(Vector3 vSplineDir)
	{
        vSplineDir.y = 0.0f;

		if(m_PrivateData.m_vPosition.z > m_PrivateData.m_vBottomRightlevelBound.z)
		{
			if(Random.value >= 0.5f)
			{
				m_PrivateData.m_vFIDestPos.x = -vSplineDir.z;
				m_PrivateData.m_vFIDestPos.z = vSplineDir.x;
			}
			else
			{
				m_PrivateData.m_vFIDestPos.x = vSplineDir.z;
				m_PrivateData.m_vFIDestPos.z = -vSplineDir.x;
			}
		}
		else if(vSplineDir.x <= 0.0f)
		{
			m_PrivateData.m_vFIDestPos.x = vSplineDir.z;
			m_PrivateData.m_vFIDestPos.z = -vSplineDir.x;
		}
		else
		{
			m_PrivateData.m_vFIDestPos.x = -vSplineDir.z;
			m_PrivateData.m_vFIDestPos.z = vSplineDir.x;
		}
		
		

		m_PrivateData.m_vFIDestPos.Normalize();
		m_PrivateData.m_vFIDestPos *= Random.Range(MinThrowDist, MaxThrowDist);
		
		m_PrivateData.m_vFIDestPos = Quaternion.Euler(0.0f, Random.Range(-45.0f, 45.0f), 0.0f) * m_PrivateData.m_vFIDestPos;
		m_PrivateData.m_vFIDestPos.y = 0.0f;
	}

	public void EvMouseLBClick()
	{
	}

	public void Activate(MonsterBoss boss)
	{
		enabled = true;
		
		// update
		m_PrivateData.m_eCoinState = ECoinState.STATE_FADE_IN;
		
		m_COTransform.localScale = Vector3.zero;
		
		// ustawiamy poczatkowe wlasnosci gema
		m_COTransform.position = boss.transform.position;
		m_PrivateData.m_vPosition = m_COTransform.position;
		m_PrivateData.m_fFlyTimer = Random.Range(FlyTime, _MaxFlyTime);
		m_PrivateData.m_vFIStartPos = m_COTransform.position; // przy okazji
		
		m_PrivateData.m_ActiveTime = ActiveTime;
		
		m_PrivateData.m_fCurrFallDist = FallDist;
		m_PrivateData.m_fCurrFlyAmplitude = FlyAmplitude;
		
		// Samples the path 0.05 on each side of the boss, clamped at 0. m_vPosition is set first
		// because SetSplineDir compares it with the bound.
		float splinePos = boss.SplinePos - 0.05f;
		if(splinePos < 0.0f)
			splinePos = 0.0f;
		
		float splinePosEnd = boss.SplinePos + 0.05f;
		
		Vector3 vSplineDir = boss.Spline.GetPosition(splinePosEnd) - boss.Spline.GetPosition(splinePos);
		SetSplineDir(vSplineDir);
	}
	
	public void Save(string strCoinName)
	{
		JellyPrefs.SaveObject(strCoinName, m_PrivateData);
	}
	
	public void LoadCoin(string strCoinName)
	{
		// Replaces the whole state object, then moves the transform at once rather than on the
		// next tick.
		m_PrivateData = JellyPrefs.LoadObject(strCoinName, typeof(PrivateData)) as PrivateData;
		m_COTransform.position = m_PrivateData.m_vPosition;
	}
}
