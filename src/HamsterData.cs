/// <summary>
/// The selected hamster's stats for a run, built from its HamsterStats row by
/// GameStateManager.SetupHamster and read by Player and KataPlayer.
/// </summary>
public class HamsterData {
	public string skin;
	public float runSpeed;
	public int maxJump;
	public float dashSpeed;
	public float dashTime;
	public float magnetSize;
	public HamsterSkillData skillData;
}
