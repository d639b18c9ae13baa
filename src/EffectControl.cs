/*
 * Provides effect hooks for initialization by course index and for triggers switched on or off by
 * name; every body is empty.
 */
using UnityEngine;

public class EffectControl : MonoBehaviour
{
    public EffectControl()
    {
    }

    void Start()
    {
    }

    public void Init(int nSelCourse)
    {
    }

    void LateUpdate()
    {
    }

    public void TriggerOn(string strTriggerName)
    {
    }

    public void TriggerOff(string strTriggerName)
    {
    }
}
