/*
 * Shows a fill fraction by fading in the vertex colors of a mesh. Awake makes every vertex white
 * and transparent. Setting Percent gives vertex i and its partner i plus half the count the alpha
 * Percent times half minus i, so the pairs light up in order.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/ProgressRing")]
public class ProgressRing : MonoBehaviour
{
    public float Percent
    {
        get
        {
            return m_fPercent;

        }
        set
        {
            m_fPercent = value;
            // Example with 10 colors (half is 5) and Percent 0.5: fColor is 2.5, so pairs 0, 1 and
            // 2 get 2.5, 1.5 and 0.5, and pairs 3 and 4 go negative. Awake must run first.
            float fColor = m_nHalfLenColors * m_fPercent;
            for (int i = 0; i <= m_nHalfLenColors - 1; i++)
            {
                m_tColors[i].a = fColor - i;
                m_tColors[i + m_nHalfLenColors].a = fColor - i;
            }
            m_COMesh.colors = m_tColors;
        }
    }

    private Mesh m_COMesh = null;
    private Color[] m_tColors = null;
    public MeshFilter _Mesh = null;
    /// <summary>
    /// Writing this field directly does not update the colors; only the Percent setter does.
    /// </summary>
    public float m_fPercent = 0.0f;
    private int m_nHalfLenColors = 0;


    private void Awake()
    {
        m_COMesh = _Mesh.mesh;

        m_tColors = m_COMesh.colors;
        m_nHalfLenColors = m_tColors.Length / 2;

        for (int i = 0; i < m_tColors.Length; i++)
        {
            m_tColors[i].a = 0.0f;

            m_tColors[i].r = 1.0f;
            m_tColors[i].g = 1.0f;
            m_tColors[i].b = 1.0f;
        }

        m_COMesh.colors = m_tColors;
    }

}
