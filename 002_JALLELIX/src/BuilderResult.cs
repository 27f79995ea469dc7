/*
 * Scene behaviour for the build result, setting the build BGM before base.Start runs.
 */
using UnityEngine;

namespace JALLELIX
{
public class BuilderResult : MetaSceneBehaviour
{
	protected override void Awake()
	{
		base.Awake();
		return;
	}

	protected override void Start()
	{
		bgmId = AtomCueList.BGM_SE_VC.BGM_SYNTHE;

		base.Start();

		return;
	}
}
}
