/*
 * A collectible power-up dropped onto the stage. It is thrown sideways in an arc, then drifts
 * toward lower z in small diagonal steps until it leaves the coin area or passes the lower screen
 * bound, and it can be clicked to fly into the gem pool. Start subscribes LogicUpdate and
 * DrawLogic to LogicManager's static events. LogicUpdate advances a small state machine, while
 * DrawLogic places the transform above the logical position m_vPosition and draws a shadow sprite.
 * Shrinking is handed to ScaleObjToZero: the transform copies its Scale on each draw, and its
 * disabling ends a fade. Save and LoadPowerUp persist the motion state under keys prefixed by a
 * name the caller gives.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[RequireComponent(typeof(ScaleObjFromZero))]
[RequireComponent(typeof(ScaleObjToZero))]
[AddComponentMenu("Scripts/Power Up's/Template")]
public class PowerUpStage : MonoBehaviour
{
    /// <summary>
    /// Type tag read through PowerUpType. It stays NONE on this base class; subclasses assign their
    /// value after base.Start returns.
    /// </summary>
    public enum EPowerUp
    {
        NONE,
        EARTHQUAKE,
        MONEY_RAIN,
        UPGRADE_ALL_TOWERS,
        METEOR_SHOWER,
        SLOW_CLOUD,
        STORM_CLOUD,
        MONSTER_CRASHER,
        TORNADO,
    }

    /// <summary>
    /// FADE_IN covers the first throw and ACTIVE the slow drift. FADE_OUT shrinks a lost power-up
    /// in place, and FADE_OUT_TO_POOL shrinks a picked-up one while it moves to the gem pool.
    /// IN_THE_POOL does nothing.
    /// </summary>
    protected enum EPowerUpState 
    {
        STATE_FADE_IN,
        STATE_ACTIVE,
        STATE_FADE_OUT,
        STATE_FADE_OUT_TO_POOL,
        IN_THE_POOL,
    }

    /// <summary>
    /// Sprite whose UVs Start writes into this object's mesh.
    /// </summary>
    public int _SpriteId = 0;

    protected EPowerUp m_ePowerUpType = EPowerUp.NONE;

    protected float m_fBlendSpeed = 0.0f;

    /// <summary>
    /// Counts down from FlyTime for each arc. UpdateFly and DrawShadow both take the arc progress
    /// from it, and at zero or below UpdateFly moves nothing.
    /// </summary>
    protected float m_fFlyTimer = default(float);
    protected float m_fBlend = 1.0f;

    protected float m_fCurrFallDist = default(float);
    protected float m_fCurrFlyAmplitude = default(float);

    /// <summary>
    /// Offset of the current arc, added to m_vFIStartPos; it is not an absolute position.
    /// SetSplineDir sets it for the throw and UpdateFly sets it for each drift step.
    /// </summary>
    protected Vector3 m_vFIDestPos = new Vector3();
    protected Vector3 m_vFIStartPos = new Vector3();
    /// <summary>
    /// Velocity in units per second toward the gem pool. It is set on click and applied only in
    /// STATE_FADE_OUT_TO_POOL.
    /// </summary>
    protected Vector3 m_vSpeedDir = new Vector3();
    /// <summary>
    /// Lifts added to m_vPosition when the object and its shadow are drawn. Start scales them, so
    /// they only have their final length after Start.
    /// </summary>
    protected Vector3 m_vVecUp = Vector3.up;
    protected Vector3 m_vVecUpShadow = Vector3.up;

    protected Vector2 m_vScreenPos = Vector2.zero;
    protected Vector2 m_vIconPos = new Vector2(10.0f,10.0f);

    /// <summary>
    /// Range of the random throw length picked in SetSplineDir.
    /// </summary>
    public float MinThrowDist = 0.25f;
    public float MaxThrowDist = 0.4f;
    /// <summary>
    /// FlyTime is the length of each arc in LogicManager.deltaTime units. FlyAmplitude is the peak
    /// bulge of the first arc along world +z, and FallDist is both the length and the bulge of each
    /// later drift step.
    /// </summary>
    public float FlyTime      = 1.0f;
    public float FlyAmplitude = 2.0f;
    public float FallDist     = 0.05f;
    public int _ShadowSpriteId = 26;

    protected bool m_bBlendIn = default(bool);

    protected EPowerUpState m_ePowerUpState = default(EPowerUpState);

    protected ScaleObjFromZero m_COScaleObjFromZero;
    protected ScaleObjToZero m_COScaleObjToZero;

    /// <summary>
    /// World z below which an active power-up counts as lost.
    /// </summary>
    protected float m_fMaxZ = default(float);

    /// <summary>
    /// Gates both LogicUpdate and DrawLogic. It turns true at the end of Start and false once a
    /// fade finishes, because the LogicManager subscriptions stay until OnDestroy and would still
    /// call into the deactivated object.
    /// </summary>
    private bool m_bCanUpdate = false;

    protected Transform m_COTransform;
    /// <summary>
    /// Logical ground position; the rendered transform sits at this plus m_vVecUp.
    /// </summary>
    protected Vector3 m_vPosition;
    protected Mesh m_Mesh;
    /// <summary>
    /// Direction in which the shadow slides while the object rises; Start normalizes it.
    /// </summary>
    private Vector3 m_vVecShadow = new Vector3(1.0f,0.0f,-1.0f);

    #region EVENTS

    public delegate void delegateEvPowerUp(PowerUpStage coPowerUp);

    /// <summary>
    /// These are static, so subscribers hear about every instance, and each call passes the
    /// power-up concerned. Lost fires when an active power-up drifts out; Created fires at the end
    /// of Start.
    /// </summary>
    public static event delegateEvPowerUp EventPowerUpLost;
    public static event delegateEvPowerUp EventPowerUpCreated;

    public EPowerUp PowerUpType
    {
        get
        {
            return m_ePowerUpType;
        }
    }

    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// Empty hook for subclasses; setup and events begin in Start.
    /// </summary>
    public virtual void Awake()
	{
	}

    public virtual void Start()
    {
        // create safe copy of mesh
        MeshFilter coMeshFilter = GetComponent<MeshFilter>();
        // Writes this sprite's UVs into the per-object mesh before caching it, so each instance
        // shows its own _SpriteId.
        coMeshFilter.mesh.uv = SpriteManager.instance.GetUV(_SpriteId);
        m_Mesh = coMeshFilter.mesh;

        m_COTransform = transform;
        m_vPosition = m_COTransform.position;

        if (!m_COScaleObjFromZero)
            m_COScaleObjFromZero = GetComponentInChildren<ScaleObjFromZero>();

        if (!m_COScaleObjToZero)
            m_COScaleObjToZero = GetComponentInChildren<ScaleObjToZero>();

        // Starts invisible at zero scale, and the shrink component stays off until a fade begins.
        m_COScaleObjToZero.enabled = false;
        m_COTransform.localScale = Vector3.zero;

        m_fFlyTimer = FlyTime;

        m_vFIStartPos = m_vPosition;
        m_fCurrFallDist = FallDist;
        m_fCurrFlyAmplitude = FlyAmplitude;

        // The object is lifted by TOW_DEF_MAX_Y + TOW_DEF_MIN_Y, and its shadow by TOW_DEF_MAX_Y
        // plus half of TOW_DEF_MIN_Y.
        m_vVecUp *= HelperClass.instance.TOW_DEF_MAX_Y + HelperClass.instance.TOW_DEF_MIN_Y;
        m_vVecUpShadow *= HelperClass.instance.TOW_DEF_MAX_Y + HelperClass.instance.TOW_DEF_MIN_Y / 2f;

        m_vVecShadow.Normalize();

        SoundManager.instance.PlaySound(SoundManager.ESoundID.STAGE_POWERUP_DROP);

        m_fMaxZ = Level.instance.RightBottomScreenBound.z;

        // Updates are enabled before subscribing, so the very first event already does work.
        m_bCanUpdate = true;

        LogicManager.EventLogicUpdate += LogicUpdate;
        LogicManager.EventLogicDraw += DrawLogic;

        if (EventPowerUpCreated != null)
            EventPowerUpCreated(this);
    }

    /// <summary>
    /// Unsubscribes from the static LogicManager events, which would otherwise keep invoking this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        LogicManager.EventLogicUpdate -= LogicUpdate;
        LogicManager.EventLogicDraw -= DrawLogic;
        // A mesh handed out by MeshFilter.mesh is not freed with the GameObject, so the per-object
        // copy is destroyed here.
        Destroy(m_Mesh);
    }

    #endregion

    #region PRIVATE_METHODS

    /// <summary>
    /// Advances the state machine only in MODE_NORMAL, so any other game state freezes every
    /// power-up in place. Drawing goes on regardless.
    /// </summary>
    void LogicUpdate()
    {
        if (m_bCanUpdate)
        {
            if (Level.instance.StageState == Level.EGameState.MODE_NORMAL)
            {
                switch (m_ePowerUpState)
                {
                    case EPowerUpState.STATE_FADE_IN:
                        {
                            UpdateFly();
                            break;
                        }
                    case EPowerUpState.STATE_ACTIVE:
                        {
                            UpdateActive();
                            break;
                        }
                    case EPowerUpState.STATE_FADE_OUT:
                        {
                            UpdateFadeOut();
                            break;
                        }
                    // Shares UpdateFadeOut with STATE_FADE_OUT; that method branches on the state
                    // to add movement and the pool return.
                    case EPowerUpState.STATE_FADE_OUT_TO_POOL:
                        {
                            UpdateFadeOut();
                            break;
                        }
                    case EPowerUpState.IN_THE_POOL:
                        {
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Copies the shrink component's uniform Scale, comparing x only, and places the transform
    /// m_vVecUp above the logical position.
    /// </summary>
    void DrawLogic()
    {
        if (m_bCanUpdate)
        {
            if (m_COTransform.localScale.x != m_COScaleObjToZero.Scale)
                m_COTransform.localScale = new Vector3(m_COScaleObjToZero.Scale, m_COScaleObjToZero.Scale, m_COScaleObjToZero.Scale);

            m_COTransform.position = m_vPosition + m_vVecUp;

            DrawShadow();
        }
    }

    /// <summary>
    /// Moves along an arc: straight travel from m_vFIStartPos by m_vFIDestPos, plus a sine bulge
    /// along +z that is zero at both ends. With FlyTime 1 and 0.5 left, fI is 0.5 and the bulge is
    /// at full amplitude. At 0 left, fI is 1 and the object rests at start plus dest.
    /// </summary>
    void UpdateFly()
    {
        if (m_fFlyTimer > 0.0f)
        {
            m_fFlyTimer -= LogicManager.deltaTime;

            if (m_fFlyTimer > 0.0f)
            {
                float fI = 1.0f - m_fFlyTimer / FlyTime;
                m_vPosition = m_vFIStartPos + m_vFIDestPos * fI + Vector3.forward * m_fCurrFlyAmplitude * Mathf.Sin(Mathf.PI * fI);
            }
            else
            {
                // Clamped so the last frame lands exactly on start plus dest, not past it with a
                // negative timer.
                m_fFlyTimer = 0.0f;
                float fI = 1.0f - m_fFlyTimer / FlyTime;
                m_vPosition = m_vFIStartPos + m_vFIDestPos * fI + Vector3.forward * m_fCurrFlyAmplitude * Mathf.Sin(Mathf.PI * fI);

                // Starts a second, slow drift: a diagonal step of length FallDist, its hump no
                // higher than the step, that reuses the same timer and formula during STATE_ACTIVE.
                m_ePowerUpState = EPowerUpState.STATE_ACTIVE;
                m_fCurrFlyAmplitude = m_fCurrFallDist;

                m_vFIStartPos = m_vPosition;

                // This branch also runs in STATE_ACTIVE, because UpdateActive calls UpdateFly.
                // Each finished step at once starts another left or right diagonal step toward
                // lower z, so the power-up keeps stepping until UpdateActive retires it.
                if (Random.value > 0.5f)
                    m_vFIDestPos = new Vector3(1.0f, 0.0f, -1.0f);
                else
                    m_vFIDestPos = new Vector3(-1.0f, 0.0f, -1.0f);

                m_vFIDestPos.Normalize();
                m_vFIDestPos *= m_fCurrFallDist;
                m_fFlyTimer = FlyTime;
            }
        }
    }

    /// <summary>
    /// Between arcs the shadow sits straight under the shadow lift. During an arc it is pushed
    /// along m_vVecShadow by the same sine height as the object, so it trails the rise and comes
    /// back as the arc lands.
    /// </summary>
    void DrawShadow()
    {
        if (m_fFlyTimer <= 0.0f)
        {
            SpriteManager.instance.DrawSpriteTS(m_vPosition + m_vVecUpShadow, 0.7f, 1.0f, _ShadowSpriteId);
        }
        else
        {
            float fI = 1.0f - m_fFlyTimer / FlyTime;
            float fMoveShadow = m_fCurrFlyAmplitude * Mathf.Sin(Mathf.PI * fI);
            SpriteManager.instance.DrawSpriteTS(m_vPosition + m_vVecUpShadow + m_vVecShadow * fMoveShadow, 0.7f, 1.0f, _ShadowSpriteId);
        }
    }

    /// <summary>
    /// Moves first, then tests the new position. Leaving the area where Level.GetCoinMask is true,
    /// or dropping below m_fMaxZ, starts a loss fade.
    /// </summary>
    void UpdateActive()
    {
        UpdateFly();

        if (!Level.instance.GetCoinMask(m_vPosition) || m_vPosition.z < m_fMaxZ)
        {
            m_ePowerUpState = EPowerUpState.STATE_FADE_OUT;
            m_COScaleObjToZero.enabled = true;
            Destroy(collider);

            if (EventPowerUpLost != null)
                EventPowerUpLost(this);
        }
    }

    /// <summary>
    /// A fade ends once ScaleObjToZero is no longer enabled. Only a pickup returns the object to
    /// PowerUpManager, but both kinds stop updating and deactivate the GameObject.
    /// </summary>
    void UpdateFadeOut()
    {
        if (!m_COScaleObjToZero.enabled)
        {
            if (m_ePowerUpState == EPowerUpState.STATE_FADE_OUT_TO_POOL)
                TSingleton<PowerUpManager>.singleton.AddPowerUp(this);

            m_bCanUpdate = false;
            gameObject.SetActive(false);
        }
        else
        {
            if (m_ePowerUpState == EPowerUpState.STATE_FADE_OUT_TO_POOL)
            {
                // While the shrink runs, a pickup moves toward the gem pool at the speed chosen on
                // click.
                m_vPosition += m_vSpeedDir * LogicManager.deltaTime;
            }
        }
    }

    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// Picks the offset for the first arc, so it must be called before UpdateFly runs. The spline
    /// direction is flattened to XZ, turned 90 degrees to a random side, scaled to a random length
    /// in [MinThrowDist, MaxThrowDist], then rotated up to 45 degrees either way about Y. For
    /// (1,0,0) the side vector is (0,0,1) or (0,0,-1). A direction with no XZ part normalizes to
    /// zero, so there is no sideways throw.
    /// </summary>
    public void SetSplineDir(Vector3 vSplineDir)
    {
        vSplineDir.y = 0.0f;

        if (Random.value >= 0.5f)
        {
            m_vFIDestPos.x = -vSplineDir.z;
            m_vFIDestPos.z = vSplineDir.x;
        }
        else
        {
            m_vFIDestPos.x = vSplineDir.z;
            m_vFIDestPos.z = -vSplineDir.x;
        }

        m_vFIDestPos.Normalize();
        m_vFIDestPos *= Random.Range(MinThrowDist, MaxThrowDist);

        m_vFIDestPos = Quaternion.Euler(0.0f, Random.Range(-45.0f, 45.0f), 0.0f) * m_vFIDestPos;
        m_vFIDestPos.y = 0.0f;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void SetMonsterCarring(Monster monster)
    { 
        
    }

    /// <summary>
    /// Starts a pickup, unless one is already running. The speed is the distance divided by
    /// ScaleTime, so the object covers the distance in ScaleTime; for example, 3 units with a
    /// ScaleTime of 0.5 gives 6 units per second.
    /// </summary>
    void EvMouseLBClick()
    {
        if (m_ePowerUpState != EPowerUpState.STATE_FADE_OUT_TO_POOL)
        {
            m_ePowerUpState = EPowerUpState.STATE_FADE_OUT_TO_POOL;
            m_COScaleObjToZero.enabled = true;
            m_vSpeedDir = (Level.instance.GOMainGemsPool.transform.position - m_vPosition);

            float fDist = m_vSpeedDir.magnitude;


            m_vSpeedDir.Normalize();
            m_vSpeedDir *= (fDist / m_COScaleObjToZero.ScaleTime);

            SoundManager.instance.PlaySound(SoundManager.ESoundID.POWERUP_TAKE);
            // Removed so the object has no collider left while it shrinks.
            Destroy(collider);
        }
    }

    /// <summary>
    /// Each saved power-up needs its own prefix. The fly timer goes under the m_fFadeInTimer key,
    /// and each scale component writes its own data only while enabled.
    /// </summary>
    public void Save(string strCoinName)
    {
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_fBlend", m_fBlend);

        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_fBlendSpeed", m_fBlendSpeed);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_fFadeInTimer", m_fFlyTimer);

        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIDestPosX", m_vFIDestPos.x);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIDestPosY", m_vFIDestPos.y);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIDestPosZ", m_vFIDestPos.z);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIStartPosX", m_vFIStartPos.x);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIStartPosY", m_vFIStartPos.y);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "m_vFIStartPosZ", m_vFIStartPos.z);

        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "PositionX", m_vPosition.x);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "PositionY", m_vPosition.y);
        PlayerPrefsWrapper.SetFloatSecure(strCoinName + "PositionZ", m_vPosition.z);

        PlayerPrefsWrapper.SetIntSecure(strCoinName + "m_bBlendIn", Convert.ToInt32(m_bBlendIn));
        PlayerPrefsWrapper.SetIntSecure(strCoinName + "m_COScaleObjFromZero", Convert.ToInt32(m_COScaleObjFromZero.enabled));
        PlayerPrefsWrapper.SetIntSecure(strCoinName + "m_COScaleObjToZero", Convert.ToInt32(m_COScaleObjToZero.enabled));

        if (m_COScaleObjFromZero.enabled)
            m_COScaleObjFromZero.Save(strCoinName);

        if (m_COScaleObjToZero.enabled)
            m_COScaleObjToZero.Save(strCoinName);

        // Stored as the enum's integer, so reordering EPowerUpState changes what old saves mean.
        PlayerPrefsWrapper.SetIntSecure(strCoinName + "m_ePowerUpState", (int)m_ePowerUpState);
    }

    /// <summary>
    /// Reads back what Save wrote, then deletes most of those keys, so one load uses up a save. It
    /// touches m_COTransform when the shrink component was saved enabled, so Start must have run
    /// first. A missing state key loads as 0, which is STATE_FADE_IN.
    /// </summary>
    public void LoadPowerUp(string strCoinName)
    {
        Vector3 vPosition = new Vector3();

        m_fBlend = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_fBlend", 0.0f);

        m_fBlendSpeed = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_fBlendSpeed");
        m_fFlyTimer = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_fFadeInTimer");

        m_vFIDestPos.x = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIDestPosX");
        m_vFIDestPos.y = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIDestPosY");
        m_vFIDestPos.z = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIDestPosZ");
        m_vFIStartPos.x = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIStartPosX");
        m_vFIStartPos.y = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIStartPosY");
        m_vFIStartPos.z = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "m_vFIStartPosZ");

        vPosition.x = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "PositionX");
        vPosition.y = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "PositionY");
        vPosition.z = PlayerPrefsWrapper.GetFloatSecure(strCoinName + "PositionZ");
        m_vPosition = vPosition;

        m_bBlendIn = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure(strCoinName + "m_bBlendIn", 0));

        if (!m_COScaleObjFromZero)
            m_COScaleObjFromZero = GetComponentInChildren<ScaleObjFromZero>();

        if (!m_COScaleObjToZero)
            m_COScaleObjToZero = GetComponentInChildren<ScaleObjToZero>();

        m_COScaleObjFromZero.enabled = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure(strCoinName + "m_COScaleObjFromZero", 0));

        if (m_COScaleObjFromZero.enabled)
            m_COScaleObjFromZero.Load(strCoinName);

        m_COScaleObjToZero.enabled = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure(strCoinName + "m_COScaleObjToZero", 0));

        if (m_COScaleObjToZero.enabled)
        {
            m_COScaleObjToZero.Load(strCoinName);
            // Applies the restored scale at once instead of waiting for the next DrawLogic.
            m_COTransform.localScale = new Vector3(m_COScaleObjToZero.Scale, m_COScaleObjToZero.Scale, m_COScaleObjToZero.Scale);
        }

        m_ePowerUpState = (EPowerUpState)PlayerPrefsWrapper.GetIntSecure(strCoinName + "m_ePowerUpState", 0);

        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_fMoney");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_fBlend");

        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_fBlendSpeed");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_fFadeInTimer");

        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIDestPosX");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIDestPosY");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIDestPosZ");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIStartPosX");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIStartPosY");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_vFIStartPosZ");

        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "PositionX");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "PositionY");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "PositionZ");

        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_bBlendIn");
        PlayerPrefsWrapper.DeleteKeySecure(strCoinName + "m_ePowerUpState");
    }

    #endregion
}
