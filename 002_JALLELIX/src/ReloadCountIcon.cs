/*
 * Shows a reload count in a child label named "Count"; the icon starts hidden in Awake.
 */
using UnityEngine;

namespace JALLELIX
{
public class ReloadCountIcon : BattleBehaviour 
{
	private UILabel countLabel;

	public int ReloadCount
	{ 
		get 
		{ 
			return int.Parse( this.countLabel.text );
		} 
		set
		{
			this.CountLabel.text = value.ToString();
			if(value > 0 )
				this.gameObject.SetActive(true);
			else
				this.gameObject.SetActive(false);
		}
	
	}
	/// <summary>
	/// Looks the child up again while the cached field is still null.
	/// </summary>
	public UILabel CountLabel { get { return this.countLabel ?? this.transform.FindChild("Count").GetComponent<UILabel>(); } }
	protected override void Awake()
	{
		base.Awake();
		this.countLabel = this.transform.FindChild("Count").GetComponent<UILabel>();
		this.gameObject.SetActive(false);
	}
	
	protected override void Start() 
	{	
		base.Start();
	}
	
	protected override void Update()
	{
		
	}

	/// <summary>
	/// Unlike the ReloadCount setter, this shows the icon even for zero.
	/// </summary>
	public void SetCount(int count)
	{
		gameObject.SetActive(true);
		countLabel.text = count.ToString();
	}
	
}
}
