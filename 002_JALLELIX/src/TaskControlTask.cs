/*
 * Single-step tasks that set up buttons or reset a target's position, scale, alpha or color. Each
 * applies its change on the first step and yields -1 at once, so the player then starts the next
 * task. Position and scale are offsets from the start values that IBaseProperty recorded, while
 * alpha and color are absolute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// カーソルとかでボタンの振り分けをする奴
	/// </summary>
	public class SetTouchLinkObject : TaskBase
	{
		GameObject target;
		GameObject linkObject;

		public SetTouchLinkObject( ScenarioContext _context, GameObject _target, GameObject _linkObject, bool _clickOver = false )  : base( _context ) {
			target = _target;
			linkObject = _linkObject;
		}

		public override IEnumerator Run()
		{
			var button = target.GetComponent<IButtonProperty>();
			if( button != null )
			{
				button.TouchLinkObject = linkObject;
				// The button is enabled exactly when a link target is given, so passing null both
				// clears the link and disables the button.
				button.Enable = (linkObject!=null) ? true : false;
			}
			yield return -1;
		}
	}

	public class SetButton : TaskBase
	{
		GameObject target;
		bool enable;

		public SetButton( ScenarioContext _context, GameObject _target, bool _enable = true )  : base( _context ) {
			target = _target;
			enable = _enable;
		}

		/// <summary>
		/// 実行
		/// 押せるかどうか
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// The target must carry an IButtonProperty component.
			var button = target.GetComponent<IButtonProperty>();
			button.Enable = enable;
			if( enable )
			{
				// Enabled buttons get the context's ScenarioScripts as their notify target;
				// disabled buttons get none.
				button.NotifyTarget = context.Handler;
			}
			else
			{
				button.NotifyTarget = null;
			}
			yield return -1;
		}
	}

	/// <summary>
	/// 指定の座標に配置する
	/// </summary>
	public class InitPos : TaskBase
	{
		GameObject target;
		Vector3 pos;
		bool active;

		public InitPos( ScenarioContext _context, GameObject _target, Vector3 _pos, bool _active = false )  : base( _context ) {
			target = _target;
			pos = _pos;
			active = _active;
		}

		public override IEnumerator Run()
		{
			var baseProperty = target.GetComponent<IBaseProperty>();
			if( baseProperty != null ) {
				// Stopping tweens first keeps a running MoveTo from overwriting the new position
				// on later frames.
				iTween.Stop(target);
				// Offset from the snapshot: an initial (100, 0, 0) plus a pos of (0, 50, 0) places
				// the target at (100, 50, 0), and a zero pos restores the start position.
				target.transform.localPosition = baseProperty.InitialPosition+pos;
				// active defaults to false, so without that argument the object is hidden after
				// being placed.
				target.SetActive(active);
			}
			yield return -1;
		}
	}

	/// <summary>
	/// スケールを指定値で配置
	/// </summary>
	public class InitScale : TaskBase
	{
		GameObject target;
		Vector3 scale;
		bool active;

		public InitScale( ScenarioContext _context, GameObject _target, Vector3 _scale, bool _active = false )  : base( _context ) {
			target = _target;
			scale = _scale;
			active = _active;
		}

		public override IEnumerator Run()
		{
			var baseProperty = target.GetComponent<IBaseProperty>();
			iTween.Stop(target);
			// Scale also adds to the start value: (1, 1, 1) plus (0.5, 0.5, 0) gives (1.5, 1.5,
			// 1), so a zero vector restores the start scale.
			target.transform.localScale = baseProperty.InitialScale+scale;
			target.SetActive(active);
			yield return -1;
		}
	}

	/// <summary>
	/// アルファ値を指定値で配置
	/// </summary>
	public class InitAlpha : TaskBase
	{
		GameObject target;
		float alpha;
		bool active;

		public InitAlpha( ScenarioContext _context, GameObject _target, float _alpha, bool _active = false )  : base( _context ) {
			target = _target;
			alpha = _alpha;
			active = _active;
		}

		public override IEnumerator Run()
		{
			var baseProperty = target.GetComponent<IBaseProperty>();
			iTween.Stop(target);
			// Sets alpha to the given value outright instead of offsetting it.
			baseProperty.Alpha = alpha;
			target.SetActive(active);
			yield return -1;
		}
	}

	/// <summary>
	/// 色を指定値で配置
	/// </summary>
	public class InitColor : TaskBase
	{
		GameObject target;
		Color color;
		bool active;

		public InitColor( ScenarioContext _context, GameObject _target, Color _color, bool _active )  : base( _context ) {
			target = _target;
			color = _color;
			active = _active;
		}

		public override IEnumerator Run()
		{
			var baseProperty = target.GetComponent<IBaseProperty>();
			iTween.Stop(target);
			if( baseProperty != null ) {
				baseProperty.Color = color;
			}
			// Activation is applied even when the target has no IBaseProperty and the color step
			// was skipped.
			target.SetActive(active);
			yield return -1;
		}
	}
}
