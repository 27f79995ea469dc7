/*
 * Plays game audio through CRI Atom sources: one SE source, one BGM source with a fader, and one
 * voice source per VoiceChannel, all created as children in Awake. Cue sheets are registered with
 * CriAtom and then assigned to sources by ChangeCueSheet. PlayAudio plays nothing on a source that
 * has no sheet, so a sheet must be added before its cues can sound. Voice sheets are tracked per
 * member id in currentVoiceSheet, which registers each sheet once and lets ClearVoiceCueSheet or
 * LoadAcf drop them all. The string overloads of the play methods resolve a cue name to its id
 * through CueEntity, which LoadCueTable fills, and volumes persist through LocalSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

namespace JALLELIX
{
    public class AudioManager : SingletonMonoBehaviour<AudioManager>
    {
        /// <summary>
        /// Volume for each channel when LocalSave has no stored value; SaveVolumes divides option
        /// values by 10, so an option value of 5 gives this same 0.5.
        /// </summary>
        public const float VolumeDefaultValue = 0.5f;

        /// <summary>
        /// Selects which sources ChangeCueSheet retargets; All covers BGM and SE but not voice, and
        /// also records the sheet as currentCueSheet.
        /// </summary>
        public enum PlayerType
        {
            BGM,
            SE,
            Voice,
            All,
        };

        /// <summary>
        /// Each value indexes atomVoiceList; Num is the count (6) that sizes that list, not a
        /// playable channel.
        /// </summary>
        public enum VoiceChannel
        {
            Leader,
            First,
            Second,
            Third,
            Friend,
            Boss,
            Num
        }

        [SerializeField] private CriAtomSource atomSE;
        [SerializeField] private CriAtomSource atomBGM;
        [SerializeField] private List<CriAtomSource> atomVoiceList;

        /// <summary>
        /// Last sheet assigned with PlayerType.All; OnDestroy removes it from CriAtom.
        /// </summary>
        private string currentCueSheet;
        /// <summary>
        /// Maps a member id to its registered voice sheet name, so AddVoiceCueSheet registers each
        /// sheet once and PlayVoice can look it up by member.
        /// </summary>
        private Dictionary<int, string> currentVoiceSheet;
        /// <summary>
        /// Kept separately because one voice volume spans all six sources; the getter returns this
        /// value, not any source's volume.
        /// </summary>
        private float voiceVolume;
        private bool isMultiVoiceChannel;

        /// <summary>
        /// Cue id last requested through PlayBGM; -1 means none, and StopBGM resets it so the same
        /// cue can be started again.
        /// </summary>
        private int currentBGMCueId = -1;

        /// <summary>
        /// Directory prefix for the cue sheets, the ACF and the cue table kept in the cache; file
        /// names are appended directly, so AtomCueList.CachePath supplies any separator.
        /// </summary>
        private static readonly string CueSheetPath = Application.temporaryCachePath + AtomCueList.CachePath;

        public float SEVolume
        {
            get
            {
                return atomSE.volume;
            }

            set
            {
                atomSE.volume = value;
            }
        }

        public float BgmVolume
        {
            get
            {
                return atomBGM.volume;
            }

            set
            {
                atomBGM.volume = value;
            }
        }

        public float VoiceVolume
        {
            get
            {
                return voiceVolume;
            }

            set
            {
                voiceVolume = value;

                foreach (var voice in atomVoiceList)
                {
                    voice.volume = voiceVolume;
                }
            }
        }

        public bool IsBGMPlaying
        {
            get
            {
                return (atomBGM.status == CriAtomSource.Status.Playing);
            }
        }

        public bool IsSEPlaying
        {
            get
            {
                return (atomSE.status == CriAtomSource.Status.Playing);
            }
        }

        public bool IsVoicePlaying
        {
            get
            {
                // Checks only the Leader source, so other channels may still be playing when this
                // is false.
                return (atomVoiceList[(int)VoiceChannel.Leader].status == CriAtomSource.Status.Playing);
            }
        }

        public bool IsMultiVoiceChannel
        {
            get
            {
                return isMultiVoiceChannel;
            }

            set
            {
                // Toggles channels First through Boss while Leader stays active, and clears their
                // cue sheets, so after any change those channels stay silent in PlayAudio until a
                // sheet is assigned again.
                isMultiVoiceChannel = value;
                for (int i = (int)VoiceChannel.First; i < (int)VoiceChannel.Num; i++)
                {
                    atomVoiceList[i].gameObject.SetActive(value);
                    atomVoiceList[i].cueSheet = string.Empty;
                }
            }
        }

        public AtomCueEntity CueEntity { get; set; }

        public GameObject CriWare { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Sources are built only when InstanceObjectOnAwake returns true; otherwise none of
            // the setup below runs for this object.
            if (InstanceObjectOnAwake(gameObject))
            {
                var seObj = new GameObject("SE_Player");
                JallelixUtility.SetParent(gameObject, seObj, true);
                atomSE = seObj.AddComponent<CriAtomSource>();

                var bgmObj = new GameObject("BGM_Player");
                JallelixUtility.SetParent(gameObject, bgmObj, true);
                atomBGM = bgmObj.AddComponent<CriAtomSource>();
                // Only the BGM player gets a fader attached.
                atomBGM.player.AttachFader();

                atomVoiceList = new List<CriAtomSource>();
                // One source per VoiceChannel in enum order, named Voice_Player_1 to
                // Voice_Player_6, so index i matches channel i.
                for (int i = 0; i < (int)VoiceChannel.Num; i++)
                {
                    var voiceObj = new GameObject("Voice_Player_" + (i + 1));
                    JallelixUtility.SetParent(gameObject, voiceObj, true);
                    var voice = voiceObj.AddComponent<CriAtomSource>();
                    atomVoiceList.Add(voice);
                }

                // Starts in single-channel mode: only Leader is active and the other channels have
                // no sheet.
                IsMultiVoiceChannel = false;
                currentVoiceSheet = new Dictionary<int, string>();

                // Runs last because the volume setters write to the sources created above.
                LoadVolumes();
            }
        }

        protected override void Start()
        {
            base.Start();

            // The TITLE sheet is registered from relative .acb/.awb names and bound to both BGM
            // and SE.
            AddCueSheetFromStreamingAssets("TITLE");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // RemoveCueSheet discards exceptions, so teardown continues even if the sheet was
            // never registered.
            RemoveCueSheet(currentCueSheet);
            ClearVoiceCueSheet();
            atomSE = null;
            atomBGM = null;

            if (atomVoiceList != null)
            {
                for (int i = 0; i < atomVoiceList.Count; i++)
                {
                    atomVoiceList[i] = null;
                }

                atomVoiceList.Clear();
                atomVoiceList = null;
            }
        }

        public void LoadCueTable()
        {
            // Must run before the string-based Play methods; until then CueEntity is null and they
            // return without playing.
            CueEntity = AtomCueEntity.RestoreCueEntity(CueSheetPath);
        }

        public void LoadAcf()
        {
            // Requires CriWare to be set to the object holding the CriAtom component. Every sheet
            // it lists is removed and the voice map cleared before the ACF is swapped, so voice
            // sheets must be added again afterwards.
            var criAtom = CriWare.GetComponent<CriAtom>();
            foreach (var cueSheet in criAtom.cueSheets)
            {
                criAtom.RemoveCueSheetInternal(cueSheet.name);
            }
            currentVoiceSheet.Clear();

            CriAtomEx.UnregisterAcf();
            var acfPath = CueSheetPath + "JALLELIX.acf";
            CriAtomEx.RegisterAcf(null, acfPath);
        }

        public void AddCueSheetFromStreamingAssets(string _cue_name)
        {
            CriAtom.AddCueSheet(_cue_name, _cue_name + ".acb", _cue_name + ".awb");

            ChangeCueSheet(_cue_name, PlayerType.All);
        }

        public void AddCueSheetFromLocalStorage(string _cue_name)
        {
            // Unlike AddCueSheetFromStreamingAssets, the file names are prefixed with
            // CueSheetPath.
            CriAtom.AddCueSheet(_cue_name, CueSheetPath + _cue_name + ".acb", CueSheetPath + _cue_name + ".awb");

            ChangeCueSheet(_cue_name, PlayerType.All);
        }

        public void AddVoiceCueSheet(int _member_id, VoiceChannel _channel = VoiceChannel.Leader)
        {
            // Sheet names are zero-padded to three digits: member 7 gives VC_007, member 1234
            // gives VC_1234.
            var sheetName = string.Format("VC_{0:D3}", _member_id);
            // A repeated call for the same member skips registration and only reassigns the
            // existing sheet to the channel.
            if (!currentVoiceSheet.ContainsKey(_member_id))
            {
                CriAtom.AddCueSheet(sheetName, CueSheetPath + sheetName + ".acb", CueSheetPath + sheetName + ".awb");
                currentVoiceSheet.Add(_member_id, sheetName);
            }

            // In single-channel mode every voice goes to Leader; the VoiceChannel overload of
            // ChangeCueSheet repeats this check.
            if (!IsMultiVoiceChannel)
            {
                _channel = VoiceChannel.Leader;
            }

            ChangeCueSheet(sheetName, _channel);
        }

        public void RemoveVoiceCueSheet(int _member_id)
        {
            // Unknown member ids are ignored.
            if (!currentVoiceSheet.ContainsKey(_member_id))
            {
                return;
            }

            RemoveCueSheet(currentVoiceSheet[_member_id]);
            currentVoiceSheet.Remove(_member_id);
        }

        public void RemoveCueSheet(string _cue_name)
        {
            // Any exception from CriAtom is discarded, so callers such as OnDestroy can remove
            // sheets unconditionally.
            try
            {
                CriAtom.RemoveCueSheet(_cue_name);
            }
            catch (Exception)
            {
            }
        }

        public void ClearVoiceCueSheet()
        {
            // Null when Awake skipped its setup, e.g. when OnDestroy runs on such an object.
            if (currentVoiceSheet == null)
            {
                return;
            }

            foreach (var sheet in currentVoiceSheet)
            {
                RemoveCueSheet(sheet.Value);
            }

            // Cleared after the loop, since removing entries during enumeration would invalidate
            // the enumerator.
            currentVoiceSheet.Clear();
        }

        public void ChangeCueSheet(string _cue_name, PlayerType _type = PlayerType.All)
        {
            switch (_type)
            {
            case PlayerType.BGM:
                SetCueSheet(ref atomBGM, _cue_name);
                break;

            case PlayerType.SE:
                SetCueSheet(ref atomSE, _cue_name);
                break;

            case PlayerType.Voice:
                // CriAtomSource is a reference type, so setting the cue sheet through this local
                // copy still changes the Leader source in the list.
                CriAtomSource atom = atomVoiceList[(int)VoiceChannel.Leader];
                SetCueSheet(ref atom, _cue_name);
                break;

            case PlayerType.All:
                SetCueSheet(ref atomBGM, _cue_name);
                SetCueSheet(ref atomSE, _cue_name);
                currentCueSheet = _cue_name;
                break;
            }
        }

        public void ChangeCueSheet(string _cue_name, VoiceChannel _channel)
        {
            // Out-of-range values, including Num, are ignored.
            if (_channel < VoiceChannel.Leader || VoiceChannel.Num <= _channel)
            {
                return;
            }

            if (!IsMultiVoiceChannel)
            {
                _channel = VoiceChannel.Leader;
            }

            CriAtomSource atom = atomVoiceList[(int)_channel];
            SetCueSheet(ref atom, _cue_name);
        }

        private void SetCueSheet(ref CriAtomSource _source, string _sheet)
        {
            _source.cueSheet = _sheet;
        }

        public void PlaySE(int _cue_id)
        {
            PlayAudio(_cue_id, ref atomSE);
        }

        public void PlaySE(string _cue_name)
        {
            if (CueEntity == null || CueEntity.table == null)
            {
                return;
            }

            // Takes the first entry in the BGM_SE_VC table whose key matches; an unknown name
            // plays nothing.
            var cue = CueEntity.table[(int)CueType.BGM_SE_VC].FirstOrDefault(_value => _value.key == _cue_name);
            if (cue != null)
            {
                PlaySE(cue.id);
            }
            else
            {
            }
        }

        public void PlaySE(int _cue_id, float _change_volume)
        {
            PlayAudioWithChangeVolume(_cue_id, ref atomSE, _change_volume);
        }

        public void PlayBGM(int _cue_id)
        {
            // A request for the cue already playing is ignored so the track does not restart.
            if (currentBGMCueId == _cue_id)
            {
                return;
            }

            currentBGMCueId = _cue_id;
            PlayAudio(_cue_id, ref atomBGM);
        }

        public void PlayBGM(string _cue_name)
        {
            if (CueEntity == null || CueEntity.table == null)
            {
                return;
            }

            var cue = CueEntity.table[(int)CueType.BGM_SE_VC].FirstOrDefault(_value => _value.key == _cue_name);
            if (cue != null)
            {
                PlayBGM(cue.id);
            }
            else
            {
            }
        }

        public void PlayBGM(int _cue_id, float _change_volume)
        {
            // As in PlayBGM(int), a repeat of the current cue is ignored, so its volume is not
            // changed either.
            if (currentBGMCueId == _cue_id)
            {
                return;
            }

            currentBGMCueId = _cue_id;
            PlayAudioWithChangeVolume(_cue_id, ref atomBGM, _change_volume);
        }

        public void StopBGM()
        {
            // Resetting the id lets a later PlayBGM call start the same cue again.
            atomBGM.Stop();
            currentBGMCueId = -1;
        }

        public void StopSE()
        {
            if (atomSE != null)
            {
                atomSE.Stop();
            }
        }

        public void PlayVoice(int _cue_id, int _member_id = -1)
        {
            // A member id needs a sheet registered earlier by AddVoiceCueSheet; otherwise the
            // dictionary lookup throws KeyNotFoundException.
            if (_member_id != -1)
            {
                ChangeCueSheet(currentVoiceSheet[_member_id], PlayerType.Voice);
            }

            // Always plays on Leader, whatever channel the member's sheet was assigned to.
            CriAtomSource atom = atomVoiceList[(int)VoiceChannel.Leader];
            PlayAudio(_cue_id, ref atom);
        }

        public void PlayVoice(string _cue_name, int _member_id = -1)
        {
            if (CueEntity == null || CueEntity.table == null)
            {
                return;
            }

            // Voice names resolve through the VOICE table, not the BGM_SE_VC table used for SE and
            // BGM.
            var cue = CueEntity.table[(int)CueType.VOICE].FirstOrDefault(_value => _value.key == _cue_name);
            if (cue != null)
            {
                PlayVoice(cue.id, _member_id);
            }
            else
            {
            }
        }

        public void PlayVoice(int _cue_id, VoiceChannel _channel)
        {
            // Uses the channel as given, without the single-channel fallback to Leader; Num is
            // past the end of the list.
            CriAtomSource atom = atomVoiceList[(int)_channel];
            PlayAudio(_cue_id, ref atom);
        }

        public void PlayVoice(string _cue_name, VoiceChannel _channel)
        {
            if (CueEntity == null || CueEntity.table == null)
            {
                return;
            }

            var cue = CueEntity.table[(int)CueType.VOICE].FirstOrDefault(_value => _value.key == _cue_name);
            if (cue != null)
            {
                PlayVoice(cue.id, _channel);
            }
            else
            {
            }
        }

        private void PlayAudio(int _cue_id, ref CriAtomSource _source)
        {
            // A source with no sheet assigned plays nothing; this is what keeps cleared voice
            // channels silent.
            if (string.IsNullOrEmpty(_source.cueSheet))
            {
                return;
            }

            _source.Play(_cue_id);
        }

        private void PlayAudioWithChangeVolume(int _cue_id, ref CriAtomSource _source, float _volume)
        {
            // The volume stays on the source after the cue ends, and SEVolume or BgmVolume then
            // report it, so a later SaveVolumes stores it.
            _source.volume = _volume;

            PlayAudio(_cue_id, ref _source);
        }

        public void SaveVolumes(UserOptionData data)
        {
            // Option values are tenths: 7 becomes 0.7 on the source before being stored.
            SEVolume = data.SEVolume / 10.0f;
            BgmVolume = data.BgmVolume / 10.0f;
            VoiceVolume = data.VoiceVolume / 10.0f;

            SaveVolumes();
        }

        public void SaveVolumes()
        {
            LocalSave.SetFloat("SEVolume", SEVolume);
            LocalSave.SetFloat("BgmVolume", BgmVolume);
            LocalSave.SetFloat("VoiceVolume", VoiceVolume);
        }

        private void LoadVolumes()
        {
            // Missing keys fall back to VolumeDefaultValue.
            SEVolume = LocalSave.GetFloat("SEVolume", VolumeDefaultValue);
            BgmVolume = LocalSave.GetFloat("BgmVolume", VolumeDefaultValue);
            VoiceVolume = LocalSave.GetFloat("VoiceVolume", VolumeDefaultValue);
        }
    }
}
