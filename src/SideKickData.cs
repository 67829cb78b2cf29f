/// <summary>
/// The selected sidekick for a run. An empty skin means no sidekick; for a POWERUP skill pupData
/// is the power-up tile it makes.
/// </summary>
public class SideKickData {
	public string skin;
	public float skillCD;
	public SKSkillType skillType;
	public string skillVal;
	public TileData pupData;
}
