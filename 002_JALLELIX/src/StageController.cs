/*
 * Loads a stage prefab by bundle name, replacing the current stage only when the name differs,
 * then relocates camera and target.
 */
using UnityEngine;
using System.IO;
namespace JALLELIX
{
public class StageController : BattleBehaviour ,IJallelixController
{
	
	public float DistanceBetweenStage { get { return this.stage.DistanceBetweenStage; }}
  
	private Stage stage { get; set; }

	public void StartCreateStage(string _name, System.Action _on_complete)
	{
		var prev_stage = this.stage;
		// Stages are compared by file name, so "a/stage1" and "stage1" count as the same stage and
		// are not reloaded.
		if( this.stage == null || this.stage.name != Path.GetFileName(_name) )
		{
			this.CreateStage(_name);
		}
		if( prev_stage != null && prev_stage != this.stage )
		{
			GameObject.Destroy(prev_stage.gameObject);
		}
		this.Controller<SlingshotCameraController>().Relocate();
		this.Controller<ShootTargetController>().Relocate();
		if(_on_complete != null)
		_on_complete();
	}
	// ステージ作成
	void CreateStage(string _bundle)
	{
		var stage = JallelixUtility.GetInstantiateObject<GameObject>(_bundle +"@" + _bundle +".prefab");
        stage.name = Path.GetFileName(_bundle);
		JallelixUtility.SetParent(this.gameObject , stage);
        this.stage = stage.GetComponent<Stage>();
        this.Controller<SlingshotCameraController>().Initialize(stage , this.stage.DistanceBetweenStage , this.stage.OffsetY);
	}
}
}
