/*
 * Writes a brain-data array into one of three slider rows (user, average or max), chosen by the
 * type argument; mySlider is not read here.
 */
using UnityEngine;
using MindSports;

public class TotalDataInfo : MonoBehaviour {

	public enum sliderType{
		user,avg,max
	};

	public UISlider[] Seven_user;
	public UISlider[] Seven_avg;
	public UISlider[] Seven_max;

	public sliderType mySlider = sliderType.avg;

	public void SetData(sliderType type,float[] brainData){

		if (type == sliderType.avg) {
			// Element a goes to slider a, so brainData may be shorter than the row, but a longer
			// array throws IndexOutOfRangeException.
			for (int a = 0; a < brainData.Length; a++) {
				Seven_avg [a].value = brainData [a];
			}
		} else if (type == sliderType.max) {
			for (int a = 0; a < brainData.Length; a++) {
				Seven_max [a].value = brainData [a];
			}
		} else if (type == sliderType.user) {
			for (int a = 0; a < brainData.Length; a++) {
				Seven_user [a].value = brainData [a];
			}
		}
	}
}
