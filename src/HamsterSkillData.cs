/// <summary>
/// The hamster's skill, built from its SkillStats row: type, cooldown, value and the Spine
/// animation shown while it acts.
/// </summary>
public class HamsterSkillData {
	public HamsterSkillType type;
	public float skillCD;
	public float skillVal;
	public string visual;
}
