/*
 * Sets one of four texture offsets on a renderer's material, with Frame0 to Frame2 also playing a
 * die sound at a random pitch, spawns an effect with a sound-manager sound in Blastoff, and
 * freezes its legacy Animation while the game is paused or a tutorial dialog is shown. Both
 * handlers are added in Awake and removed in OnDestroy, so a destroyed instance is no longer
 * called.
 */
using UnityEngine;
public class SetFrame4 : MonoBehaviour
{
	public MeshRenderer _Renderer;
	public GameObject _SpawnFX;
    public string _TextureChannel = "_MainTex";
    public AudioSource _SfxBlast;
    public float _MinPitch = 0.5f;
    public float _MaxPitch = 1.0f;	
	public AudioSource _SfxDie = null;
	public SoundManager.ESoundID SfxDie;

	float m_fAnimSpeed = 1.0f;
	
    void Awake()
    {
        // Both events route to the same handler, so a tutorial showing is treated as a pause.
        GameStatus.EventGamePaused += new GameStatus.delegateEvBool(EvGamePaused);
		DialogTutorial.EventTutorialShowed += new DialogTutorial.delegateBool(EvGamePaused);
    }
	
    void OnDestroy()
    {
        GameStatus.EventGamePaused -= new GameStatus.delegateEvBool(EvGamePaused);
		DialogTutorial.EventTutorialShowed -= new DialogTutorial.delegateBool(EvGamePaused);
    }
	
	void Frame0()
	{
		// Offsets are combinations of 0 and 0.5 on u and v; reading material gives this renderer
		// its own material instance.
		_Renderer.material.SetTextureOffset(_TextureChannel, new Vector2(0,0));

		if (_SfxDie != null)
		{
			// Random.Range with floats can return either bound, so the pitch lies in [_MinPitch,
			// _MaxPitch].
			_SfxDie.pitch = Random.Range(_MinPitch,_MaxPitch);
			_SfxDie.Play();
		}
	}
	
	void Frame1()
	{
		_Renderer.material.SetTextureOffset(_TextureChannel, new Vector2(0.5f,0));
		
		if (_SfxDie != null)
		{
			_SfxDie.pitch = Random.Range(_MinPitch,_MaxPitch);
			_SfxDie.Play();
		}
	}
	
	void Frame2()
	{
		_Renderer.material.SetTextureOffset(_TextureChannel, new Vector2(0,0.5f));
		
		if (_SfxDie != null)
		{
			_SfxDie.pitch = Random.Range(_MinPitch,_MaxPitch);
			_SfxDie.Play();
		}
	}
	
	void Frame3()
	{
		_Renderer.material.SetTextureOffset(_TextureChannel, new Vector2(0.5f,0.5f));
	}
	
	
	void Blastoff()
	{
		Instantiate(_SpawnFX);
		SoundManager.instance.PlaySound(SfxDie);
	}
	
    void EvGamePaused(bool bPaused)
    {
        if (bPaused)
        {
            // One stored speed serves every animation state, so on resume all states get the last
            // nonzero speed seen.
            foreach(AnimationState anim in animation)
            {
                // A second pause in a row keeps the speed stored by the first.
                if (anim.speed != 0)
                    m_fAnimSpeed = anim.speed;
                anim.speed = 0;
            }
        }
        else
        {
            foreach(AnimationState anim in animation)
            {
                anim.speed = m_fAnimSpeed;
            }
        }
	}

}
