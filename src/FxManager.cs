using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One pooled effect: a single instance of the prefab, created in Init and replayed at new
/// positions rather than spawned per use.
/// </summary>
[System.Serializable]
public class FxData
{
	// Public members
	public GameObject _Fx;				// prefab z FX 
	public FxManager.EFxId _FxId;		// identyfikator, przez który bedziemy odwolywac sie do tego FX

	// Private members
	GameObject m_GOFx;
	Component[] m_tCoFx;
	Component[] m_tCoAnimFx;

	public void Init()
	{
		if(_Fx)
		{
			// Created at the origin with the prefab's own rotation; Emit moves it to the requested
			// position each time.
			m_GOFx = GameObject.Instantiate(_Fx, Vector3.zero, _Fx.transform.rotation) as GameObject;
			m_GOFx.transform.parent = FxManager.instance.transform;
			// Emitters are cached once so emitting does not search the hierarchy on every call.
			m_tCoFx = m_GOFx.GetComponentsInChildren(typeof(ParticleEmitter));
			// ustawiamy, aby particle animatory nie kasowaly sie - robimy to recznie
			m_tCoAnimFx = m_GOFx.GetComponentsInChildren(typeof(ParticleAnimator));
			// With autodestruct off, the pooled instance survives after its particles die and can
			// be emitted again.
			foreach(ParticleAnimator particleAnim in m_tCoAnimFx)
				particleAnim.autodestruct = false;
			
			// The pool starts silent; only explicit Emit or EnableEmiting calls produce particles.
			EnableEmiting(false);
		}
		else
		{
			Debug.LogError("W tablie fx -> Fx Manager nie ma przypisanego fx");
		}
	}

	public void EnableEmiting(bool bEnable)
	{
		foreach(ParticleEmitter particleEmitter in m_tCoFx)
		{
			particleEmitter.emit = bEnable;
		}
	}
	/// <summary>
	/// Moves each emitter rather than the root, so a looping effect can follow a position while it
	/// keeps emitting.
	/// </summary>
	public void EnableEmiting(bool bEnable, Vector3 vPos)
	{
		foreach(ParticleEmitter particleEmitter in m_tCoFx)
		{
			particleEmitter.transform.position = vPos;
			particleEmitter.emit = bEnable;
		}
	}

	/// <summary>
	/// One burst per emitter at the given position; the emit flag is left as it is.
	/// </summary>
	public void Emit(Vector3 vPosition)
	{
		m_GOFx.transform.position = vPosition;
		foreach(ParticleEmitter particleEmitter in m_tCoFx)
		{
			particleEmitter.Emit();
		}
		
	}
}

[AddComponentMenu("Scripts/Managers/FxManager")]
public class FxManager : MonoBehaviour
{
	
	// Singleton
	public static FxManager instance;		// Singleton
	/// <summary>
	/// Each EFxId must appear at most once here, because Awake adds every entry to the dictionary
	/// and a duplicate id throws.
	/// </summary>
	public FxData[] _Fxs;					// tablica z Fxami

	// Private members

	// Hash dla szybkiego uruchamiania fxow
	Dictionary<EFxId, FxData> m_vHashFx = new Dictionary<EFxId, FxData>();

	/// <summary>
	/// Ids are looked up by value in the dictionary, so new ids can be appended anywhere, but each
	/// needs a matching entry in _Fxs.
	/// </summary>
	public enum EFxId
	{
		NONE = 0,

		RED_FIRE,
		RED_HIT,

		RB_FIRE,
		RB_HIT,

		BLUE_FIRE,
		BLUE_HIT,

		SLOW_FIRE,
		SLOW_HIT,

		MONSTER_RED_DIE,
		MONSTER_BLUE_DIE,
		RED_BIG_DADDY_DIE,

		TESLA_FIRE,
		LASER_FIRE,
		TWIN_FIRE,

		METEOR,

		FX_UNDERCONSTRACTION_RED,
		FX_UNDERCONSTRACTION_BLUE,
		FX_UNDERCONSTRACTION_RED_BLUE,

		FX_TOWER_AVAILABLE,
		
		
		BLUE_BIG_DADDY_DIE,
		
