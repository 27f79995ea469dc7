/*
 * Concrete serializable tables that map label names to command indices and scenario variable names
 * to string values, each with its pair type.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
    [Serializable]
    public class LabelTable : Serialize.SerializableDictionary.TableBase<string, int, LabelPair> { }

    [Serializable]
    public class LabelPair : Serialize.SerializableDictionary.KeyAndValue<string, int> { }

    [Serializable]
    public class ScenarioValueTable : Serialize.SerializableDictionary.TableBase<string, string, ScenarioValuePair> { }

    [Serializable]
    public class ScenarioValuePair : Serialize.SerializableDictionary.KeyAndValue<string, string> { }
}
