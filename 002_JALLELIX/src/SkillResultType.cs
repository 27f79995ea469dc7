/*
 * Two skill result kinds: SkillTypeId 0 and SKillEntity 1.
 */
namespace JALLELIX
{
	public enum SkillResultType
	{
		SkillTypeId = 0,
		SKillEntity = 1,
	}
}
