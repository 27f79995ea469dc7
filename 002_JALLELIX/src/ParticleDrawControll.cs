/*
 * Sets the render queue of a particle renderer, either to a fixed value or to the target panel's
 * starting queue. It also scales the particle system's start speed and size relative to values
 * captured in Start. Start applies the queue and records the baselines, and OnValidate reapplies
 * the queue in the editor when the shared material is targeted. SetParticleScale pushes one scale
 * to every instance in the hierarchy.
 */
using UnityEngine;

namespace JALLELIX
{
	[ExecuteInEditMode]
	public class ParticleDrawControll : JallelixBehaviour
	{
		[SerializeField]
		private			UIPanel		targetPanel		= null;
		[SerializeField]
		private			Material	material		= null;
		[SerializeField]
		private			bool		useForceQueue	= true;
		[SerializeField]
		private			int			forceRenderQueue= 3000;
		[SerializeField]
		private			bool		IsSharedMaterial= true;

		protected 		float		originalScale	= 1.0f;
		protected 		float		originalSpeed	= 1.0f;

		public			bool		UseForceQueue	{ get { return useForceQueue; } }
		public			int			ForceRenderQueue{ get { return forceRenderQueue; } set { forceRenderQueue = value; } }
		public			UIPanel		TargetPanel		{ get { return targetPanel; } }

		public	float				Scale			{ get; protected set; }

		protected override void Start()
		{
			base.Start ();
			UpdateRender ();

			ParticleSystem	particle = GetComponent<ParticleSystem>();
			originalSpeed = particle.startSpeed;
			originalScale = particle.startSize;

			Scale = 1.0f;
		}

		private void OnValidate()
		{
			if( IsSharedMaterial )
			{
				UpdateRender();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (material != null){
				// Destroys the copy made by the latest SetRenderQueue call.
				DestroyImmediate(material);
			}
			material = null;
		}

		private void UpdateRender()
		{
			// A forced queue takes precedence over the panel; with neither, the renderer is left
			// untouched.
			if (useForceQueue){
				SetRenderQueue( gameObject, forceRenderQueue );
			} else if( targetPanel != null ){
				SetRenderQueue( gameObject, targetPanel.startingRenderQueue );
			}
		}

		///=================================================
		/// レンダーキューをセットする
		///=================================================
		private void SetRenderQueue( GameObject _obj , int _queue )
		{
			Renderer renderer = _obj.GetComponent<Renderer>();
			if( renderer != null )
			{
				// The queue goes on a new copy, whose properties are then copied into the shared
				// material, so the change reaches every renderer using that material. The else
				// branch uses renderer.material, which gives this renderer its own instance.
				if( IsSharedMaterial )
				{
					material = new Material( renderer.sharedMaterial );
					material.renderQueue = _queue;
					renderer.sharedMaterial.CopyPropertiesFromMaterial( material );
				}
				else
				{
					material = new Material( renderer.sharedMaterial );
					material.renderQueue = _queue;
					renderer.material.CopyPropertiesFromMaterial( material );
				}
			}
		}

		public void SetParticleScale( float scale ) {
			// The result includes this object's own component, so the caller rescales itself too.
			var	particles = GetComponentsInChildren<ParticleDrawControll>();
			for( int i = 0; i < particles.Length; i ++ ) {
				particles[i].UpdateParticleScale( scale );
			}
		}

		// パーティクルのスケールをセットする
		private void UpdateParticleScale( float scale )
		{
			ParticleSystem	particle = GetComponent<ParticleSystem>();

			// Multiplies the Start baselines, not the current values, so scales do not compound:
			// startSize 0.5 with scale 2 gives 1.0, and calling again with 2 still gives 1.0.
			// Before Start runs, the baselines are 1.0, so the result is just the scale.
			particle.startSpeed	= originalSpeed * scale;
			particle.startSize	= originalScale * scale;

			Scale = scale;
		}

	}
}
