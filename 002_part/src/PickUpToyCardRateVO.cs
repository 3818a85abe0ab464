/*
 * Plain data row pairing nNumTop with nRation, plus a field-by-field copy constructor.
 */
using UnityEngine;

public class PickUpToyCardRateVO {
	public int nNumTop;
	public int nRation;

	public PickUpToyCardRateVO() {

	}

	public PickUpToyCardRateVO(PickUpToyCardRateVO vo) {
		nNumTop = vo.nNumTop;
		nRation = vo.nRation;
	}

}
