/*
 * Storm cloud power-up built entirely on PowerUpStage. It is tagged STORM_CLOUD only after
 * base.Start, so EventPowerUpCreated handlers still read NONE. Its serializable data carries a
 * GameObject reference.
 */
using UnityEngine;

[RequireComponent(typeof(ScaleObjFromZero))]
[RequireComponent(typeof(ScaleObjToZero))]
[AddComponentMenu("Scripts/Power Up's/Power Up Storm Cloud")]
public class PowerUpStormCloud : PowerUpStage
{
	[System.Serializable]
	public class PowerUpDataStormClound 
	{
        public GameObject _StormCloud;
	}

    public PowerUpDataStormClound _PowerUpData;

	public override void Start()
	{
		base.Start();
		
        m_ePowerUpType = EPowerUp.STORM_CLOUD;
	}
}
