/*
 * Holds one daily task's TaskVO, index and gotten flag; CopyVO copies all three, sharing the
 * TaskVO reference.
 */
using UnityEngine;

public class DailyTaskVO
{
	public TaskVO m_VO;
	public int m_nIndex;
	public bool m_bGotten;


    public DailyTaskVO()
    {
		m_VO = null;
	    m_nIndex = 0;
		m_bGotten = false;
    }

    public void CopyVO( DailyTaskVO vo )
    {
		m_VO = vo.m_VO;
		m_nIndex = vo.m_nIndex;
		m_bGotten = vo.m_bGotten;
    }
}
