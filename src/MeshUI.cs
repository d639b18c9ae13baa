/*
 * Hands this component to the SpriteCamera object, when one exists, through
 * SetTransformGameObject.
 */
using UnityEngine;

class MeshUI : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {
        GameObject obj = GameObject.Find("SpriteCamera");
        if (obj)
        {
            obj.SendMessage("SetTransformGameObject", this);
        }
    }
}
