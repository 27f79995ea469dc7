using System;
using System.Collections.Generic;
using System.IO;
using JALLELIX;
using UnityEngine;
using Xunit;

public class AudioTests
{
	static CriAtomSource Source(string name)
	{
		// Transform.Find gives null for a missing child, so a wrong player name fails with a null
		// reference, not an assertion.
		return AudioManager.Instance.transform.Find(name).GetComponent<CriAtomSource>();
	}

	[Fact]
	public void AudioManagerPlaysAndStopsBgmAndSeCues()
	{
		using (new GameRun())
		{
			// AudioManager adds the TITLE sheet from the streaming assets that ship with the game when it starts.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Logo, 5);
			AudioManager audio = AudioManager.Instance;
			audio.PlayBGM(AtomCueList.BGM_SE_VC.BGM_TITLE);
			audio.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_ENTER);
			EngineHost.Step();
			Assert.Equal("TITLE", Source("BGM_Player").cueSheet);
			Assert.Equal(AtomCueList.BGM_SE_VC.BGM_TITLE, Source("BGM_Player").cueId);
			Assert.Equal(AtomCueList.BGM_SE_VC.SE_MENU_ENTER, Source("SE_Player").cueId);
			Assert.True(audio.IsBGMPlaying);
			Assert.True(audio.IsSEPlaying);

			audio.StopBGM();
			audio.StopSE();
			EngineHost.Step();
			Assert.Equal(CriAtomSource.Status.Stop, Source("BGM_Player").status);
			Assert.Equal(CriAtomSource.Status.Stop, Source("SE_Player").status);
		}
	}

	[Fact]
	public void AfterLoginTheServedCueTableNamesTheCuesOfTheCommonSheet()
	{
		List<string> criWarnings = new List<string>();
		// Application.logMessageReceived is static, so the handler is removed in finally;
		// otherwise it would keep collecting messages from later tests.
		Application.LogCallback onLog = (condition, stackTrace, type) =>
		{
			if (condition.StartsWith("[CRIWARE]"))
			{
				criWarnings.Add(condition);
			}
		};
		Application.logMessageReceived += onLog;
		try
		{
			using (GameRun run = new GameRun())
			{
				run.ReachHome();
				AudioManager audio = AudioManager.Instance;
				Assert.Equal(AtomCueList.BGM_SE_VC.SE_BOSS_IN, audio.CueEntity.GetCueID(CueType.BGM_SE_VC, "SE_BOSS_IN"));
				// Cue IDs are looked up per cue type, so the same cue name under VOICE is not
				// found and gives -1.
				Assert.Equal(-1, audio.CueEntity.GetCueID(CueType.VOICE, "SE_BOSS_IN"));
				audio.PlaySE("SE_PIN_ZAKO_SHOT");
				EngineHost.Step();
				Assert.Equal("BGM_SE_VC", Source("SE_Player").cueSheet);
				Assert.Equal(AtomCueList.BGM_SE_VC.SE_PIN_ZAKO_SHOT, Source("SE_Player").cueId);
				Assert.True(audio.IsSEPlaying);
				Assert.Empty(criWarnings);
			}
		}
		finally
		{
			Application.logMessageReceived -= onLog;
		}
	}

	[Fact]
	public void VoiceSheetGoesToItsChannelOnlyInMultiChannelMode()
	{
		using (new GameRun())
		{
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Logo, 5);
			AudioManager audio = AudioManager.Instance;
			// Sheets are named VC_ plus the number padded to three digits: 7 gives "VC_007" and 12
			// gives "VC_012".
			audio.IsMultiVoiceChannel = true;
			audio.AddVoiceCueSheet(7, AudioManager.VoiceChannel.Boss);
			Assert.Equal("VC_007", Source("Voice_Player_6").cueSheet);

			// Leaving multi-channel mode clears the other channels; a member's sheet then goes to the leader.
			audio.IsMultiVoiceChannel = false;
			Assert.Equal(string.Empty, Source("Voice_Player_6").cueSheet);
			audio.AddVoiceCueSheet(12, AudioManager.VoiceChannel.Boss);
			Assert.Equal("VC_012", Source("Voice_Player_1").cueSheet);
		}
	}

	[Fact]
	public void VolumesSavedFromOptionsAreLoadedOnTheNextStart()
	{
		using (GameRun run = new GameRun())
		{
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Logo, 5);
			AudioManager.Instance.SaveVolumes(new UserOptionData { SEVolume = 7, BgmVolume = 3, VoiceVolume = 10 });
			// Unity writes the preferences when the player quits.
			PlayerPrefs.Save();

			run.Restart();
			AudioManager audio = AudioManager.Instance;
			// Volumes are saved as steps of 0 to 10 and read back as tenths: 7 gives 0.7, 3 gives
			// 0.3 and 10 gives 1.0.
			Assert.Equal(0.7f, audio.SEVolume);
			Assert.Equal(0.3f, audio.BgmVolume);
			Assert.Equal(1.0f, audio.VoiceVolume);
			// The loaded voice volume is also set on the voice players, not only on the manager.
			Assert.Equal(1.0f, Source("Voice_Player_4").volume);
		}
	}

	[Fact]
	public void GetCueInfoFindsTheAcfFileInTheStreamingAssets()
	{
		try
		{
			// acfInfo is static; it is cleared before the call so that an earlier run cannot
			// satisfy the checks, and cleared again in finally.
			CriAtomAcfInfo.acfInfo = null;
			Assert.True(CriAtomAcfInfo.GetCueInfo(true, Application.streamingAssetsPath));
			Assert.Equal("JALLELIX", CriAtomAcfInfo.acfInfo.name);
			Assert.Equal("JALLELIX.acf", CriAtomAcfInfo.acfInfo.acfPath);
			Assert.Equal(Path.Combine(Application.streamingAssetsPath, "JALLELIX.acf"), CriAtomAcfInfo.acfInfo.acfFilePath);
			Assert.Empty(CriAtomAcfInfo.acfInfo.acbInfoList);
		}
		finally
		{
			CriAtomAcfInfo.acfInfo = null;
		}
	}

	[Fact]
	public void GetCueInfoFailsOnAFolderWithoutAcfFile()
	{
		// A folder with a new GUID in its name keeps runs apart; it is deleted with its contents
		// in finally.
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jallelix-acf-" + Guid.NewGuid().ToString("N"))).FullName;
		try
		{
			CriAtomAcfInfo.acfInfo = null;
			// A folder that exists but holds no ACF file gives false and leaves acfInfo null,
			// while a folder that does not exist throws.
			Assert.False(CriAtomAcfInfo.GetCueInfo(true, folder));
			Assert.Null(CriAtomAcfInfo.acfInfo);
			Assert.Throws<DirectoryNotFoundException>(() => CriAtomAcfInfo.GetCueInfo(true, Path.Combine(folder, "missing")));
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}
}
