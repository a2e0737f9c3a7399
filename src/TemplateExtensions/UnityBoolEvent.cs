/*
 * Serializable event type carrying a bool, so it can be set up in the Unity inspector.
 */
using System;
using UnityEngine.Events;

namespace TemplateExtensions
{
	[Serializable]
	public class UnityBoolEvent : UnityEvent<bool> { }
}
