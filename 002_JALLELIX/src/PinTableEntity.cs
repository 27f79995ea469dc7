/*
 * Serializable record for one pin placement in a PinTable asset: prefab name, transform values,
 * pin type, attribute, and boss and strong-enemy flags. PinController reads it to choose and
 * instantiate pins. PinBase.Relocation applies its position, rotation and scale. The two Setup
 * overloads fill it from a Transform or from raw vectors.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	//====================================================
	//本編
	[Serializable]
	public class PinTableEntity
	{
		//====================================
		//Transform
		[SerializeField]
		private string name;
		[SerializeField]
		private Vector3 position;
		[SerializeField]
		private Vector3 rotation;
		[SerializeField]
		private Vector3 scale;
		//====================================
		[SerializeField]
		[HideInInspector]
		private bool strongEnemyPoint;										//倍率UP拠点
		/// <summary>
		/// In boss waves PinController picks one entity with this flag at random as the boss spot.
		/// </summary>
		[SerializeField]
		private bool bossPoint;												//ボス配置位置
		[SerializeField]
		private PinType pinType;											//ピン種別
		/// <summary>
		/// EnemyPin and BossPin copy this as their Attribute during Relocation.
		/// </summary>
		[SerializeField]
		private AttributeType attribute;									//ボス属性
		
		/// <summary>
		/// Prefab name loaded from "pins@"; PinController may overwrite it with a boss prefab name.
		/// </summary>
		public string Name
		{
			get {return name;}
			set {name = value;}
		}
		public Vector3 Position
		{
			get { return position; }
			set { position = value; }
		}
		public Vector3 Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}
		public Vector3 Scale
		{
			get { return scale; }
			set { scale = value; }
		}
		public bool StrongEnemyPoint
		{
			get { return strongEnemyPoint; }
			set { strongEnemyPoint = value; }
		}
		public bool BossPoint
		{
			get { return bossPoint; }
			set { bossPoint = value; }
		}
		public PinType PinType
		{
			get { return pinType; }
			set { pinType = value; }
		}
		public AttributeType Attribute
		{
			get {return attribute;}
			set {attribute = value;}
		}

		/// <summary>
		/// Reads local position, local Euler angles and local scale; neither overload changes the
		/// attribute.
		/// </summary>
		public void Setup(string _name, Transform _transform, PinType _pin_type = PinType.None, bool _enemy = false, bool _boss = false)
		{
			name = _name;
			position = _transform.localPosition;
			rotation = _transform.localEulerAngles;
			scale = _transform.localScale;
			pinType = _pin_type;
			strongEnemyPoint = _enemy;
			bossPoint = _boss;
		}

		public void Setup(string _name, Vector3 _pos, Vector3 _rot, Vector3 _scale, PinType _pin_type = PinType.None, bool _enemy = false, bool _boss = false)
		{
			name = _name;
			position = _pos;
			rotation = _rot;
			scale = _scale;
			pinType = _pin_type;
			strongEnemyPoint = _enemy;
			bossPoint = _boss;
		}
	}
}
