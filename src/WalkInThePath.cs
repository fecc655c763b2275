using UnityEngine;

/// <summary>
/// Makes an Object Walk around a RNS path
/// </summary>
public class WalkInThePath : MonoBehaviour {
	public GameObject _Path;
	public float _Speed = 10.0f;
	public FxManager.EFxId _FxID = FxManager.EFxId.BLUE_FIRE;
	public bool _Loop = true;

    private RNS m_COPath;

    private float m_fPathPos;

    private Vector3 m_vPosition = new Vector3();
	
    /// <summary>
    /// Gets the path component.
    /// </summary>
    void Awake () 
	{
	    m_COPath = _Path.GetComponent<RNS>();	
	}
	
    /// <summary>
    /// Setss the position of the object at a normalized speed along the RNS path and Emits the fire effect
    /// </summary>
    void Update () 
	{
        // Speed is divided by the path length, so _Speed is in world units per second along the
        // path.
        m_fPathPos += _Speed * Time.deltaTime / m_COPath.MaxDistance;
        if(m_fPathPos > 1.0f)
        {
            // Wrapping sets 0, not the overflow, so a little distance is lost on every loop.
            m_fPathPos = 0;

            if (!_Loop)
            {
                // Without a loop it stops at the end of the path.
                m_fPathPos = 1.0f;
                enabled = false;
            }
        }
		
        m_vPosition = m_COPath.GetPosition(m_fPathPos);
        // One effect is emitted every frame, so the number of effects depends on the frame rate.
        FxManager.instance.EmitFx(_FxID, m_vPosition);
	}
}
