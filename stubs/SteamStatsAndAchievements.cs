// Stand-in for the platform's stats and achievements service (Steam): records what the game tells it, no network.
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
	public bool m_PlayingFather;
	public bool m_LoadGame;
	public bool m_SaveGame;
	public bool m_GameWon;
	public float m_GameTime;
	public float m_ListenedToRadio;
	public int m_PagesReadByDaughter;
	public int m_HatManInSameRoom;
	public int m_ShadowPeopleKilled;
	public int m_ShadowPeopleSeen;

	public void SetPlayingFather(bool father)
	{
		m_PlayingFather = father;
	}

	public void SetLoadGame(bool loaded)
	{
		m_LoadGame = loaded;
	}

	public void SetSaveGame(bool saved)
	{
		m_SaveGame = saved;
	}

	public void GameWon(float gameTime)
	{
		m_GameWon = true;
		m_GameTime = gameTime;
	}

	public void UpdateListenedToRadio(float time)
	{
		m_ListenedToRadio = time;
	}

	public void UpdatePagesReadByDaughter(int pages)
	{
		m_PagesReadByDaughter = pages;
	}

	public void IncHatManInSameRoom()
	{
		m_HatManInSameRoom++;
	}

	public void IncShadowPeopleKilled()
	{
		m_ShadowPeopleKilled++;
	}

	public void IncShadowPeopleSeen()
	{
		m_ShadowPeopleSeen++;
	}
}
