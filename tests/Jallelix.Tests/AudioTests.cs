using System;
using System.IO;
using JALLELIX;
using UnityEngine;
using Xunit;

public class AudioTests
{
	static CriAtomSource Source(string name)
	{
		return AudioManager.Instance.transform.Find(name).GetComponent<CriAtomSource>();
	}

	[Fact]
	public void AudioManagerPlaysAndStopsBgmAndSeCues()
	{
		using (new GameRun())
		{
			// AudioManager adds the TITLE sheet from the streaming assets when it starts.
			File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "TITLE.acb"), new byte[0]);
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
	public void VoiceSheetGoesToItsChannelOnlyInMultiChannelMode()
	{
		using (new GameRun())
		{
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Logo, 5);
			AudioManager audio = AudioManager.Instance;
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
			Assert.Equal(0.7f, audio.SEVolume);
			Assert.Equal(0.3f, audio.BgmVolume);
			Assert.Equal(1.0f, audio.VoiceVolume);
			Assert.Equal(1.0f, Source("Voice_Player_4").volume);
		}
	}

	[Fact]
	public void GetCueInfoFindsTheAcfFileInAFolder()
	{
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jallelix-acf-" + Guid.NewGuid().ToString("N"))).FullName;
		try
		{
			File.WriteAllBytes(Path.Combine(folder, "TITLE.acb"), new byte[0]);
			File.WriteAllBytes(Path.Combine(folder, "JALLELIX.acf"), new byte[0]);
			CriAtomAcfInfo.acfInfo = null;
			Assert.True(CriAtomAcfInfo.GetCueInfo(true, folder));
			Assert.Equal("JALLELIX", CriAtomAcfInfo.acfInfo.name);
			Assert.Equal("JALLELIX.acf", CriAtomAcfInfo.acfInfo.acfPath);
			Assert.Equal(Path.Combine(folder, "JALLELIX.acf"), CriAtomAcfInfo.acfInfo.acfFilePath);
			Assert.Empty(CriAtomAcfInfo.acfInfo.acbInfoList);
		}
		finally
		{
			CriAtomAcfInfo.acfInfo = null;
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void GetCueInfoFailsOnAFolderWithoutAcfFile()
	{
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jallelix-acf-" + Guid.NewGuid().ToString("N"))).FullName;
		try
		{
			File.WriteAllBytes(Path.Combine(folder, "TITLE.acb"), new byte[0]);
			CriAtomAcfInfo.acfInfo = null;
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
