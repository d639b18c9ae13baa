/*
 * On Awake, initializes CXMLManager, then auto-connects through the assigned ConnectManager when
 * m_isServerConnect is set.
 */
using UnityEngine;


class TestInit : MonoBehaviour
{
    public ConnectManager m_clsConnetManager;

    void Awake()
    {
        CXMLManager.Init();

        if( m_isServerConnect && m_clsConnetManager != null )
        {
            m_clsConnetManager.AutoConnect();
        }
    }
    void Update()
    {

    }
    public bool m_isServerConnect;
}
