// Stand-in helper shared by the plug-in managers (billing, realtime multiplayer): answers posted
// now are raised in a later frame by the manager component, as a plug-in's callbacks arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginAnswers<TManager> : MonoBehaviour
{
	private static readonly List<Action> s_pending = new List<Action>();

	internal static void Post(Action answer) { s_pending.Add(answer); }

	// The answers posted before this frame are raised now.
	void Update()
	{
		Action[] answers = s_pending.ToArray();
		s_pending.Clear();
		foreach (Action answer in answers)
		{
			answer();
		}
	}
}
