/*
 * Width, Height, Skew and the value properties mark the mesh dirty when they change. Update then
 * rebuilds its four vertices and UVs at most once per frame. Depth instead sets the material's
 * render queue at once, as an offset from the parent UIPanel's startingRenderQueue when there is
 * one. MaxValue and CurrentValue keep currentValue between 0 and maxValue, and OnValidate applies
 * the same clamp after inspector edits.
 */
using UnityEngine;

namespace JALLELIX
{
/// <summary>
/// Gauge drawn as a skewed quad mesh.
/// </summary>
[RequireComponent( typeof( MeshFilter ), typeof( MeshRenderer ) )]
public class SkewGauge : GaugeBase
{
	[SerializeField]
	private float width = 100.0f;
    public float Width
    {
		get
		{
			return this.width;
		}
		set
		{
			if ( this.width != value )
			{
				this.width = value;
				this.isDirty = true;
			}
		}
    }

	[SerializeField]
	private float height = 100.0f;
    public float Height
    {
		get
		{
			return this.height;
		}
		set
		{
			if ( this.height != value )
			{
				this.height = value;
				this.isDirty = true;
			}
		}
	}

	[SerializeField]
	private float skew = 30.0f;
    public float Skew
    {
		get
		{
			return this.skew;
		}
		set
		{
			if ( this.skew != value )
			{
				this.skew = value;
				this.isDirty = true;
			}
		}
    }

	[SerializeField]
	private int depth = 1;
    public int Depth
    {
		get
		{
			return this.depth;
		}
		set
		{
			if ( this.depth != value )
			{
				this.depth = value;
				// Applied immediately, because depth affects only the material, not the mesh.
				this.UpdateRenderQueue();
			}
		}
    }

	[SerializeField]
	private int maxValue = 100;
	public override int MaxValue
    {
		get
		{
			return this.maxValue;
		}
		set
		{
			if ( this.maxValue != value )
			{
				// The inequality is tested before clamping. A negative value stores 0, and
				// currentValue is cut down to the new maximum.
				this.maxValue = Mathf.Max( 0, value );
				this.currentValue = Mathf.Min( this.currentValue, this.maxValue );
				this.isDirty = true;
			}
		}
    }

	[SerializeField]
	private float currentValue = 50.0f;
	public override float CurrentValue
    {
		get
		{
			return this.currentValue;
		}
		set
		{
			if ( this.currentValue != value )
			{
                // Example: with maxValue 100, setting 130 stores 100 and setting -5 stores 0.
                this.currentValue = Mathf.Clamp( value, 0.0f, this.maxValue );
				this.isDirty = true;
			}
		}
    }

	private Mesh mesh;
	private Material material;

	private UIPanel	targetPanel;
    protected UIPanel TargetPanel
	{
		get
		{
			// Searches the parents again on use if Awake found no panel.
			return this.targetPanel ?? ( this.targetPanel = GetComponentInParent<UIPanel>() );
		}
	}

    private bool isDirty = true;

	protected override void Awake()
	{
		base.Awake();
		
		// Reading .mesh and .material gives this object its own instances, so vertex and
		// render-queue changes leave the shared assets untouched.
		this.mesh = GetComponent<MeshFilter>().mesh;
		this.material = GetComponent<MeshRenderer>().material;

		this.targetPanel	= GetComponentInParent<UIPanel>();
	}
		
	protected override void Start()
	{
		base.Start();
		
		this.UpdateVertex();
		this.UpdateRenderQueue();
	}

    protected override void Update()
	{
		base.Update();
		
		if ( this.isDirty )
		{
			this.UpdateVertex();
            this.isDirty = false;
		}
	}
	
	protected void UpdateVertex()
	{
		if ( this.mesh == null ) { return; }
		
		Vector3[] vertices = new Vector3[ 4 ];
        Vector2[] uv = new Vector2[ 4 ];

        // Example with the defaults (width 100, height 100, skew 30, value 50 of 100): ratio 0.5
        // gives vertices (-15,-50), (65,50), (35,-50) and (15,50), a parallelogram whose top edge
        // sits the full skew to the right of the bottom.
        float ratio = this.currentValue / this.maxValue;

		float width = this.width * ratio;
		float halfHeight = this.height * 0.5f;
		float halfSkew = this.skew * 0.5f;

		// 左下 
		vertices[ 0 ].x = - halfSkew;
		vertices[ 0 ].y = - halfHeight;

		// 右上	
		vertices[ 1 ].x = width + halfSkew;
        vertices[ 1 ].y = halfHeight;

		// 右下 
		vertices[ 2 ].x = width - halfSkew;
		vertices[ 2 ].y = -halfHeight;

		// 左上 
		vertices[ 3 ].x = halfSkew;
		vertices[ 3 ].y = halfHeight;
		
		// 左下 (0, 0)
		uv[ 0 ].x = 0.0f;
        uv[ 0 ].y = 0.0f;
        // 右上
        uv[ 1 ].x = ratio;
        uv[ 1 ].y = 1.0f;
        // 右下
        uv[ 2 ].x = ratio;
        uv[ 2 ].y = 0.0f;
        // 左上
        uv[ 3 ].x = 0.0f;
        uv[ 3 ].y = 1.0f;
        
        // Only vertices and uv are replaced. UV x spans 0 to ratio, so the texture is cropped
        // along with the bar rather than stretched.
        this.mesh.vertices = vertices;
        this.mesh.uv = uv;
	}

    private void UpdateRenderQueue()
	{
		if ( this.material == null ) { return; }

        if ( this.TargetPanel != null )
        {
			// Example: startingRenderQueue 3000 and depth 1 give queue 3001.
			this.material.renderQueue = this.TargetPanel.startingRenderQueue + depth;
        }
        else
        {
			this.material.renderQueue = this.depth;
		}
    }
		
    private void OnValidate()
    {
        // OnValidate can run in the editor before Awake has set mesh and material. The null checks
        // in UpdateVertex and UpdateRenderQueue then make those calls return early.
        this.currentValue = Mathf.Clamp( this.currentValue, 0.0f, this.maxValue );
		this.UpdateVertex();
		this.UpdateRenderQueue();
    }
}
}
