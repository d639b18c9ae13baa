using UnityEngine;

/// <summary>
/// The test scene: TestInit with the managers its connect path needs. TestInit's Awake loads the
/// options and, as m_isServerConnect is set, connects at once. The host loads it first when
/// started with "--scene TestScene".
/// </summary>
static class TestScene
{
	public const string NAME = "TestScene";

	public static void Build()
	{
		// Made before TestInit so that their Awake runs first (NetManager sets the addresses);
		// NetManager's log lines go to InputManager and the connect results to ConnectManager
		// through MsgRouter.
		BootScene.BuildInputManager();
		new GameObject("NetManager").AddComponent<NetManager>();
		new GameObject("MsgRouter").AddComponent<CMsgRouter>();
		ConnectManager csConnectManager = new GameObject("ConnectManager").AddComponent<ConnectManager>();

		TestInit csTestInit = new GameObject("TestInit").AddComponent<TestInit>();
		csTestInit.m_clsConnetManager = csConnectManager;
		csTestInit.m_isServerConnect = true;
	}
}
