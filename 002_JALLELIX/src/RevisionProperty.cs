/*
 * ScriptableObject holding one revision string, editable in the inspector and through Revision.
 */
using UnityEngine;

namespace JALLELIX
{
    public class RevisionProperty : ScriptableObject
    {
        [Header("リビジョン")]
        [SerializeField]
        private string revision = string.Empty;

        public static RevisionProperty Create( string path )
        {
            // path is not used, and the instance exists only in memory until something saves it.
            return ScriptableObject.CreateInstance<RevisionProperty>();
        }

        public string Revision
        {
            get
            {
                return this.revision;
            }
            set
            {
                this.revision = value;
            }
        }
    }
}
