/*
 * Holds one saved daily quest; Collect and Cancel both clear it back to None, while Reset zeroes
 * only its progress.
 */
using System;

[Serializable]
public class DailyQuestSaveData
{
	public DailyQuestType	m_Type		= DailyQuestType.None;
	public int				m_Progress	= 0;
	public long				m_DayIssued	= 0;

	public void Reset()
	{
		m_Progress = 0;
	}

	public void Collect()
	{
		m_Type		= DailyQuestType.None;
		m_Progress	= 0;
		m_DayIssued	= 0;
	}

	public void Cancel()
	{
		Collect();
	}
}
