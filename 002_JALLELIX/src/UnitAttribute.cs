/*
 * Static helpers over the AttributeType flags: bit tests, strong and weak counterpart lookups, an
 * affinity score and damage multiplier built on those lookups, and conversions between flags, an
 * integer value and index positions. Every helper tests bits one by one, so a combined attribute
 * yields the union of its parts' results.
 */
using UnityEngine;

public static class UnitAttribute {
	
	/// <summary>
	/// 属性判別
	/// </summary>
	/// <returns>true=> 関連性あり</returns>
	/// <param name="Attr1">判別する属性</param>
	/// <param name="Attr2">判別される属性</param>
	public static bool CheckAttribute(JALLELIX.AttributeType Attr1, JALLELIX.AttributeType Attr2)
	{
		// Any shared bit counts; for example, RED|BLUE against BLUE gives true.
		if((Attr1 & Attr2) != 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// 属性解析
	/// 引数の属性の強属性を取得する
	/// 例）Red => Green
	/// </summary>
	/// <returns>強属性</returns>
	/// <param name="Attribute">元属性.</param>
	public static JALLELIX.AttributeType StorngAttribute(JALLELIX.AttributeType Attribute)
	{
		JALLELIX.AttributeType attr = 0;
		// Strong cycle is RED to GREEN, BLUE to RED, GREEN to BLUE, and YELLOW and PURPLE to each
		// other; for example, RED|YELLOW gives GREEN|PURPLE.
		if((Attribute & JALLELIX.AttributeType.RED) != 0) attr |= JALLELIX.AttributeType.GREEN;
		if((Attribute & JALLELIX.AttributeType.BLUE) != 0) attr |= JALLELIX.AttributeType.RED;
		if((Attribute & JALLELIX.AttributeType.GREEN) != 0) attr |= JALLELIX.AttributeType.BLUE;
		if((Attribute & JALLELIX.AttributeType.YELLOW) != 0) attr |= JALLELIX.AttributeType.PURPLE;
		if((Attribute & JALLELIX.AttributeType.PURPLE) != 0) attr |= JALLELIX.AttributeType.YELLOW;
		
		return attr;
	}
	
	/// <summary>
	/// 属性解析
	/// 引数の弱属性を取得する
	/// 例）Red => Blue
	/// </summary>
	/// <returns>弱属性.</returns>
	/// <param name="Attribute">元属性.</param>
	public static JALLELIX.AttributeType WeakAttribute(JALLELIX.AttributeType Attribute)
	{
		JALLELIX.AttributeType attr = 0;
		// Only the three-colour cycle has weak counterparts, so YELLOW and PURPLE add nothing
		// here.
		if((Attribute & JALLELIX.AttributeType.RED) != 0) attr |= JALLELIX.AttributeType.BLUE;
		if((Attribute & JALLELIX.AttributeType.BLUE) != 0) attr |= JALLELIX.AttributeType.GREEN;
		if((Attribute & JALLELIX.AttributeType.GREEN) != 0) attr |= JALLELIX.AttributeType.RED;
		
		return attr;
	}
	
	/// <summary>
	/// 属性判断
	/// 属性の優先度を付ける
	/// </summary>
	/// <returns>1 => 強, -1 => 弱, 0 => 関連なし.</returns>
	/// <param name="Attr1">Attr1.</param>
	/// <param name="Attr2">Attr2.</param>
	public static int CorrelationAttribute(JALLELIX.AttributeType Attr1, JALLELIX.AttributeType Attr2)
	{
		// The strong test wins when both match; for example, RED|GREEN against BLUE has strong set
		// GREEN|BLUE, so the result is 1 even though RED's weak set also holds BLUE.
		if((StorngAttribute(Attr1) & Attr2) != 0) return 1;
		else if((WeakAttribute(Attr1) & Attr2) != 0) return -1;
		
		return 0;
	}
	
	/// <summary>
	/// ダメージ倍率算出
	/// 属性相関関係からダメージ倍率を算出する
	/// </summary>
	/// <returns>倍率.</returns>
	/// <param name="attr1">攻撃側.</param>
	/// <param name="attr2">防御側.</param>
	public static float CheckAttributeDamage(JALLELIX.AttributeType attr1, JALLELIX.AttributeType attr2)
	{
		// Same order of tests as CorrelationAttribute, mapped to 2.0, 0.5 and 1.0; for example,
		// RED against GREEN gives 2.0, RED against BLUE gives 0.5, and YELLOW against PURPLE gives
		// 2.0.
		if((StorngAttribute(attr1) & attr2) != 0)
			return 2.0f;
		else if((WeakAttribute(attr1) & attr2) != 0)
			return 0.5f;
		
		return 1.0f;
	}
	
	/// <summary>
	/// 属性をインデックスに変換する
	/// 
	/// </summary>
	/// <returns>変換したインデックス.</returns>
	/// <param name="attribute">変換する属性.</param>
	public static int ConvertAttributeToIndex(int attribute)
	{
		// Returns the position of the lowest set bit among bits 0 to 16, so 8 gives 3; with none
		// of those bits set, the loop runs all 17 times and returns 17.
		int i = 0;
		for(int f = 1; f <= 65536; f <<= 1)
		{
			if((attribute & f) != 0) break;
			i++;
		}

		return i;
	}

	/// <summary>
	/// 属性の値を取得
	/// </summary>
	/// <returns>値.</returns>
	/// <param name="Attribute">属性.</param>
	public static int GetAttributeValue(JALLELIX.AttributeType Attribute)
	{
		int value = 0;
		// Each flag adds a fixed power of two, and GetAttribute reverses the mapping; for example,
		// RED|GREEN gives 10.
		if((Attribute & JALLELIX.AttributeType.RED) != 0) value += 2;
		if((Attribute & JALLELIX.AttributeType.BLUE) != 0) value += 4;
		if((Attribute & JALLELIX.AttributeType.GREEN) != 0) value += 8;
		if((Attribute & JALLELIX.AttributeType.YELLOW) != 0) value += 16;
		if((Attribute & JALLELIX.AttributeType.PURPLE) != 0) value += 32;
		
		return value;
	}
	
	/// <summary>
	/// 属性の値から列挙型の属性を取得する
	/// </summary>
	/// <returns>属性.</returns>
	/// <param name="value">値.</param>
	public static JALLELIX.AttributeType GetAttribute(int value)
	{
		JALLELIX.AttributeType attribute = 0;
		if((value & 2) != 0) attribute |= JALLELIX.AttributeType.RED;
		if((value & 4) != 0) attribute |= JALLELIX.AttributeType.BLUE;
		if((value & 8) != 0) attribute |= JALLELIX.AttributeType.GREEN;
		if((value & 16) != 0) attribute |= JALLELIX.AttributeType.YELLOW;
		if((value & 32) != 0) attribute |= JALLELIX.AttributeType.PURPLE;
		
		return attribute;
	}

	/// <summary>
	/// インデックス指定から列挙型の属性を取得する
	/// </summary>
	/// <returns>The attribute from index.</returns>
	/// <param name="index">2～6.</param>
	public static JALLELIX.AttributeType GetAttributeFromIndex(int index)
	{
		// 列挙型を配列化
		System.Array array = System.Enum.GetValues (typeof(JALLELIX.AttributeType));

		// Indexes the enum's values in the ascending numeric order that Enum.GetValues returns; an
		// index at or past the count gives NONE, and a negative index makes GetValue throw.
		if (index < array.Length) {
			return (JALLELIX.AttributeType)array.GetValue (index);
		}

		return JALLELIX.AttributeType.NONE;
	}
}
