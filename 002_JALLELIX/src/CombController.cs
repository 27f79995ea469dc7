/*
 * Shows a combo counter above each party member during battle. Start builds a centred UIGrid at
 * the party grid's position, holding one CombViewAnimator per party member, each tinted by that
 * member's attribute. StartCombEffect fills in one counter. The group methods play the convert or
 * remove animation on every visible counter. Counters are addressed by party member index, so the
 * list order follows Context.BattleParty.Members.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
public class CombController : BattleBehaviour , IJallelixController
{
    /// <summary>
    /// Always true, so CheckEffectEnd's wait loop ends on its first check and calls the callback at
    /// once.
    /// </summary>
    private bool IsCombComplete { get { return true; } }
    private List<CombViewAnimator> combViewList = new List<CombViewAnimator>();

    private UIGrid grid;

    protected override void Start()
    {
        base.Start();

        // With no LoadEntity, combViewList stays empty, so the methods that walk it do nothing.
        if(this.Context.LoadEntity == null)
            return;

        this.grid = new GameObject("CombEffectGrid").AddComponent<UIGrid>();
        JallelixUtility.SetParent(this.gameObject , this.grid.gameObject);
        // This position is replaced below by the party grid's position once the layout values are
        // set.
        this.grid.gameObject.transform.localPosition = new Vector3(0 , BattleParameter.PartyIconPosY , 0);

        this.grid.cellHeight = 0;
        this.grid.cellWidth = BattleParameter.PartyIconWidth;
        // Each cell is one party icon wide, with up to five cells per line, so counter i takes
        // slot i of a five-wide row.
        this.grid.maxPerLine = 5;

        this.grid.pivot = UIWidget.Pivot.Center;
        this.grid.gameObject.transform.localPosition = Controller<PartyController>().PartyGridLocalPosition;
		
		this.combViewList = new List<CombViewAnimator>();
		
        for (int i = 0; i < Context.BattleParty.Members.Count; i++)
        {
            // Each counter is a new instance of the template named by LoadEntity, kept inactive
            // until SetValue shows it.
            var view = GameObject.Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(this.Context.LoadEntity.CombViewTemplateName));
            view.name = "CombEffectView_" + i;
            view.SetActive(false);
			var animator = view.GetComponent<CombViewAnimator>();
			animator.Color = GetCombCountColor(Context.BattleParty.Members[i].Attribute);
            this.combViewList.Add(animator);
            JallelixUtility.SetParent(this.grid.gameObject , view);
        }
        // Reposition lays out the counters just added using the grid settings above.
        this.grid.Reposition();
    }

    public void StartCombEffect(int _index , int _comb_num)
    {
        // Out-of-range indexes are ignored, including every index when Start returned early and
        // the list is empty.
        if( _index < 0 || this.combViewList.Count <= _index )
            return;

        if(this.gameObject.activeInHierarchy == false)
			this.gameObject.SetActive(true);
		// Shown attack = buffed attack power × combo correction for the member's ComboCount,
		// rounded: for example 1000 with a correction of 1.5 shows 1500.
		var value = Mathf.RoundToInt(Context.BattleParty.Members[_index].BuffedAttackPower * BattleUtility.GetCombCorrection(Context.BattleParty.Members[_index].ComboCount));
		this.combViewList[_index].SetValue( _comb_num ,value );
    }
	/// <summary>
	/// Plays the convert animation on the visible counters and calls the callback straight away,
	/// without waiting for the animations.
	/// </summary>
	public void ConvertAttack(System.Action _on_complete)
    {
        foreach (var view in this.combViewList)
		{
			if(view.gameObject.activeInHierarchy == false)
				continue;

			view.PlayConvert();
		}
		_on_complete();
	}
    
    IEnumerator CheckEffectEnd( System.Action _on_complete)
    {
        while (IsCombComplete == false)
        {
            yield return 0;
        }

        _on_complete();
    }
    public void ClearCombEffect(int _index)
    {
        if( combViewList[_index] == null)
            return;

        combViewList[_index].PlayRemove();
    }
    public void ClearCombEffect(System.Action _on_complete)
    {
        foreach (var view in this.combViewList)
		{
			if(view.gameObject.activeInHierarchy == false)
				continue;

			view.PlayRemove();
		}
        
        // 本来は Animator で同期を取るのが良いが
        // Animator の param 操作を先にやってるから無理ぽ
		StartCoroutine(CheckCombEnd(_on_complete));
    }
    /// <summary>
    /// Polls once per frame until no counter is active in the hierarchy, then calls the callback;
    /// if none was active it calls back on the first check.
    /// </summary>
    IEnumerator CheckCombEnd( System.Action _on_complete )
	{
		while( this.combViewList.Any(_value => _value.gameObject.activeInHierarchy == true ))
		{
			yield return 0;
		}
		_on_complete();
	}

	private Color GetCombCountColor( AttributeType _type )
	{
		switch( _type )
		{
		case AttributeType.Arts:
			return BattleParameter.ArtsCombCountColor;
		case AttributeType.Science:
			return BattleParameter.ScienceCombCountColor;
		case AttributeType.Physical:
			return BattleParameter.PhysicalCombCountColor;
		}
		// Attributes other than Arts, Science and Physical get white.
		return Color.white;
	}
}
}
