/*
 * Read-only version and revision strings for the application and its data.
 */
using UnityEngine;


public interface INetworkProperties
{
    string ApplicationVersion { get; }
    string ResourceRevision { get; }
    string FormatVersion { get; }
    string MasterRevision { get; }
}
