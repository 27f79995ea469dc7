/*
 * Component that fires its configured cue once at Start and then disables itself; subclasses
 * decide what playing means by overriding the PlayAudio setter, and a cueID below zero plays
 * nothing.
 */
using UnityEngine;

namespace JALLELIX
{
    public class AudioPlayer : JallelixBehaviour
    {
        [SerializeField] private int cueID = -1;

        protected int CueID
        {
            get
            {
                return cueID;
            }
        }

        public bool VFXPlayAudio
        {
            set
            {
                PlayAudio = value;
            }
        }

        public virtual bool PlayAudio
        {
            set
            {

            }
        }

        protected override void Start()
        {
            base.Start();

            enabled = false;
            if (CueID >= 0)
            {
                VFXPlayAudio = true;
            }
        }
    }
}
