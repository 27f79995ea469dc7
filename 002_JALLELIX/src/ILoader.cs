/*
 * A loader started through a coroutine that reports progress as Now out of Total.
 */
using UnityEngine;

namespace JALLELIX
{
	public interface ILoader
	{
		bool IsDone { get; }
		int Total { get; }
		int Now { get; }

		Coroutine Load();
	}
}
