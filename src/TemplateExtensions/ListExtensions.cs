/*
 * Shuffle(): puts a list in a random order in place (Fisher-Yates, with UnityEngine.Random).
 */
using System.Collections.Generic;

namespace TemplateExtensions
{
	public static class ListExtensions
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int r = UnityEngine.Random.Range(0, i + 1);
				T t = list[i];
				list[i] = list[r];
				list[r] = t;
			}
		}
	}
}
