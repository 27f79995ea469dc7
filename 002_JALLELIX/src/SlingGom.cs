/*
 * Copies the target's local position onto this object every frame; with no target the object stays
 * put.
 */
using UnityEngine;

namespace JALLELIX
{
public class SlingGom : BattleBehaviour 
{
	[Header("GOMの張り付き先")]
	[SerializeField] private GameObject target;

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
		if( target == null)
			return;
		this.transform.localPosition = this.target.transform.localPosition;
	}
}
}
