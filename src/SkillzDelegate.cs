using UnityEngine;
using UnityEngine.SceneManagement;

public class SkillzDelegate : MonoBehaviour {
	
	// Use this callback when the match is ready to begin
	public void SkillzMatchStarted()
	{
		Utils.s_bIsSkillZGame = true;
		
		// Scene 1 is the game scene, the same one solo play loads.
		SceneManager.LoadScene(1);
	}

	public void SkillzExited()
	{
		// Cleared so later random draws use Unity's generator again.
		Utils.s_bIsSkillZGame = false;
		
		SceneManager.LoadScene(0);
	}
}
