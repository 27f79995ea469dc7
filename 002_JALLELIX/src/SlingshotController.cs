/*
 * Battle controller that adds nothing; its empty Update skips the base Update.
 */
using UnityEngine;
namespace JALLELIX
{
public class SlingshotController : BattleBehaviour , IJallelixController
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
	}
}
}
