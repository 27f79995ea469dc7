/*
 * Places and fills the battle background. On start the object takes the enemy controller's local
 * position. CreateBG loads the background texture and a sprite setting text through the resource
 * manager.
 */
using UnityEngine;
using System.Linq;

namespace JALLELIX
{
public class BgController : BattleBehaviour , IJallelixController
{
	[SerializeField] private UITexture bgTexture;
	public UITexture BgTexture { get { return this.bgTexture; }set { this.bgTexture = value; } }
	
	protected override void Start()
	{
		base.Start();
		this.gameObject.transform.localPosition = this.Controller<EnemyController>().gameObject.transform.localPosition;
	}

    public void CreateBG(string _file_name)
    {
        string path_name = _file_name + "@" + _file_name + ".png";

        this.BgTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Texture>(path_name);

		path_name = _file_name + "@sprite_setting.txt";

		var text = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path_name);

		// Only the first parsed CSV row is used; with no rows the result is null and the texture
		// keeps its current position and size.
		var setting = JallelixUtility.CSVParse<StageSpriteSetting>(text.text).FirstOrDefault();

		if(setting != null)
		{
			this.BgTexture.transform.localPosition = new Vector3(setting.posion_x , setting.posion_y , 0f);
	
			// One scale value sets both width and height, so the background widget is made square.
			this.BgTexture.width = setting.scale;
			this.BgTexture.height = setting.scale;
		}


    }
	public class StageSpriteSetting
	{
		public float posion_x { get; set; }
		public float posion_y { get; set; }
		public int scale{ get; set; }
	}
}
}
