/*
 * Counts calls to SpiochPressed and reports the running total to JDAchievements each time.
 */
using UnityEngine;

public class SpiochAchievement : MonoBehaviour
{
	int m_nNumPressed;

	public void SpiochPressed ()
	{
		m_nNumPressed++;
		TSingleton<JDAchievements>.singleton.EvNumTappedSleepyhead(m_nNumPressed);
	}
}
