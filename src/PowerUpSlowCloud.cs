/*
 * Pickup of the slow-cloud kind; when fired, PowerUpManager starts a slow cloud at the gems pool.
 */
using UnityEngine;

[RequireComponent(typeof(ScaleObjFromZero))]
[RequireComponent(typeof(ScaleObjToZero))]
[AddComponentMenu("Scripts/Power Up's/Power Up Slow Cloud")]
public class PowerUpSlowCloud : PowerUpStage
{
	public override void Start()
	{
		base.Start();
		
        m_ePowerUpType = EPowerUp.SLOW_CLOUD;
	}
}
