/*
 * Central MonoBehaviour that other scripts reach through the static instance set in Awake,
 * offering child-object queries, a depth-to-height mapping and typed wrappers around
 * PlayerPrefsWrapper. The child queries scan a manager object's direct children and compare
 * squared distances, so no square root is taken. Every height method computes the same formula
 * from the three public Inspector values and the half-height derived in Awake. Most Load methods
 * read a value and then delete its key, so a stored value is consumed by its first load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Handles everything a Manager should handle
/// Let's you avoid making the variables static in all the Manager classes,
/// put's all the variables in one place, the Inspector, and doesn't require
/// a static class, that all the other scripts have to be aware of. Instead
/// all script communicates to HelperClass.instance.variableIWantToGet.
/// </summary>

[AddComponentMenu ("Scripts/Inne/HelperClass")]
public class HelperClass : MonoBehaviour
{
    //We can get to all the variables in this class with the statix variable

    public static HelperClass instance;
    public float TOW_DEF_MIN_Y = 0.1f;
    public float TOW_DEF_MAX_Y = 0.3f;
    public float STAGE_HEIGHT_Y = 10.0f;
    /// <summary>
    /// Default only; Awake overwrites it with half of STAGE_HEIGHT_Y, so the height methods use 5
    /// until Awake has run and the Inspector height afterwards.
    /// </summary>
    private float STAGE_HALF_HEIGHT = 5.0f;

    /// <summary>
    /// Takes the current tilt as neutral: FromToRotation turns (0,0,-1) onto the present reading,
    /// and its inverse turns that reading back onto the -z direction, which FixAcceleration then
    /// applies to later samples.
    /// </summary>
    public static Quaternion CalibrateAccelerometer()
    {
        Vector3 accel = Input.acceleration;
        Quaternion fromTo = Quaternion.FromToRotation(new Vector3(0, 0, -1), accel);
        return Quaternion.Inverse(fromTo);
    }

    public static Vector3 FixAcceleration(Vector3 acceleration, ref Quaternion calibrationQuaternion)
    {
        return calibrationQuaternion * acceleration;
    }

    /// <summary>
    /// A second HelperClass only logs a warning and then replaces instance, so the one that wakes
    /// last wins.
    /// </summary>
    void Awake()
    {
        //Check if instance already exists
        if (instance != null)
        {
            Debug.Log("Warning:  Already an instance of a manager.  Should only be one class " + this.name, this);
        }

        instance = this;

        STAGE_HALF_HEIGHT = STAGE_HEIGHT_Y / 2.0f;
    }

    //Funkcja zwraca al. GameOBject, który jest najbliżej od gracza w danym z poleceń będzie to
	public GameObject GetClosestObj(GameObject goManager, Vector3 vPos)
	{
		// An empty manager returns null; otherwise child 0 is the first candidate and a later
		// child replaces it only when strictly closer, so ties keep the lower index.
		if(goManager.transform.childCount > 0)
        {
			int nMinChild = 0;
			float fPrevDist = (goManager.transform.GetChild(nMinChild).position - vPos).sqrMagnitude;
			float fNewDist = 0.0f;

			// Petla liczy dystans od wrogow dla wszystkich z tablicy
			for(int  i = 1;  i < goManager.transform.childCount;  ++i)
            {
                fNewDist = (goManager.transform.GetChild(i).position - vPos).sqrMagnitude;
		   		if(fNewDist < fPrevDist){
					nMinChild = i;
					fPrevDist = fNewDist;
		   		}
			}

			return goManager.transform.GetChild(nMinChild).gameObject;
		}
		return null;
	}

	/// <summary>
	/// The caller's list is cleared first, so a manager with no children yields an empty list
	/// rather than stale entries.
	/// </summary>
	public void GetObjectsInRange(GameObject goManager, ref List<CDistPair> vObjList, Vector3 vPos, float fRange)
	{
		CDistPair xCDist;
		vObjList.Clear();
		// Range is squared to match the squared distances: with fRange 3 the limit is 9, so a
		// child 2 units away is added with m_fDist 4, and one exactly 3 away is left out because
		// the test is strict.
		fRange = fRange * fRange;
		if(goManager.transform.childCount > 0)
        {
			float fDist = 0.0f;
			Transform tFTransform;
			for(int  i = 0;  i < goManager.transform.childCount;  ++i){
				tFTransform = goManager.transform.GetChild(i);
                fDist = (tFTransform.position - vPos).sqrMagnitude;
		   		if(fDist < fRange){
					xCDist = new CDistPair(fDist, tFTransform.gameObject);
					vObjList.Add(xCDist);
		   		}
			}
		}
	}

    public void CalcPosY(ref Vector3 vPos)
    {
        // With the default values (min 0.1, max 0.3, height 10, half 5), z = 5 gives 0.1, z = 0
        // gives 0.1 + 0.5 * 0.3 = 0.25 and z = -5 gives 0.4; z beyond ±5 extrapolates.
        vPos.y = TOW_DEF_MIN_Y + (STAGE_HALF_HEIGHT - vPos.z) / STAGE_HEIGHT_Y * TOW_DEF_MAX_Y;
    }

    /// <summary>
    /// Same formula, but the parameter is a copy, so the result reaches the caller only through the
    /// return value.
    /// </summary>
    public Vector3 CalcPosY(Vector3 vPos)
    {
        vPos.y = TOW_DEF_MIN_Y + (STAGE_HALF_HEIGHT - vPos.z) / STAGE_HEIGHT_Y * TOW_DEF_MAX_Y;
        return vPos;
    }

    /// <summary>
    /// The whole position is read, changed and assigned back because Transform.position returns a
    /// struct copy; x and z stay unchanged.
    /// </summary>
    public void CalcPosY(Transform lTransform)
    {
        Vector3 vPos = lTransform.position;
        vPos.y = TOW_DEF_MIN_Y + (STAGE_HALF_HEIGHT - lTransform.position.z) / STAGE_HEIGHT_Y * TOW_DEF_MAX_Y;
        lTransform.position = vPos;
    }

    public float GetPosY(Transform lTransform)
    {
        return TOW_DEF_MIN_Y + (STAGE_HALF_HEIGHT - lTransform.position.z) / STAGE_HEIGHT_Y * TOW_DEF_MAX_Y;
    }

	 //
    // Zapis i odczyt
    //

    public static void SaveVectorToPrefs(ref Vector3 vVec, string strPrefName)
    {
        // A vector takes three keys, the name suffixed with X, Y and Z, the same three
        // LoadVectorFromPrefs reads.
        PlayerPrefsWrapper.SetFloatSecure(strPrefName + "X", vVec.x);
        PlayerPrefsWrapper.SetFloatSecure(strPrefName + "Y", vVec.y);
        PlayerPrefsWrapper.SetFloatSecure(strPrefName + "Z", vVec.z);
    }

    public static void SaveVectorToPrefs(Vector3 vVec, string strPrefName)
    {
        HelperClass.SaveVectorToPrefs(ref vVec, strPrefName);
    }

    public static void LoadVectorFromPrefs(ref Vector3 vVec, string strPrefName, bool bDeleteKeys)
    {
        // A missing component reads as 0; keys are removed only when bDeleteKeys is true.
        vVec.x = PlayerPrefsWrapper.GetFloatSecure(strPrefName + "X", 0.0f);
        vVec.y = PlayerPrefsWrapper.GetFloatSecure(strPrefName + "Y", 0.0f);
        vVec.z = PlayerPrefsWrapper.GetFloatSecure(strPrefName + "Z", 0.0f);

        if (bDeleteKeys){
            PlayerPrefsWrapper.DeleteKeySecure(strPrefName + "X");
            PlayerPrefsWrapper.DeleteKeySecure(strPrefName + "Y");
            PlayerPrefsWrapper.DeleteKeySecure(strPrefName + "Z");
        }
    }

    #region String
    public static void SaveStrToPrefs(string strValue, string strPrefName)
    {
        PlayerPrefsWrapper.SetStringSecure(strPrefName, strValue);
    }

    /* Wczytuje string i usuwa wartosc */
    public static string LoadStrFromPrefs(string strPrefName)
    {
        // A missing key gives string.Empty and is deleted anyway, so a second load of the same
        // name also returns empty.
        string strToRet = PlayerPrefsWrapper.GetStringSecure(strPrefName, string.Empty);
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
        return strToRet;
    }
    #endregion

    #region Float
    public static void SaveFloatToPrefs(float fValue, string strPrefName)
    {
        PlayerPrefsWrapper.SetFloatSecure(strPrefName, fValue);
    }

    /* Wczytuje float i usuwa wartosc */
    public static void LoadFloatFromPrefs(ref float fValue, string strPrefName)
    {
        fValue = PlayerPrefsWrapper.GetFloatSecure(strPrefName, 0.0f);
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
    }

    /* Wczytuje float i usuwa wartosc */
    public static float LoadFloatFromPrefs(string strPrefName)
    {
        float fToRet = PlayerPrefsWrapper.GetFloatSecure(strPrefName, 0.0f);
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
        return fToRet;
    }
    #endregion
    #region Int
    public static void SaveIntToPrefs(int nValue, string strPrefName)
    {
        PlayerPrefsWrapper.SetIntSecure(strPrefName, nValue);
    }

    /* Wczytuje int i usuwa wartosc */
    public static void LoadIntFromPrefs(ref int nValue, string strPrefName)
    {
        nValue = PlayerPrefsWrapper.GetIntSecure(strPrefName, 0);
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
    }

    /* Wczytuje int i usuwa wartosc */
    public static int LoadIntFromPrefs(string strPrefName)
    {
        int nToRet = PlayerPrefsWrapper.GetIntSecure(strPrefName, 0);
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
        return nToRet;
    }

    #endregion
    #region Boolean
    public static void SaveBooleanToPrefs(bool bValue, string strPrefName)
    {
        // Stored as int 1 or 0, so it shares the int key space and the Int loaders read it too.
        PlayerPrefsWrapper.SetIntSecure(strPrefName, Convert.ToInt32(bValue));
    }

    /* Wczytuje boolean i usuwa wartosc */
    public static void LoadBooleanFrom(ref bool bValue, string strPrefName)
    {
        // Any nonzero stored int reads as true; a missing key reads 0, so false, and the key is
        // then deleted.
        bValue = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure(strPrefName, 0));
        PlayerPrefsWrapper.DeleteKeySecure(strPrefName);
    }

    /* Wczytuje boolean NIE usuwa wartosc */
    public static void LoadBooleanFromNoDelete(ref bool bValue, string strPrefName)
    {
        // Same conversion, but the key is kept, so repeated reads return the same value.
        bValue = Convert.ToBoolean(PlayerPrefsWrapper.GetIntSecure(strPrefName, 0));
    }
    #endregion


    //
    // Klasy kumpłowe do sortowania
    //

    public class CDistPair
	{
		/// <summary>
		/// Squared distance as computed by GetObjectsInRange, not the real distance.
		/// </summary>
		public float m_fDist;
		public GameObject m_GOObj;

		public CDistPair(float fDist, GameObject go)
		{
			m_fDist = fDist;
			m_GOObj = go;
		}
	}

    public class mySortDistClass : IComparer
    {
        public int Compare(object x, object y)
        {
            // Both arguments are cast to Monster, so any other element type throws
            // InvalidCastException; the larger SplinePos sorts first, giving descending order.
            if (((Monster)x).SplinePos > ((Monster)y).SplinePos)return -1;
            if (((Monster)x).SplinePos < ((Monster)y).SplinePos)return 1;
            return 0;
        }
    }
}
