/*
 * Fits an orthographic UI camera to the actual screen. Awake computes x and y scale factors
 * against Define's design resolution, centers the given transform on the screen and sets the
 * orthographic size to half the screen height, so one world unit spans one pixel vertically. Other
 * code reads the factors through GetScaleX and GetScaleY. SetVisual hides or shows content by
 * moving the far clip plane.
 */
using UnityEngine;

public class SpriteCamera : MonoBehaviour 
{  
    public Camera m_camParent;
    public Transform m_trsPosition;

    private float m_fScaleX = 1.0f;
    private float m_fScaleY = 1.0f;

    void Awake()
    {
        float width = Screen.width;
        float height = Screen.height;

        Define.Log("Screen width  = " + width + " Height = " + height);

        // A screen twice the design width gives a factor of 2. The factors are computed once here.
        m_fScaleX = width / Define.SCREEN_WIDTH;
        m_fScaleY = height / Define.SCREEN_HEIGHT;

        Define.Log("Screen ScaleX = " + m_fScaleX + " ScaleY = " + m_fScaleY);

        // With the center at half width and height and the view as tall as the screen, screen
        // pixel (0,0) maps to world (0,0) vertically, and horizontally when the camera's aspect
        // matches the screen.
        Vector3 vecPosition = new Vector3(width / 2, height / 2, m_trsPosition.position.z);
        m_trsPosition.position = vecPosition;

        m_camParent.orthographicSize = height / 2;
    }
    //------------------------------------------------------------------------
    public float GetScaleX()
    {
        return m_fScaleX;
    }
    //------------------------------------------------------------------------
    public float GetScaleY()
    {
        return m_fScaleY;
    }
    //------------------------------------------------------------------------
    private void SetTransformSpriteText(System.Object objSprite)
    {
        if (objSprite == null)
        {
            return;
        }
        SpriteText objText = (SpriteText)objSprite;

        Define.Log("SetTransformSpriteText = " + objText.name);

        Vector3 vec3Pos = objText.transform.position;
        vec3Pos.x = vec3Pos.x * m_fScaleX;
        vec3Pos.y = vec3Pos.y * m_fScaleY;
        objText.transform.position = vec3Pos;

        Vector3 vec3Scale = objText.transform.localScale;
        vec3Scale.x = vec3Scale.x * m_fScaleX;
        vec3Scale.y = vec3Scale.y * m_fScaleY;
        objText.transform.localScale = vec3Scale;
    }
    //------------------------------------------------------------------------
    private void SetTransformGameObject(System.Object objSprite)
    {
        if (objSprite == null)
        {
            return;
        }
        MeshUI objGameObject = (MeshUI)objSprite;
        Vector3 vec3Pos = objGameObject.transform.position;
        vec3Pos.x = vec3Pos.x * m_fScaleX;
        vec3Pos.y = vec3Pos.y * m_fScaleY;
        objGameObject.transform.position = vec3Pos;

        Vector3 vec3Scale = objGameObject.transform.localScale;
        vec3Scale.x = vec3Scale.x * m_fScaleX;
        // Mesh UI takes the y factor on its local z scale and leaves local y unchanged.
        vec3Scale.z = vec3Scale.z * m_fScaleY;
        objGameObject.transform.localScale = vec3Scale;
    }
    //------------------------------------------------------------------------
    public void SetVisual(bool isActive)
    {
        if (isActive == false)
        {
            // A far plane at 1 clips away everything beyond that distance; 1000 brings content
            // back.
            m_camParent.farClipPlane = 1.0f;
        }
        else
        {
            m_camParent.farClipPlane = 1000.0f;
        }
    }
}
