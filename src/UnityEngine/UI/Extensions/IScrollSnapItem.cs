/*
 * Contract for a scroll-snap item that exposes its content RectTransform and switches between a
 * normal and a selected state.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public interface IScrollSnapItem
	{
		RectTransform Content { get; }

		void NormalState();
		void SelectedState();
	}
}
