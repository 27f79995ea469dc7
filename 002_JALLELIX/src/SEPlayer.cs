/*
 * Plays the inherited CueID as a sound effect through the AudioManager singleton, ignoring the
 * value assigned.
 */
using UnityEngine;

namespace JALLELIX
{
    public class SEPlayer : AudioPlayer
    {
        public override bool PlayAudio
        {
            set
            {
                // SE Play.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(CueID);
            }
        }
    }
}
