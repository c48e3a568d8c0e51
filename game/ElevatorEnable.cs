/*
 * Keeps the light dark until the fuse is placed, then flickers it for three seconds before
 * restoring its original intensity. If the fuse is already placed at Start, the light stays at
 * full intensity and never flickers.
 */
using UnityEngine;

public class ElevatorEnable : MonoBehaviour
{
	private bool m_OneTime;

	private float m_FlashTime;

	private float m_PauseTime;

	private float m_Intensity;

	private SequenceMgr m_Sequence;

	public void Start()
	{
		m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		// The original intensity is stored before it is zeroed, because it is the target after the
		// flicker.
		m_Intensity = light.intensity;
		if (!m_Sequence.GetPlacedFuse())
		{
			m_OneTime = false;
			light.intensity = 0f;
		}
		else
		{
			m_OneTime = true;
		}
	}

	public void Update()
	{
		if (!m_OneTime && m_Sequence.GetPlacedFuse())
		{
			m_FlashTime = 3f;
			m_PauseTime = Random.Range(0.01f, 0.15f);
			m_OneTime = true;
		}
		else
		{
			if (!(m_FlashTime > 0f))
			{
				return;
			}
			m_FlashTime -= Time.deltaTime;
			if (m_FlashTime > 0f)
			{
				m_PauseTime -= Time.deltaTime;
				if (m_PauseTime < 0f)
				{
					m_PauseTime = Random.Range(0.01f, 0.07f);
					// The lower bound of the flicker rises as time runs out: about 0.03 times the
					// intensity at the start and 0.63 times it near the end. The upper bound stays
					// at 1.5 times the intensity.
					light.intensity = Random.Range(m_Intensity * 0.2f * (3.15f - m_FlashTime), m_Intensity * 1.5f);
				}
			}
			else
			{
				light.intensity = m_Intensity;
			}
		}
	}
}