		BLUE_LV2_FIRE,
		BLUE_LV3_FIRE,
		BLUE_LV4_FIRE,
		
		COIN_TAKE,

		RB_LV2_FIRE,
		RB_LV3_FIRE,
		RB_LV4_FIRE,

		RED_LV2_HIT,
		RED_LV3_HIT,
		RED_LV4_HIT,
		
		EARTHQUAKE,

		COIN_TAKE_100,
		TOWER_UPGRADE,

		FINGER_COLL_COINS,

		COIN_TAKE_1000

	};

	void Awake()
	{
		if(instance != null)
		{
			Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + name, this);
		}
		// A second manager still replaces the first; the warning is the only guard.
		instance = this;

		// Every FxData gets its instance here, so no effect can be emitted before this Awake has
		// run.
		for(int i=0; i<_Fxs.Length; ++i)
		{
			_Fxs[i].Init();

			m_vHashFx.Add(_Fxs[i]._FxId, _Fxs[i]);
		}


	}

	public void EmitFx(EFxId eFxId, Vector3 vPosition)
	{

		// An unknown id only logs an error, unlike the EnableEmitingFx overloads, which index the
		// dictionary directly and throw on a missing id.
		if(m_vHashFx.ContainsKey(eFxId))
		{
			m_vHashFx[eFxId].Emit(vPosition);
		}
		else
		{
			Debug.LogError("Nie ma takiego FX");
		}
	}

    public void EnableEmitingFx(EFxId eFxId, bool bEmit)
    {
        m_vHashFx[eFxId].EnableEmiting(bEmit);
    }

	public void EnableEmitingFx(EFxId eFxId, Vector3 vPos, bool bEmit)
	{
		m_vHashFx[eFxId].EnableEmiting(bEmit, vPos);
	}

	public void AddFx(GameObject goFx)
	{
		goFx.transform.parent = this.transform;
	}
	
	/// <summary>
	/// Removes all FX Children.
	/// </summary>
	public void RemoveAllFx()
	{
		// niszczy wszystkie prefaby z efektami
		for(int i=this.transform.childCount-1; i >= 0; --i)
		{
			// Walks from the last child to the first so that indexes stay valid while children are
			// destroyed.
			GameObject.Destroy(transform.GetChild(i).gameObject);
		}
		
		// Clearing first is required, because the loop below re-adds every id and Add throws on a
		// duplicate key.
		m_vHashFx.Clear();
		
		for(int i=0; i<_Fxs.Length; ++i)
		{
			_Fxs[i].Init();
			
			m_vHashFx.Add(_Fxs[i]._FxId, _Fxs[i]);
		}
	}

	/// <summary>
	/// Enables the emiting fx.
	/// </summary>
	/// <param name='goFx'>
	/// Prefaba z particle emmiterem.
	/// </param>
	/// <param name='bEnabled'>
	/// Kiedy emitowac, kiedy nie.
	/// </param>
	public void EnableEmitingFx(GameObject goFx, bool bEnabled)
	{
		Component[] tCoParticles = goFx.GetComponentsInChildren(typeof(ParticleEmitter));
		
		foreach(ParticleEmitter particle in tCoParticles)
		{
			particle.emit = bEnabled;
		}
	}
	
	/// <summary>
	/// Checks the particles if they are still active - if they aren't, are going to be destroyed.
	/// </summary>
	public void CheckParticlesIfActive(string strName)
	{
		// Wszystkie emitery pod skrzynkami sprawdzamy, jesli emit == false, to niszczymy te paczki :)
		foreach(Transform FxTransform in transform)
		{
			// Only children whose name matches exactly are checked; every emitter found under them
			// that has stopped emitting is destroyed.
			if(FxTransform.name == strName)
			{
				Component[] tCoParticles = FxTransform.GetComponentsInChildren<ParticleEmitter>();
				
				for(int i=0; i<tCoParticles.Length; ++i)
				{
					if(!((ParticleEmitter)tCoParticles[i]).emit)
					{
						Destroy(((ParticleEmitter)tCoParticles[i]).gameObject);
					}
				}
			}
		}
	}
}
