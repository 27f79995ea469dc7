using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

/// <summary>The costume change on the episode selection (CostumeChangeControll) through the server.</summary>
public class CostumeTests
{
	[Fact]
	public void TheCostumeTappedIsWornOnTheServerAndInTheGame()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/EpisodeButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeSelect && GameObject.Find("EpisodeMenu") != null && !SingletonMonoBehaviour<GameManager>.Instance.IsFade());
			GameRun.Tap(GameObject.Find("EpisodeMenu/dressButton"));
			// Aoi's costumes: the uniform she wears and the swimsuit a new user owns too.
			CostumeIconObj swimsuit = null;
			GameRun.StepUntil(() => (swimsuit = Object.FindObjectsOfType<CostumeIconObj>().FirstOrDefault(i => i.CostumeID == 201)) != null);
			Assert.Equal(new[] { 101, 201 }, Object.FindObjectsOfType<CostumeIconObj>().Select(i => i.CostumeID).OrderBy(i => i));
			Assert.True(Object.FindObjectsOfType<CostumeIconObj>().Single(i => i.CostumeID == 101).IsWear);
			GameRun.Tap(swimsuit.gameObject);
			// The curtain closes, the new model loads, the curtain opens, and the curtain's end lets touches in again.
			Transform costumes = GameObject.Find("CostumeChange").transform;
			GameRun.StepUntil(() => !costumes.Find("touchDefender").gameObject.activeSelf);
			var worn = user.Costumes.Single(c => c.costume_id == 201);
			Assert.Equal(worn.user_costume_id, user.Members.Single(m => m.member_id == 1).user_costume_id);
			Assert.Equal(201, SingletonMonoBehaviour<GameManager>.Instance.Player.GetJallelixMemberList()[1].CostumeID);
			Assert.Equal("0201", SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentLive2D.Live2DName);
			Assert.Equal("Aoi swimsuit", costumes.Find("costumeNameLabel").GetComponent<UILabel>().text);
			Assert.True(swimsuit.IsWear);
		}
	}
}
