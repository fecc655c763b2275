/*
 * Switches the main texture offset of _Renderer between (0,0) and (0.5,0) at random moments, after
 * waits drawn from _MinTime to _MaxTime. With _DisableOnAwake set it does nothing until Enable is
 * called. Disable puts the offset back to (0,0), clears the timer and stops updates.
 */
using UnityEngine;

public class ArrowFlasher : MonoBehaviour
{
    public float _MinTime;
    public float _MaxTime = 1.0f;
    public float _Probability = 0.5f;
    public MeshRenderer _Renderer;

    public bool _DisableOnAwake = true;

    private float m_fTimer;
    private float m_fSwitchTime = 1.0f;
    
    void Start()
    {
        m_fSwitchTime = Random.Range(_MinTime, _MaxTime);
        enabled = !_DisableOnAwake;
    }
    
	void Update () 
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= m_fSwitchTime)
        {
            m_fTimer = 0.0f;
            m_fSwitchTime = Random.Range(_MinTime, _MaxTime);

            // A roll below _Probability picks the (0.5,0) offset. With 0.5, each switch has an
            // even chance of either offset.
            if (Random.Range(0.0f, 1.0f) >= _Probability)
            {
                _Renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
            }
            else
            {
                _Renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
            }
        }
	}

    public void Disable()
    {
        _Renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
        m_fTimer = 0.0f;
        enabled = false;
    }

    public void Enable()
    {
        enabled = true;
    }

}
