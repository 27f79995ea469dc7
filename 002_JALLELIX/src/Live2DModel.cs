using System.Collections.Generic;
using live2d;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// One costume's Live2D character, as Live2DModelController builds it. The controller hands it
	/// the files it loaded (moc, textures, physics, pose, expressions, motions with their
	/// parameters, setting); Initialize builds the Live2D model from them: the moc into a
	/// Live2DModelUnity with its textures, each motion into a Live2DMotion with the fades and loop
	/// of its Live2DMotionParam, each expression into the parameter values it names. A reserved
	/// motion starts at the next frame in the model's MotionQueueManager; each frame the queue
	/// moves the parameters, the chosen expression sets its own over them and the model is
	/// updated; the controller's camera draws it into the render target it is initialized with.
	/// The physics and pose files are only kept: the Live2D library has nothing that runs them.
	/// </summary>
	public class Live2DModel : JallelixBehaviour
	{
		/// <summary>
		/// The fade times (in ms) and loop flag of one motion.
		/// </summary>
		public class Live2DMotionParam
		{
			public int FadeIn { get; set; }
			public int FadeOut { get; set; }
			public bool IsLoop { get; set; }
		}

		/// <summary>
		/// Where the model stands in its canvas and how large it is drawn.
		/// </summary>
		public class Live2DSetting
		{
			public Vector3 Position { get; set; }
			public float Scale { get; set; }
		}

		public string Live2DName { get; set; }
		public TextAsset MocFile { get; set; }
		public Texture2D[] Textures { get; set; }
		public TextAsset PhysicsFile { get; set; }
		public TextAsset PoseFile { get; set; }
		public Dictionary<string, TextAsset> Expressions { get; set; }
		public Dictionary<string, List<TextAsset>> Motions { get; set; }
		public Dictionary<string, Live2DMotionParam> MotionParams { get; set; }
		public Live2DSetting Setting { get; set; }
		public bool IsTapReaction { get; set; }

		// The size of the model's canvas, from the "layout" of its model json.
		public float BaseWidth { get; private set; }
		public float BaseHeight { get; private set; }

		// The object whose texture the model is drawn into.
		public GameObject DispleyObject { get; private set; }

		private Live2DModelUnity live2DModel;
		private MotionQueueManager motionManager = new MotionQueueManager();
		private Dictionary<string, List<Live2DMotion>> motions;
		// Expression name -> parameter id -> value.
		private Dictionary<string, Dictionary<string, float>> expressions;
		private GameObject hitArea;

		private string reservedMotion;
		private string currentExpression;
		private bool visibleHitArea;

		public void SetUpValue(live2d.Value _json)
		{
			live2d.Value layout = _json.get("layout");
			BaseWidth = float.Parse(layout.get("width").toString(), System.Globalization.CultureInfo.InvariantCulture);
			BaseHeight = float.Parse(layout.get("height").toString(), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Builds the Live2D model from the files the controller loaded, draws it into the target's
		/// texture, and puts the hit areas on the target.
		/// </summary>
		public void Initialize(GameObject _target)
		{
			DispleyObject = _target;
			Live2DModelController controller = SingletonMonoBehaviour<Live2DModelController>.Instance;
			controller.MakeRenderTarget(_target);
			transform.localPosition = Setting.Position;
			transform.localScale = transform.localScale * Setting.Scale;

			live2DModel = Live2DModelUnity.loadModel(MocFile.bytes);
			for (int i = 0; i < Textures.Length; i++)
			{
				live2DModel.setTexture(i, Textures[i]);
			}

			motions = new Dictionary<string, List<Live2DMotion>>();
			foreach (KeyValuePair<string, List<TextAsset>> pair in Motions)
			{
				Live2DMotionParam param = null;
				MotionParams.TryGetValue(pair.Key, out param);
				motions[pair.Key] = pair.Value.ConvertAll(file => LoadMotion(file, param));
			}

			// An expression file is JSON listing the values it gives parameters:
			// {"params":[{"id":"PARAM_EYE_L_OPEN","val":0.5}, ...]}; each value is set over the motion.
			expressions = new Dictionary<string, Dictionary<string, float>>();
			foreach (KeyValuePair<string, TextAsset> pair in Expressions)
			{
				Dictionary<string, float> values = new Dictionary<string, float>();
				foreach (live2d.Value param in Json.parseFromBytes(pair.Value.text.ToCharArray()).get("params").getVector(null))
				{
					values[param.get("id").toString()] = param.get("val").toFloat();
				}
				expressions[pair.Key] = values;
			}

			hitArea = Instantiate(controller.HitAreaObj);
			JallelixUtility.SetParent(_target, hitArea, true);
			VisualizeHitArea(controller.DebugHitArea);
		}

		private static Live2DMotion LoadMotion(TextAsset _file, Live2DMotionParam _param)
		{
			Live2DMotion motion = Live2DMotion.loadMotion(_file.bytes);
			// Without a parameter the motion keeps the fades its file gives, and plays once.
			if (_param != null)
			{
				motion.setFadeIn(_param.FadeIn);
				motion.setFadeOut(_param.FadeOut);
				motion.setLoop(_param.IsLoop);
			}
			return motion;
		}

		/// <summary>
		/// The motion (one of the files of that name) starts at the next frame, replacing the one
		/// playing; a later reservation in the same frame wins.
		/// </summary>
		public void ReserveMotion(string _motion_name)
		{
			reservedMotion = _motion_name;
		}

		/// <summary>
		/// The expression's parameter values are set over the motion from the next frame on.
		/// </summary>
		public void SetExpression(string _expression_name)
		{
			if (Expressions != null && Expressions.ContainsKey(_expression_name))
			{
				currentExpression = _expression_name;
			}
		}

		/// <summary>
		/// Shows or hides the hit areas' widgets; they take touches either way.
		/// </summary>
		public void VisualizeHitArea(bool _visible)
		{
			visibleHitArea = _visible;
			if (hitArea != null)
			{
				foreach (UIWidget widget in hitArea.GetComponentsInChildren<UIWidget>(true))
				{
					widget.enabled = visibleHitArea;
				}
			}
		}

		/// <summary>
		/// Sent by the adventure script: touches on the hit areas go to the script.
		/// </summary>
		private void SetNotifiTarget(ScenarioScripts _target)
		{
			foreach (IButtonProperty button in hitArea.GetComponentsInChildren<IButtonProperty>(true))
			{
				button.NotifyTarget = _target;
			}
		}

		/// <summary>
		/// Sent by the adventure script's touch scene: the hit areas take touches only while it waits for one.
		/// </summary>
		private void SetHitEnable(bool _enable)
		{
			foreach (IButtonProperty button in hitArea.GetComponentsInChildren<IButtonProperty>(true))
			{
				button.Enable = _enable;
			}
		}

		public void Terminate()
		{
			motionManager.stopAllMotions();
			live2DModel = null;
			motions = null;
			expressions = null;
			reservedMotion = null;
			currentExpression = null;
			DispleyObject = null;
		}

		protected override void Update()
		{
			base.Update();

			string motionName = reservedMotion;
			reservedMotion = null;
			if (live2DModel == null)
			{
				return;
			}

			List<Live2DMotion> group;
			if (motionName != null && motions.TryGetValue(motionName, out group) && group.Count > 0)
			{
				motionManager.startMotion(group[Random.Range(0, group.Count)]);
			}

			// The motion moves the parameters from where it left them last frame; the expression
			// is set over them afresh each frame and is not kept.
			live2DModel.loadParam();
			motionManager.updateParam(live2DModel);
			live2DModel.saveParam();
			Dictionary<string, float> expression;
			if (currentExpression != null && expressions.TryGetValue(currentExpression, out expression))
			{
				foreach (KeyValuePair<string, float> param in expression)
				{
					live2DModel.setParamFloat(param.Key, param.Value);
				}
			}
			live2DModel.update();
		}

		private void OnRenderObject()
		{
			if (live2DModel != null)
			{
				live2DModel.draw();
			}
		}
	}
}
