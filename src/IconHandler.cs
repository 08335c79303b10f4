/*
 * Draws a 20-pixel icon at this object's screen position, clamped to the screen edges.
 */
using UnityEngine;

public class IconHandler : MonoBehaviour
{
    public Texture2D Icon;
    public Camera playerCamera;
    
    void OnGUI()
    {
        Vector3 pos = playerCamera.WorldToScreenPoint(transform.position);
        
        if ( transform.position.z < playerCamera.transform.position.z )
        {
            // When the object is behind the camera in world Z, negating sends the icon to the
            // opposite edge.
            pos = -pos;
        }
        
        pos = new Vector3( Mathf.Clamp( pos.x, 0.0f, Screen.width ), Mathf.Clamp(pos.y, 0.0f, Screen.height), pos.z );
        
        // GUI y grows downward, so screen y is flipped; subtracting 10 centres the icon.
        GUI.DrawTexture(new Rect(pos.x - 10 , Screen.height - pos.y - 10, 20, 20), Icon);
    }
}
