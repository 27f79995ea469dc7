// The BattleTutorialStart scene: the question whether to play the battle tutorial, with the tutorial's API it calls.
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	static void BuildBattleTutorialStart(GameObject root)
	{
		root.AddComponent<TutorialApi>();
		Fill(root.AddComponent<BattleTutorialStart>(), 0);
	}
}
