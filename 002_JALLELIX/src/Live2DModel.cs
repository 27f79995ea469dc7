using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// One costume's Live2D character, as Live2DModelController builds it: it holds the files the
	/// controller loaded (moc, textures, physics, pose, expressions, motions with their parameters,
	/// setting), takes the reserved motion at the next frame, keeps the chosen expression, and draws
	/// into the render target it is initialized with.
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

		private string reservedMotion;
		private string currentMotion;
		private Live2DMotionParam currentMotionParam;
		private string currentExpression;
		private bool visibleHitArea;

		public void SetUpValue(live2d.Value _json)
		{
			live2d.Value layout = _json.get("layout");
			BaseWidth = float.Parse(layout.get("width").toString());
			BaseHeight = float.Parse(layout.get("height").toString());
		}

		public void Initialize(GameObject _target)
		{
			DispleyObject = _target;
			SingletonMonoBehaviour<Live2DModelController>.Instance.MakeRenderTarget(_target);
			transform.localPosition = Setting.Position;
			transform.localScale = transform.localScale * Setting.Scale;
			VisualizeHitArea(SingletonMonoBehaviour<Live2DModelController>.Instance.DebugHitArea);
		}

		/// <summary>
		/// The motion starts at the next frame; a later reservation in the same frame wins.
		/// </summary>
		public void ReserveMotion(string _motion_name)
		{
			reservedMotion = _motion_name;
		}

		public void SetExpression(string _expression_name)
		{
			if (Expressions != null && Expressions.ContainsKey(_expression_name))
			{
				currentExpression = _expression_name;
			}
		}

		public void VisualizeHitArea(bool _visible)
		{
			visibleHitArea = _visible;
		}

		public void Terminate()
		{
			reservedMotion = null;
			currentMotion = null;
			currentMotionParam = null;
			currentExpression = null;
			DispleyObject = null;
		}

		protected override void Update()
		{
			base.Update();

			if (reservedMotion != null && Motions != null && Motions.ContainsKey(reservedMotion))
			{
				currentMotion = reservedMotion;
				currentMotionParam = null;
				if (MotionParams != null)
				{
					MotionParams.TryGetValue(currentMotion, out currentMotionParam);
				}
			}
			reservedMotion = null;
		}
	}
}
