/*
 * Persists player progress as a 12-byte binary file under Application.persistentDataPath, held by
 * one surviving Save instance reachable through s_SaveData. LoadData copies the file into the
 * fields only when its version byte equals m_nVersion, so any other version leaves the defaults in
 * place. SaveData writes the fields back in the same order. Setters change memory only; callers
 * must call SaveData afterwards to persist.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class PlayerData
{
	public ulong		m_bestScore;
	public byte			m_nVersion;
	public bool			m_bTutorialFinished;
	public bool			m_bSoundOn;
	public bool			m_bPlayedOneGame;
}

public class Save : MonoBehaviour {
	
	private static readonly string SAVE_DATA_FILE = "/pinnapleExp.ss";
	public static Save s_SaveData;
	
	bool		m_bTutorialFinished;
	ulong		m_bestScore;
	bool		m_bSoundOn = true;
	/// <summary>
	/// Format version; a file with any other first byte is ignored by LoadData.
	/// </summary>
	byte 		m_nVersion = 4;
	bool		m_bPlayedOneGame;
	
	void Awake()
	{
		// A second instance, such as one from reloading a scene that contains it, destroys itself
		// so s_SaveData keeps the first.
		if( s_SaveData ) 
			Destroy( transform.gameObject );
		else
		{
			DontDestroyOnLoad( transform.gameObject );
			s_SaveData = this;	
		}
	}
	
	public bool LoadData()
	{
		
		if( File.Exists( Application.persistentDataPath + SAVE_DATA_FILE ) )
		{
			FileStream file = File.Open( Application.persistentDataPath + SAVE_DATA_FILE, FileMode.Open ); 
			// A file too short for the 12 bytes read below is treated like another version.
			if( file.Length < 12 )
			{
				file.Close();
				return false;
			}
			BinaryReader reader = new BinaryReader( file );
			PlayerData data = new PlayerData();
			// Read order must match SaveData's write order: 1 version byte, 8 score bytes, then 3
			// one-byte booleans, 12 bytes in all.
			data.m_nVersion = reader.ReadByte();
			data.m_bestScore = reader.ReadUInt64();
			data.m_bTutorialFinished = reader.ReadBoolean();
			data.m_bSoundOn = reader.ReadBoolean();
			data.m_bPlayedOneGame = reader.ReadBoolean();
			file.Close();
		
			if( data != null && data.m_nVersion == m_nVersion )
			{
				m_bestScore = data.m_bestScore;
				m_bTutorialFinished = data.m_bTutorialFinished;
				m_bSoundOn = data.m_bSoundOn;
				m_bPlayedOneGame = data.m_bPlayedOneGame;
				
				return true;
			}
			
			// Version mismatch: the fields keep their current values and the caller sees false.
			return false;
		}
		
		return false;
	}
	
	public void SaveData()
	{
		PlayerData data = new PlayerData();
		data.m_nVersion = m_nVersion;
		data.m_bestScore = m_bestScore;
		data.m_bTutorialFinished = m_bTutorialFinished;
		data.m_bSoundOn = m_bSoundOn;
		data.m_bPlayedOneGame = m_bPlayedOneGame;
		
		// File.Create replaces any existing file, so each save rewrites all 12 bytes.
		FileStream file = File.Create( Application.persistentDataPath + SAVE_DATA_FILE ); 
		BinaryWriter writer = new BinaryWriter( file );
		writer.Write( data.m_nVersion );
		writer.Write( data.m_bestScore );
		writer.Write( data.m_bTutorialFinished );
		writer.Write( data.m_bSoundOn );
		writer.Write( data.m_bPlayedOneGame );
		writer.Flush();
		file.Close();
	}
	
	public ulong GetBestScore()
	{
		return m_bestScore;
	}
	
	public void UpdateBestScore( ulong nScore )
	{
		// Only a higher score replaces the stored one; equal or lower scores are ignored.
		if( nScore > m_bestScore )
			m_bestScore = nScore;
	}
	
	public void TutorialFinished()
	{
		m_bTutorialFinished = true;	
	}
	
	public bool IsTutorialFinished()
	{
		return m_bTutorialFinished;	
	}
	
	public void SetSoundOn( bool bOn )
	{
		m_bSoundOn = bOn;	
	}
	
	public bool IsSoundOn()
	{
		return m_bSoundOn;	
	}
	
	public bool HasPlayedOneGame()
	{
		return m_bPlayedOneGame;	
	}
	
	public void SetHasPlayedOneGame()
	{
		m_bPlayedOneGame = true;	
	}
}
