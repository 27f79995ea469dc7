/*
 * A block component that places itself from a BlockSetupInfo record, sets its Rigidbody gravity
 * and kinematic flags from two type enums, and spreads unfreezing through a list of listener
 * blocks. Awake disables the component and caches the Rigidbody and x scale. Relocation needs
 * SetupInfo to be set first and ends by calling InitPhysicsFlg. OnPause zeroes motion and freezes
 * the body, and with a positive time a coroutine later restores the saved velocities.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BuildingBlock : MonoBehaviour {
	
	public bool isFall = false;
	public bool isKinematic = false;
	public bool isGimmicBlink = false;

	[HeaderAttribute("重力を受けるフラグ")]
	[SerializeField]
	public GRAVITY_TYPE gravityType;		// 重力を受けるフラグ

	[HeaderAttribute("他のオブジェクトからの影響を受けるかどうかのフラグ")]
	[SerializeField]
	public MOVABLE_TYPE movableType;		// 移動を受けるオブジェクトのフラグ

	[SerializeField]
	private BlockSetupInfo setupInfo;

	public GameObject	EffectPrefab;
	
	public float BoundingSize;

	[HeaderAttribute("同属性ヒット爆発パラメータ")]
	public float ExplosionForce = 500;
	public float ExplosionRadius = 2;
	public float ExplosionTimer = 0.8f;
	public float StartEffectScale = 0.01f;
	public float AddEffectScale = 5f;

    /// <summary>
    /// Mirrors the constraints set by Freeze and OnCollisionListenerHit; other blocks read it to
    /// decide whether to pass a hit on, and OnPause changes only the Rigidbody, not this field.
    /// </summary>
    RigidbodyConstraints CheckCollision;

	//ポーズ時使用
	private Vector3 pauseVelocity;
	private Vector3 pauseAngularVelocity;

	// ブロックリジットボディ
	private Rigidbody rigidBody;

	// コリジョンリスナー
	private List<GameObject> collisionListener = new List<GameObject>();

	void Start () {
	}

	private void Awake()
    {
        // Keeps Update and FixedUpdate from running until something enables the component;
        // Relocation disables it again.
        this.enabled = false;
		// Taken once from the x scale at Awake, so a later Relocation that changes the scale
		// leaves this value as it was.
		this.BoundingSize = this.transform.localScale.x;
        rigidBody = this.gameObject.GetComponent<Rigidbody>();
    }

	// BlockSetupInfo
	public BlockSetupInfo SetupInfo
	{
		get { return this.setupInfo; }
		set { this.setupInfo = value; }
	}
	
	void FixedUpdate(){
	}
	
	public void Relocation(){
		if (this.setupInfo == null) {
			return;
		}
		
		//配置情報をセットする
		this.transform.localPosition = setupInfo.Position;
		this.transform.eulerAngles = setupInfo.Rotation;
		this.transform.localScale = this.setupInfo.Scale;
		// An all-zero scale in the record, such as an unset Vector3, falls back to (1,1,1) so the
		// block keeps a size.
		if (this.transform.localScale == Vector3.zero) {
			this.transform.localScale = Vector3.one;
		}
		isFall = false;
		DispModel(true);
		this.enabled = false;

		// Runs after placement so gravity and kinematic state return to their type-defined
		// starting values; for example, TOUCH_TO_RECEIVED starts with gravity off.
		InitPhysicsFlg();
	}
	
	public void Freeze(){
		//子オブジェクトの物理演算を有効(ブロックを固定)
		CheckCollision = RigidbodyConstraints.FreezeAll;
		//子オブジェクトの物理演算を有効(ブロックを固定)
		rigidBody.constraints = RigidbodyConstraints.FreezeAll;
	}
		
	public void SetBlinkGimmic(string name){
		
	}

	private void OnBombExplosion(object bomb){

	}

	private void OnBlockExplosion(object bomb){

	}

	private void OnCollisionEnter (Collision collision)
	{
    }

    /// <summary>
    /// 衝突先から呼ばれるメソッド
    /// </summary>
    /// <param name="direct">直接のあたり判定？</param>
    public void OnCollisionListenerHit(bool direct)
    {
        // Constraints are cleared before the kinematic check, so even a kinematic block gets
        // unfrozen; only non-kinematic blocks pass the hit on.
        CheckCollision = RigidbodyConstraints.None;
        rigidBody.constraints = RigidbodyConstraints.None;

        if (!rigidBody.isKinematic)
        {
            if (this.collisionListener != null && this.collisionListener.Count > 0)
            {
                foreach (var obj in this.collisionListener)
                {
                    var b = obj.GetComponent<BuildingBlock>();
                    // Only listeners that are still frozen are hit, and each one clears its own
                    // CheckCollision before looping, so two blocks listing each other stop after
                    // one pass instead of recursing forever. Passed-on hits use direct=false.
                    if (b.CheckCollision == RigidbodyConstraints.FreezeAll)
                    {
                        b.OnCollisionListenerHit(false);
                    }
                }
            }
        }
	}
		
	//ポーズ処理
	public void OnPause(float pauseTime = 0.0f){
		//現在のベロシティを摩擦にして残す
		pauseVelocity = new Vector3(
			rigidBody.velocity.x,
			rigidBody.velocity.y,
			rigidBody.velocity.z);
		pauseAngularVelocity = new Vector3(
			rigidBody.angularVelocity.x,
			rigidBody.angularVelocity.y,
			rigidBody.angularVelocity.z);
		
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
		// Zero velocity plus frozen constraints keeps the body still while paused.
		rigidBody.constraints = RigidbodyConstraints.FreezeAll;

		//指定時間が後停止しているようにみせる
		if(pauseTime > 0)
		{
			// With pauseTime 0 or less no resume is scheduled, and OnResume is called only from
			// that coroutine.
			StartCoroutine(PauseAutoRelease(pauseTime));
		}
	}
	
	//ポーズ前まで戻す
	private  void OnResume(){
		// Sets constraints to None whatever they were before the pause, so a block frozen by
		// Freeze comes back unconstrained.
		rigidBody.constraints = RigidbodyConstraints.None;
		rigidBody.velocity = pauseVelocity;
		rigidBody.angularVelocity = pauseAngularVelocity;
	}

	private IEnumerator PauseAutoRelease(float _time)
	{
		while(_time > 0)
		{
			// Counts down by frame time; for example, 0.5 s at 60 fps takes about 30 frames, and
			// each yield waits one frame.
			_time -= Time.deltaTime;
			yield return 0;
		}

		OnResume();
		yield break;
	}

	public List<GameObject> CollisionListener {
		get { return this.collisionListener; }
	}

	void Update ()
	{
		
	}

	private void OnFalloutBlock(){

	}
	
	protected void OnSelfExplosion(object bomb){
	}

	private void DispModel(bool disp){
		// The true argument includes inactive children, so their renderers are switched too.
		MeshRenderer[]renderers = transform.GetComponentsInChildren<MeshRenderer>(true);
		foreach (var renderer in renderers) {
			renderer.enabled = disp;
		}
	}

	/// <summary>
	/// 弾の色と同じ色のオブジェクトにあたった時の処理
	/// </summary>
	/// <param name="bullet">弾</param>
	public void OnSameColorHit(object bullet)
	{
		OnSelfExplosion(this);
	}

	public void InitPhysicsFlg() {
		switch (gravityType) {
		case GRAVITY_TYPE.NORMAL:
			rigidBody.useGravity = true;
			break;
		case GRAVITY_TYPE.ZERO_GRAVITY:
			rigidBody.useGravity = false;
			break;
		case GRAVITY_TYPE.TOUCH_TO_RECEIVED:
			rigidBody.useGravity = false;
			break;
		}

		switch (movableType) {
		case MOVABLE_TYPE.MOVABLE:
			rigidBody.isKinematic = false;
			break;
		case MOVABLE_TYPE.IMMOVABLE:
			rigidBody.isKinematic = true;
			break;
		}
	}

	/// <summary>
	/// プレイヤーが触れたタイミングで物理演算を行うように変更
	/// 
	/// !!!注意!!!
	/// === プレハブを使用した場合使えません ===
	/// </summary>
	public void TouchPhysicsFlg()
	{
		// Differs from InitPhysicsFlg only for TOUCH_TO_RECEIVED, whose gravity is turned on here.
		switch (gravityType)
		{
			case GRAVITY_TYPE.NORMAL:
				rigidBody.useGravity = true;
			break;
			case GRAVITY_TYPE.ZERO_GRAVITY:
				rigidBody.useGravity = false;
				break;
			case GRAVITY_TYPE.TOUCH_TO_RECEIVED:
                rigidBody.useGravity = true;
				break;
		}

		switch (movableType)
		{
			case MOVABLE_TYPE.MOVABLE:
                rigidBody.isKinematic = false;
            break;
			case MOVABLE_TYPE.IMMOVABLE:
                rigidBody.isKinematic = true;
				break;
		}
	}
}
