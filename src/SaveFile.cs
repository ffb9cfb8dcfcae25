/// <summary>
/// The player's save as read from PlayerPrefs: each model's JSON string, null for a model that
/// has never been saved (a first run).
/// </summary>
public class SaveFile {
	public string playerModelJSON;
	public string weaponModelJSON;
	public string stageModelJSON;
	public string bossModelJSON;
	public string objectiveModelJSON;
	public string serverVarsJSON;
}
