/*
 * Battle behaviour that only passes Awake, Start and Update on to its base class.
 */
using UnityEngine;

namespace JALLELIX
{
public class SlingQuad : BattleBehaviour 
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
		base.Update();
	}
}
}
