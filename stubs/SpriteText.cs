// Stand-in for the SpriteText text component of the sprite UI package: keeps its text and base
// position, glides with Move as CUIBase.Move does, and at Start asks the object SpriteCamera to
// scale it to the screen (SetTransformSpriteText), as MeshUI does for meshes.
using System.Collections;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	private Vector3 m_v3BasePosition;
	private Vector3 m_v3From;
	private Vector3 m_v3To;
	private float m_fTime;

	public string Text { get { return text; } }

	public void SetText(string strText) { text = strText ?? string.Empty; }

	void Awake() { m_v3BasePosition = transform.position; }

	void Start()
	{
		GameObject obj = GameObject.Find("SpriteCamera");
		if (obj)
		{
			obj.SendMessage("SetTransformSpriteText", this);
		}
	}

	public Vector3 GetBasePosition() { return m_v3BasePosition; }

	public void SetPosition(Vector3 v3Pos) { transform.position = v3Pos; }

	public void Move(Vector2 v2MoveLen, float fTime)
	{
		m_v3From = transform.position;
		m_v3To = m_v3From + new Vector3(v2MoveLen.x, v2MoveLen.y, 0f);
		m_fTime = fTime;
		StopCoroutine("MoveProcess");
		StartCoroutine("MoveProcess");
	}

	IEnumerator MoveProcess()
	{
		float fTime = 0f;
		while (m_fTime > fTime)
		{
			fTime += Time.deltaTime;
			transform.position = Vector3.Lerp(m_v3From, m_v3To, fTime / m_fTime);
			yield return new WaitForEndOfFrame();
		}
		transform.position = m_v3To;
	}
}
