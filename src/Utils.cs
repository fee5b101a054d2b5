/*
 * Shared constants and global state: deal counts, UI and tutorial texts, animator parameter
 * hashes, and the flag that chooses between the Skillz random generator and Unity's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Byte-backed so each suit fits in one byte.
/// </summary>
[System.Serializable]
public enum eSuitTypes : byte
{
	eSpades = 0,
	eHearts,
	eDiamonds,
	eClubs
};

public class Utils {
	
	/// <summary>
	/// FIRST_HAND_NO of 5 matches the tutorial's five starting cards, and HAND_NO of 3 matches the
	/// later three-card turns.
	/// </summary>
	public static readonly byte FIRST_HAND_NO = 5;
	public static readonly byte HAND_NO = 3;
	public static readonly byte HANDS_TO_DEAL = 5;
	public static readonly byte FANTASYLAND_CARDS = 13;
	
	public static readonly string s_BestScore = "Best Score";
	public static readonly string s_TotalScore = "Total Score";
	public static readonly string s_NamePlaceHolder = "PlayerName";
	public static readonly string s_fantasyLand = "FANTASYLAND";
	public static readonly string s_congrats = "GOOD GAME!";
	public static readonly string s_foul = "FOUL!";
	/// <summary>
	/// Parameter names are hashed once so Animator.SetBool calls, such as the hide flag in
	/// HudTutorial, use ints.
	/// </summary>
	public static readonly int s_show = Animator.StringToHash( "bShow" );
	public static readonly int s_hide = Animator.StringToHash( "bHide" );
	
	public static readonly string s_place2 = "Place only 2 out of the 3 cards!";
	
	public static readonly Vector3 s_buttonPressedScale = new Vector3( 0.9f, 0.9f, 0.9f );
	
	public static readonly string s_exitText = "Leaving this game will result in a loss.\nAre you sure you want to quit?";
	
	public static readonly string s_tutorial01 = 
		"Welcome to Pineapple Express! Let's go over the basic" +
		" rules! There are 13 empty card positions on the table. You'll" +
		" have to build 3 poker hands, one on each row.";
	public static readonly string s_tutorial02 = 
		"Bottom row should be equal or stronger than Middle, while" +
		" Middle should be equal or stronger than Top. Failing this rule" +
		" will result in a Foul, and you will score no points.";
	public static readonly string s_tutorial03 = 
		"You start with 5 cards. Place them wherever you see fit," +
		" anywhere on the 3 rows!";
	public static readonly string s_tutorial04 = 
		 "Once you're ready to move on to the next set of cards," +
		 " press the SET button to reveal the next cards.";
	public static readonly string s_tutorial05 =
		 "On the next turns, you have to place only 2 out of the 3 cards.";
	public static readonly string s_tutorial06 =
		 "Congratulations! You've completed the tutorial. Now let's check your score!";

	/// <summary>
	/// Static, so it survives scene loads; the menu and the Skillz callbacks set it before loading
	/// a game scene.
	/// </summary>
	public static bool 	s_bIsSkillZGame = false;
	
	public static int s_GetRandomInRange( int min, int max )
	{
		if( s_bIsSkillZGame )
			return Skillz.Random.Range( min, max );
		// Unity's int overload includes min and excludes max, so (0, 52) yields 0 through 51.
		return Random.Range( min, max );
	}
}
