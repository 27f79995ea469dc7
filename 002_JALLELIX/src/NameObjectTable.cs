/*
 * Serializable table that maps integer name IDs to scene GameObjects, together with its key-value
 * pair type.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
    [Serializable]
    public class NameObjectTable : Serialize.SerializableDictionary.TableBase<int, GameObject, NameObjectPair> { }

    [Serializable]
    public class NameObjectPair : Serialize.SerializableDictionary.KeyAndValue<int, GameObject> { }
}
