/*
 * Tornado power-up built entirely on PowerUpStage. It is tagged TORNADO only after base.Start, so
 * EventPowerUpCreated handlers still read NONE. Its data holds a GameObject reference.
 */
using UnityEngine;

[RequireComponent(typeof(ScaleObjFromZero))]
[RequireComponent(typeof(ScaleObjToZero))]
[AddComponentMenu("Scripts/Power Up's/Power Up Tornado")]
public class PowerUpTornado : PowerUpStage
{
	[System.Serializable]
	public class PowerUpDataTornado
	{
        public GameObject _Tornado;
	}

    public PowerUpDataTornado _PowerUpData;

	public override void Start()
	{
		base.Start();
		
        m_ePowerUpType = EPowerUp.TORNADO;
	}
}
