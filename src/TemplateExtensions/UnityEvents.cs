/*
 * Serializable event types carrying a Vector3 or a GameObject, so they can be set up in the Unity
 * inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TemplateExtensions
{
	[Serializable]
	public class UnityVector3Event : UnityEvent<Vector3> { }

	[Serializable]
	public class UnityGameObjectEvent : UnityEvent<GameObject> { }
}
