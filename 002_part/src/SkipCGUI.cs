/*
 * Hands the skip action straight to mInf.overCg on the shared LTUIInterface instance.
 */
using UnityEngine;

public class SkipCGUI : MonoBehaviour 
{
	public void SkipCG()
	{
		LTUIInterface.instance.mInf.overCg();
	}
}
