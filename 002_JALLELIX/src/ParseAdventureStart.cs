/*
 * Scenario command whose Execute is overridden to do nothing, not even the base Execute.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseAdventureStart : ParseBase
	{
		public ParseAdventureStart()
		{
		}

		public override void Execute()
		{
		}
	}
}
