/*
 * Holds one visual effect's targets, a value for each target, a resource path and a cue id, with
 * -1 as the default cue. Terminate empties and nulls the lists and the path, and the finalizer
 * calls it; after Terminate, Targets and Values stay null until reassigned.
 */
using System.Collections.Generic;

namespace JALLELIX
{
    public class VFXEntity
    {
        public List<BattlePerson> Targets { get; set; }
        public List<int> Values { get; set; }
        public string ResourcePath { get; set; }
        public int CueID { get; set; }

        public VFXEntity()
        {
            Targets = new List<BattlePerson>();
            Values = new List<int>();
            ResourcePath = string.Empty;
            CueID = -1;
        }

        ~VFXEntity()
        {
            Terminate();
        }

        public void Terminate()
        {
            if (Targets != null)
            {
                Targets.Clear();
            }
            Targets = null;

            if (Values != null)
            {
                Values.Clear();
            }
            Values = null;

            ResourcePath = null;
        }
    }
}
