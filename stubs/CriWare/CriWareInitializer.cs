// Stand-in for CRIWARE's CriWareInitializer component and its file system settings: keeps the settings the game reads (the number of installers, the middleware's default 2).
using System;
using UnityEngine;

public class CriWareInitializer : MonoBehaviour
{
	public CriFsConfig fileSystemConfig = new CriFsConfig();
}

[Serializable]
public class CriFsConfig
{
	public int numberOfInstallers = 2;
}
