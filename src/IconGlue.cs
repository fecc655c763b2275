/*
 * Pins a GUI object's renderer bounds to chosen screen edges through GUICamera, once, when it
 * wakes. For each chosen side it projects the matching bounds corner to the screen, builds a
 * screen point at that edge plus _Offset, projects it back, and shifts the transform by the world
 * difference on that axis. The vertical and horizontal choices are applied independently, and the
 * component then disables itself so Update is not called.
 */
using UnityEngine;

public class IconGlue : MonoBehaviour
{
    public Camera GUICamera;

    public eLepyVertical Vertical;
    public eLepyHorizontal Horizontal;

    public Vector2 _Offset;

    // Use this for initialization
    void Awake () 
    {
        UpdateLepy();
        enabled = false;
    }
    
    void Update () 
    {
    
    }

    private void UpdateLepy()
    {
        if (Vertical == eLepyVertical.Gora)
        {
            Vector3 topScreen = GUICamera.WorldToScreenPoint(renderer.bounds.max);
            // Only the y of the returned point is used, and z keeps the corner's depth so the
            // point lands at the object's distance; e.g. an _Offset.y of -10 puts the top edge 10
            // pixels below the screen top.
            Vector3 newPos = GUICamera.ScreenToWorldPoint(new Vector3(topScreen.y, Screen.height+_Offset.y, topScreen.z));

            Vector3 pos = transform.position;
            pos.y += newPos.y - renderer.bounds.max.y;

            transform.position = pos;
        }

        if (Vertical == eLepyVertical.Dol)
        {
            Vector3 bottomScreen = GUICamera.WorldToScreenPoint(renderer.bounds.min);
            Vector3 newPos = GUICamera.ScreenToWorldPoint(new Vector3( bottomScreen.y,  0+_Offset.y, bottomScreen.z)); 

            Vector3 pos = transform.position;
            pos.y += newPos.y - renderer.bounds.min.y;

            transform.position = pos;
        }

        if (Horizontal == eLepyHorizontal.Prawo)
        {
            Vector3 rightScreen = GUICamera.WorldToScreenPoint(renderer.bounds.max);
            Vector3 newPos = GUICamera.ScreenToWorldPoint(new Vector3(  Screen.width+_Offset.x, rightScreen.y,rightScreen.z));

            Vector3 pos = transform.position;
            pos.x += newPos.x - renderer.bounds.max.x;

            transform.position = pos;
        }

        if (Horizontal == eLepyHorizontal.Lewo)
        {
            Vector3 leftScreen = GUICamera.WorldToScreenPoint(renderer.bounds.min);
            Vector3 newPos = GUICamera.ScreenToWorldPoint(new Vector3(  0+_Offset.x, leftScreen.y,leftScreen.z));

            Vector3 pos = transform.position;
            pos.x += newPos.x - renderer.bounds.min.x;

            transform.position = pos;
        }
    }
}
