/*
 * Pairs a slow amount with how long it lasts; both are given to the constructor.
 */
using UnityEngine;

public class CObjSlowData 
{
	public CObjSlowData( float fSlow, float fTime )
	{
		m_fSlow = fSlow;
		m_fSlowTime = fTime;
	}

    public float	m_fSlow;
    public float	m_fSlowTime;
}
